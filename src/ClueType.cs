/// <summary>
/// The data of a generated clue, handed to the puzzle that spawns it.
/// </summary>
public abstract class ClueType
{
    /// <summary>
    /// Whether the clue is an item that a chest puzzle can hold as its reward.
    /// </summary>
    /// <returns>True if the clue can be put in a chest</returns>
    public abstract bool CanBeInChest();
}
