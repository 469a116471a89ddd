/// <summary>
/// A sliding puzzle type that the spawner sets up for the hard difficulty.
/// </summary>
public class SlidingPuzzleHard : SlidingPuzzle
{
}
