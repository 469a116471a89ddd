/// <summary>
/// The difficulties as the ints that GameController.Difficulty holds.
/// </summary>
public static class Difficulty
{
    public const int EASY = 0;
    public const int MEDIUM = 1;
}
