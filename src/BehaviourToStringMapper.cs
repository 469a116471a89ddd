using UnityEngine;

/// <summary>
/// Maps an enum to a string.
/// </summary>
public class BehaviourToStringMapper
{
    /// <summary>
    /// The text is looked up in the "Game" table each time, so it follows the current locale.
    /// </summary>
    private static UnityEngine.Localization.LocalizedString
        None = new UnityEngine.Localization.LocalizedString("Game", "behaviour_none"),
        ActingStrange = new UnityEngine.Localization.LocalizedString("Game", "behaviour_strange"),
        Alchohol = new UnityEngine.Localization.LocalizedString("Game", "behaviour_alcohol"),
        Scratches = new UnityEngine.Localization.LocalizedString("Game", "behaviour_scratches"),
        Screams = new UnityEngine.Localization.LocalizedString("Game", "behaviour_screams");

    /// <summary>
    /// Maps the enum.
    /// </summary>
    /// <param name="behaviourEnum">The behaviour to map</param>
    /// <returns>The string name</returns>
    public static string GetAnimalBehaviour(BehaviourEnum behaviourEnum)
    {
        switch (behaviourEnum)
        {
            case BehaviourEnum.NONE:
                return None.GetLocalizedString();
            case BehaviourEnum.ACTING_STRANGE:
                return ActingStrange.GetLocalizedString();
            case BehaviourEnum.ALCHOHOL:
                return Alchohol.GetLocalizedString();
            case BehaviourEnum.SCRATCHS:
                return Scratches.GetLocalizedString();
            case BehaviourEnum.SCREAMS:
                return Screams.GetLocalizedString();
        }
        // This is reached only for a BehaviourEnum value that has no case above.
        throw new UnityException("Failed to map behaviour to string");
    }
}
