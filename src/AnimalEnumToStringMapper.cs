/*
 * Turns an AnimalEnum value into either its localized display name or its raw key in the "Game"
 * string table. Both methods switch over the same five values and throw a UnityException for
 * anything else, so a new enum member needs a case in each.
 */
using UnityEngine;

/// <summary>
/// Maps an enum to a string.
/// </summary>
public class AnimalEnumToStringMapper
{
    /// <summary>
    /// These static strings are shared by all callers, and each points at the "Game" entry whose
    /// key GetAnimalNameKey returns for the same animal; the two methods agree only while those
    /// keys match.
    /// </summary>
    private static UnityEngine.Localization.LocalizedString
    None = new UnityEngine.Localization.LocalizedString("Game", "nothing"),
        Chicken = new UnityEngine.Localization.LocalizedString("Game", "chicken"),
        Cow = new UnityEngine.Localization.LocalizedString("Game", "cow"),
        Pig = new UnityEngine.Localization.LocalizedString("Game", "pig"),
        Sheep = new UnityEngine.Localization.LocalizedString("Game", "sheep");

    /// <summary>
    /// Maps the enum.
    /// </summary>
    /// <param name="animalEnum">The animal to map</param>
    /// <returns>The string name</returns>
    public static string GetAnimalName(AnimalEnum animalEnum)
    {
        switch (animalEnum)
        {
            case AnimalEnum.NONE:
                return None.GetLocalizedString();
            case AnimalEnum.CHICKEN:
                return Chicken.GetLocalizedString();
            case AnimalEnum.COW:
                return Cow.GetLocalizedString();
            case AnimalEnum.PIG:
                return Pig.GetLocalizedString();
            case AnimalEnum.SHEEP:
                return Sheep.GetLocalizedString();
        }
        // Reached only for a value with no case, such as an integer cast to AnimalEnum.
        throw new UnityException("Failed to map animal name to string");
    }
    /// <summary>
    /// Returns the table key instead of resolved text, e.g. COW gives "cow".
    /// </summary>
    public static string GetAnimalNameKey(AnimalEnum animalEnum)
    {
        switch (animalEnum)
        {
            case AnimalEnum.NONE:
                return "nothing";
            case AnimalEnum.CHICKEN:
                return "chicken";
            case AnimalEnum.COW:
                return "cow";
            case AnimalEnum.PIG:
                return "pig";
            case AnimalEnum.SHEEP:
                return "sheep";
        }
        throw new UnityException("Failed to map animal name to string");
    }


}
