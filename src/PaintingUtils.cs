/*
 * Converts order numbers 1 to 10 into Roman numerals for painting labels.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Localization;

public class PaintingUtils
{
    public static string GetRomanNumeral(int number)
    {
        switch(number)
        {
            case 1:
                return "I";
            case 2:
                return "II";
            case 3:
                return "III";
            case 4:
                return "IV";
            case 5:
                return "V";
            case 6:
                return "VI";
            case 7:
                return "VII";
            case 8:
                return "VIII";
            case 9:
                return "IX";
            case 10:
                return "X";
            default:
                // Any other value, such as 0 or 11, throws a UnityException, so callers must keep
                // the order within 1 to 10.
                throw new UnityException($"No Roman Numeral mapping found for: {number}");
        }
    }
}
