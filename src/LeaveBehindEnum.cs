/// <summary>
/// What a monster leaves behind, shown by the bone, dirt and horn clues (LeavesBehindPuzzle).
/// NONE is for monsters that leave nothing. Each member has its own value, so loops over
/// Enum.GetValues see each trace once.
/// </summary>
public enum LeaveBehindEnum
{
    NONE,
    BONE,
    DIRT,
    HORN
}
