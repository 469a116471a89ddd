/// <summary>
/// The pictures of the drops room. Each one has book clues and stands for one cipher symbol, in
/// this order, matching ChestPuzzleSpawner.keys by index.
/// </summary>
public enum PictureEnum
{
    ALCOHOL,
    BETRAYAL,
    LIBRARY,
    PLACE,
    PRESENT,
    PRISON,
    SCREAM,
    SCRATCH,
    THERE
}
