/*
 * Shows a colour-aware description when the player looks at an object, and lets the colour be set
 * for everyone. SetColour sends a buffered RPC, so clients that join later also receive it. The
 * RPC looks the colour up in Colours, tints the renderer and stores the localized name that Update
 * puts into DescString's {colour} placeholder.
 */
using System.Collections.Generic;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;

public class ColourItem : MonoBehaviourPun
{

    public LocalizedString DescString; //the string used to describe this object using the localization system, with the colour substitued out for a dynamic {colour} string
    private Renderer Renderer;
    private Examinable Examinable;
    private Colours Colours;
    private TextMeshProUGUI HelpText;
    /// <summary>
    /// Stays empty until SetColourRPC has run, so until then the description shows a blank colour.
    /// </summary>
    private string ColourString = "";

    private void Awake()
    {
        Colours = FindObjectOfType<Colours>();
        Renderer = GetComponent<Renderer>();
        if (Renderer == null)
        {
            // Falls back to the first renderer among the children when the object itself has none.
            Renderer = GetComponentInChildren<Renderer>();
        }
    }

    void Start()
    {
        HelpText = FindObjectOfType<HelpText>(true).GetComponent<TextMeshProUGUI>();
        Examinable = GetComponent<Examinable>();
    }

    void Update()
    {
        if (Examinable.IsLooking)
        {
            var substitutedStrings =new Dictionary<string, string>
            {
                { "colour", ColourString }
            };
            HelpText.text = DescString.GetLocalizedString(substitutedStrings);
        }
        else if(Examinable.WasLooking)
        {
            HelpText.text = "";
            Examinable.WasLooking = false;
        }
    }

    public void SetColour(ColourEnum colour)
    {
       photonView.RPC("SetColourRPC", RpcTarget.AllBuffered, colour);
    }

    [Photon.Pun.PunRPC]
    public void SetColourRPC(ColourEnum colourEnum)
    {
        var colour = Colours.GetColour(colourEnum);
        ColourString = colour.Name.GetLocalizedString();
        Renderer.material.SetColor("_Color", colour.Color);
    }
}
