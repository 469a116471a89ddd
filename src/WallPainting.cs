/*
 * A wall frame that either starts with its painting or receives one from a held PaintingItem.
 * While the frame is looked at, Update offers to hang a held painting item if none is hung yet.
 * Otherwise it shows the clue's description when one is set, and it clears the help text once the
 * gaze leaves. Hanging sends a buffered ShowPaintingRPC and destroys the held item.
 */
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;

public class WallPainting : BasePainting
{
    public LocalizedString AddPaintingString;
    
    private Examinable Examinable;
    private TextMeshProUGUI HelpText;
    private ItemHolder ItemHolder;

    private bool PaintingAdded;

    private void Start()
    {
        Examinable = GetComponent<Examinable>();
        HelpText = FindObjectOfType<HelpText>(true).GetComponent<TextMeshProUGUI>();
        ItemHolder = FindObjectOfType<ItemHolder>();
    }

    private void Update()
    {
        if (Examinable.IsLooking)
        {
            if (ItemHolder.heldItem != null)
            {
                var paintingItem = ItemHolder.heldItem.GetComponent<PaintingItem>();
                // PaintingAdded is set on every client when the painting is shown, so a hung frame
                // offers no prompt.
                if (paintingItem != null && !PaintingAdded)
                {
                    HelpText.text = GameInputManager.GetLocalizedStringWithKeyInserted(GameInputManager.USE, AddPaintingString);
                    if (GameInputManager.GetKeyDown(GameInputManager.USE))
                    {                        
                        ShowPainting(paintingItem.PaintingClue.PaintingEnum, paintingItem.Order);
                        // Only the local holder's item is destroyed; the painting itself appears
                        // on all clients through the RPC.
                        ItemHolder.DestroyFromInv(ItemHolder.heldItem);
                    }

                    // Returning here keeps the description from overwriting the hang prompt in the
                    // same frame.
                    return;
                }
            }

            if(PaintingClue != null)
            {
                HelpText.text = PaintingClue.DescriptionString.GetLocalizedString();
            }
        }
        else if (Examinable.WasLooking)
        {
            Examinable.WasLooking = false;
            HelpText.text = "";
        }
    }

    public void HidePainting()
    {
        photonView.RPC("HidePaintingRPC", RpcTarget.AllBuffered);
    }

    public void ShowPainting(PaintingEnum paintingEnum, int order)
    {
        // Buffered after the buffered hide, so a player joining after the painting was hung sees
        // it too.
        photonView.RPC("ShowPaintingRPC", RpcTarget.AllBuffered, paintingEnum, order);
    }

    [PunRPC]
    public void HidePaintingRPC()
    {
        // Hides both the picture and its number, leaving an empty frame.
        Renderer.gameObject.SetActive(false);
        OrderField.gameObject.SetActive(false);
    }

    [PunRPC]
    public void ShowPaintingRPC(PaintingEnum paintingEnum, int order)
    {
        // Order and painting are applied by calling BasePainting's RPC methods directly, so this
        // runs locally on each receiver.
        SetOrderRPC(order);
        SetPaintingRPC(paintingEnum);
        Renderer.gameObject.SetActive(true);
        OrderField.gameObject.SetActive(true);
        PaintingAdded = true;
    }
}
