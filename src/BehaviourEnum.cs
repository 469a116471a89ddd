/// <summary>
/// How a monster behaves, shown by the behaviour clues (BehaviourPuzzle). NONE is for monsters
/// with no behaviour clue. Each member has its own value, so loops over Enum.GetValues see each
/// behaviour once.
/// </summary>
public enum BehaviourEnum
{
    NONE,
    ACTING_STRANGE,
    ALCHOHOL,
    SCRATCHS,
    SCREAMS
}
