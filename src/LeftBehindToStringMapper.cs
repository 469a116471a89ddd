using UnityEngine;

/// <summary>
/// Maps an enum to a string.
/// </summary>
public class LeftBehindToStringMapper
{
    /// <summary>
    /// The text is looked up in the "Game" table each time, so it follows the current locale.
    /// </summary>
    private static UnityEngine.Localization.LocalizedString
        None = new UnityEngine.Localization.LocalizedString("Game", "leaves_none"),
        Bone = new UnityEngine.Localization.LocalizedString("Game", "leaves_bone"),
        Dirt = new UnityEngine.Localization.LocalizedString("Game", "leaves_dirt"),
        Horn = new UnityEngine.Localization.LocalizedString("Game", "leaves_horn");

    /// <summary>
    /// Maps the enum.
    /// </summary>
    /// <param name="leavesBehindEnum">The left behind item to map</param>
    /// <returns>The string name</returns>
    public static string GetLeftBehind(LeaveBehindEnum leavesBehindEnum)
    {
        switch (leavesBehindEnum)
        {
            case LeaveBehindEnum.NONE:
                return None.GetLocalizedString();
            case LeaveBehindEnum.BONE:
                return Bone.GetLocalizedString();
            case LeaveBehindEnum.DIRT:
                return Dirt.GetLocalizedString();
            case LeaveBehindEnum.HORN:
                return Horn.GetLocalizedString();
        }
        // This is reached only for a LeaveBehindEnum value that has no case above.
        throw new UnityException("Failed to map left behind to string");
    }
}
