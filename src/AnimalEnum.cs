/// <summary>
/// The animals a monster can eat. NONE is for monsters that eat none of them. The value travels
/// as a byte in instantiation data (FoodClue), so the underlying type is byte and every member has
/// its own value: no aliases, so loops over Enum.GetValues see each animal once.
/// </summary>
public enum AnimalEnum : byte
{
    NONE = 0,
    CHICKEN = 1,
    COW = 2,
    PIG = 3,
    SHEEP = 4
}
