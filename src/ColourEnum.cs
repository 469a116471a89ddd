/// <summary>
/// The dye and item colours. RED, BLUE and YELLOW are primary; GREEN, ORANGE and VIOLET are mixed
/// from two of them. Colours registers every value, since the count puzzle picks any of them.
/// </summary>
public enum ColourEnum
{
    RED,
    BLUE,
    YELLOW,
    GREEN,
    ORANGE,
    VIOLET
}
