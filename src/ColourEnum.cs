/// <summary>
/// The dye and item colours. RED, BLUE and YELLOW are primary; GREEN, ORANGE and VIOLET are mixed
/// from two of them. PURPLE is asked for by the clothes dyeing puzzle but has no entry in Colours.
/// </summary>
public enum ColourEnum
{
    RED,
    BLUE,
    YELLOW,
    GREEN,
    ORANGE,
    VIOLET,
    PURPLE
}
