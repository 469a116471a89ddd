/// <summary>
/// How big a mimic chest is, as described in the mimic journal.
/// </summary>
public enum MimicSize
{
    SMALL,
    MEDIUM,
    LARGE
}
