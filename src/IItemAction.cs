/// <summary>
/// Marks what an item does when used.
/// </summary>
public interface IItemAction
{
}
