/// <summary>
/// Base of the clue generators, which build the data of a clue (a ClueType) for the puzzles to
/// spawn.
/// </summary>
public abstract class Clue
{
}
