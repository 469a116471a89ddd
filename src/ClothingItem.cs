/*
 * Lets a player dye a piece of clothing by looking at it while holding a usable dye container and
 * pressing the use key. Each frame Update reads the Examinable's look state and the ItemHolder's
 * held item to choose the help text. Pressing use sends the new renderer colour to every client,
 * and a matching dye colour also sets isCorrect on every client.
 */
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;

public class ClothingItem : MonoBehaviourPun
{
    public LocalizedString UseString;
    public LocalizedString ClothingItemString;
    public Renderer ClothingRenderer;
    private Examinable Examinable;
    private ItemHolder ItemHolder;
    private TextMeshProUGUI HelpText;
    public ColourEnum TargetColour;
    public bool isCorrect;
    
    void Start()
    {
        Examinable = GetComponent<Examinable>();
        ItemHolder = FindObjectOfType<ItemHolder>();
        HelpText = FindObjectOfType<HelpText>(true).GetComponent<TextMeshProUGUI>();
    }

    void Update()
    {
        if (Examinable.IsLooking)
        {
            if (ItemHolder.heldItem != null)
            {
                var dye = ItemHolder.heldItem.GetComponent<DyeContainerAction>();
                if (dye != null)
                {
                    // A container is usable when it still holds dye or has been refilled, so an
                    // emptied bottle that was never refilled gets no prompt.
                    if (!dye.IsEmpty || dye.HasBeenFilled)
                    {
                        var substitutions = new System.Collections.Generic.Dictionary<string, string>
                        {
                            { "colour", dye.Colour.Name.GetLocalizedString() }
                        };

                        HelpText.text =
                            GameInputManager.GetLocalizedStringWithKeyInserted(GameInputManager.USE, UseString,
                                substitutions);
                        if (GameInputManager.GetKeyDown(GameInputManager.USE))
                        {
                            Dye(dye.Colour.Color);
                            if (dye.ColourEnum == TargetColour)
                            {
                                photonView.RPC("SetCorrectRPC", RpcTarget.All);
                            }
                        }

                        // Returning here keeps the line below from replacing the use prompt with
                        // the plain item name.
                        return;
                    }
                }
            }
            
            HelpText.text = ClothingItemString.GetLocalizedString();
        }
        else
        {
            // WasLooking is cleared after one blank-out, so the help text is emptied only on the
            // frame the player looks away.
            if (Examinable.WasLooking)
            {
                Examinable.WasLooking = false;
                HelpText.text = "";
            }
        }
    }

    [Photon.Pun.PunRPC]
    public void SetCorrectRPC()
    {
        // Nothing in this class sets isCorrect back to false, so a later dye of another colour
        // leaves it true.
        isCorrect = true;
        Debug.Log("Item dyed correctly");
    }

    public void Dye(Color color)
    {
        // The colour travels as a Vector3 of r, g and b, and DyeRPC rebuilds it with alpha 1.
        photonView.RPC("DyeRPC", RpcTarget.All, new Vector3(color.r, color.g, color.b));
    }

    public void SetTarget(ColourEnum target)
    {
        photonView.RPC("SetTargetRPC", RpcTarget.All, target);
    }

    [Photon.Pun.PunRPC]
    public void DyeRPC(Vector3 networkColour)
    {
        ClothingRenderer.material.SetColor("_Color", new Color(networkColour.x, networkColour.y, networkColour.z, 1));
    }

    [Photon.Pun.PunRPC]
    public void SetTargetRPC(ColourEnum target)
    {
        TargetColour = target;
    }
}
