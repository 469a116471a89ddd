/*
 * Shows a localized text in the help line while the player looks at this object and clears it once
 * they look away. The SetText RPC swaps in another key from the Game table.
 */
using Photon.Pun;
using UnityEngine;
using UnityEngine.Localization;
using TMPro;


public class LookToRead : MonoBehaviourPun
{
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
            HelpText.text = TextString.GetLocalizedString();
        }
        if (Examinable.WasLooking)
        {
            HelpText.text = "";
            // Resetting the flag makes the text clear once per look-away instead of every frame.
            Examinable.WasLooking = false;
        }
    }

    [PunRPC]
    public void SetText(string stringKey)
    {
        TextString = new LocalizedString("Game", stringKey);
    }
}
