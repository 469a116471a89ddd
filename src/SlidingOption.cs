/// <summary>
/// The direction a sliding puzzle piece can move into the empty space, or NONE when it is not next
/// to it.
/// </summary>
public enum SlidingOption
{
    NONE,
    UP,
    DOWN,
    LEFT,
    RIGHT
}
