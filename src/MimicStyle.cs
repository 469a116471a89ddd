/// <summary>
/// How a mimic chest is decorated, as described in the mimic journal.
/// </summary>
public enum MimicStyle
{
    ORNATE,
    PLAIN
}
