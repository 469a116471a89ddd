/*
 * Shows the fixed text field as help text while this object is examined, then clears it and resets
 * the look flag once the player looks away.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Localization;

public class PressForDesc : MonoBehaviour
{
    public string text;
    public LocalizedString TextString;

    private Examinable Examinable;
    private TextMeshProUGUI HelpText;

    void Start()
    {
        Examinable = GetComponent<Examinable>();
        HelpText = FindObjectOfType<HelpText>(true).GetComponent<TextMeshProUGUI>();
    }

    void Update()
    {
        if (Examinable.IsLooking)
        {
            HelpText.text = text;
        }

        // This check is not an else, so a frame with both flags set ends with empty help text.
        if (Examinable.WasLooking)
        {
            HelpText.text = "";
            Examinable.WasLooking = false;
        }
    }
}
