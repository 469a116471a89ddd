/*
 * Lets a player pour dye into a shared bowl, mix colours there and fill an empty container from
 * it. Update checks what the player holds: a full dye container offers to add its colour, an empty
 * one offers to collect the bowl's contents, and anything else shows the bowl's name. Adding goes
 * to all clients by RPC so the bowl matches everywhere, while collecting changes only the held
 * container.
 */
using Photon.Pun;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;

public class MixingBowl : MonoBehaviourPun
{
    public Renderer LiquidRenderer;
    public LocalizedString AddDyeString, CollectDyeString, MixingBowlString;
    private ItemHolder ItemHolder;
    private Examinable Examinable;
    private TMPro.TextMeshProUGUI HelpText;
    private Colour CurrentlyContains;
    private Colours Colours;

    void Start()
    {
        Examinable = GetComponent<Examinable>();
        ItemHolder = FindObjectOfType<ItemHolder>();
        HelpText = FindObjectOfType<HelpText>(true).GetComponent<TMPro.TextMeshProUGUI>();
        Colours = FindObjectOfType<Colours>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Examinable.IsLooking)
        {
            if (ItemHolder.heldItem != null)
            {
                DyeContainerAction dye = ItemHolder.heldItem.GetComponent<DyeContainerAction>();
                // A full container takes priority, so it never collects; the returns keep the
                // generic text from overwriting the prompt.
                if (dye != null && !dye.IsEmpty)
                {
                    Dictionary<string, string> dictionary = new Dictionary<string, string>();
                    dictionary.Add("colour", dye.Colour.Name.GetLocalizedString());
                    HelpText.text = GameInputManager.GetLocalizedStringWithKeyInserted(GameInputManager.USE, AddDyeString, dictionary);

                    if (GameInputManager.GetKeyDown(GameInputManager.USE))
                    {
                        photonView.RPC("AddDyeRPC", RpcTarget.All, dye.ColourEnum);
                    }
                    return;
                } else if (dye != null && CurrentlyContains != null)
                {
                    Dictionary<string, string> dictionary = new Dictionary<string, string>();
                    dictionary.Add("colour", CurrentlyContains.Name.GetLocalizedString());
                    HelpText.text = GameInputManager.GetLocalizedStringWithKeyInserted(GameInputManager.USE, CollectDyeString, dictionary);

                    if (GameInputManager.GetKeyDown(GameInputManager.USE))
                    {
                        CollectDye(dye);
                    }
                    return;
                }
            }

            HelpText.text = MixingBowlString.GetLocalizedString();
        }
        else if (Examinable.WasLooking)
        {
            Examinable.WasLooking = false;
            HelpText.text = "";
        }
    }

    [PunRPC]
    public void AddDyeRPC(ColourEnum colourEnum)
    {
        Colour colour = Colours.GetColour(colourEnum);

        // The liquid object is switched on only at the first addition.
        if (CurrentlyContains == null)
        {
            LiquidRenderer.gameObject.SetActive(true);
            LiquidRenderer.material.SetColor("_Color", colour.Color);
            CurrentlyContains = colour;
            return;
        }

        // Say the bowl holds A and B is added: a non-null mix M becomes the contents, while a null
        // result replaces A with B outright.
        Colour resultColour = Colours.GetMixedColour(colour.ColourEnum, CurrentlyContains.ColourEnum);

        if (resultColour != null)
        {
            CurrentlyContains = resultColour;
            LiquidRenderer.material.SetColor("_Color", resultColour.Color);
            return;
        }

        CurrentlyContains = colour;
        LiquidRenderer.material.SetColor("_Color", colour.Color);
    }

    public void CollectDye(DyeContainerAction dye)
    {
        // The bowl keeps its contents, so the same colour can be collected again.
        dye.ChangeColour(CurrentlyContains.ColourEnum);
        dye.UpdateFakeItem();
    }
}
