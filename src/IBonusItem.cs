/// <summary>
/// An item that pays a reward when brought out.
/// </summary>
public interface IBonusItem
{
    void Use();

    int GetReward();
}
