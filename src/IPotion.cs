/// <summary>
/// A usable bottle whose held copy mirrors its state.
/// </summary>
public interface IPotion
{
    void UpdateFakeItem();

    void Use();
}
