/*
 * Turns a difficulty number into its display name from the "MainMenu" localization table, while
 * the constants hold fixed English names.
 */
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

public class DifficultyMapper
{
    public const string EASY = "Apprentice";
    public const string NORMAL = "Investigator";
    public const string HARD = "Inquisitor";
    public static string GetDifficultyNameFromNumber(int number)
    {
        // 0, 1 and 2 map to the apprentice, investigator and inquisitor entries, and each call
        // builds a fresh LocalizedString and reads it at once. Any other number is logged and
        // yields an empty string, so 3 returns "".
        switch (number)
        {
            case 0:
                var easyString = new LocalizedString();
                easyString.SetReference("MainMenu", "apprentice");

                return easyString.GetLocalizedString();
            case 1:
                var normalString = new LocalizedString();
                normalString.SetReference("MainMenu", "investigator");
                return normalString.GetLocalizedString();
            case 2:
                var hardString = new LocalizedString();
                hardString.SetReference("MainMenu", "inquisitor");
                return hardString.GetLocalizedString();
            default:
                Debug.Log("Difficulty not found for difficulty: " + number);
                return "";
        }
    }
}
