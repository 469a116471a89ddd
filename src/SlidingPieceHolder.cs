/*
 * A slot that accepts a sliding-puzzle clue painting from the local player's hand. While the slot
 * is looked at and empty, holding a SlidingCluePainting and pressing use takes it from the
 * inventory and calls AddPaintingRPC on every client. That RPC attaches the painting here, links
 * slot and painting both ways and notifies the parent PlaceOnlyPuzzle; RemovePaintingRPC undoes
 * the links.
 */
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;

public class SlidingPieceHolder : MonoBehaviourPun
{
    public Renderer Renderer;
    public MeshCollider Collider;
    public LocalizedString AddPaintingString;
    public SlidingCluePainting Painting;
    private Examinable Examinable;
    private TextMeshProUGUI HelpText;
    private ItemHolder ItemHolder;
    private PlaceOnlyPuzzle Puzzle;

    void Start()
    {
        Examinable = GetComponent<Examinable>();
        HelpText = FindObjectOfType<HelpText>(true).GetComponent<TextMeshProUGUI>();
        ItemHolder = FindObjectOfType<ItemHolder>();
        Puzzle = GetComponentInParent<PlaceOnlyPuzzle>();
    }

    void Update()
    {
        if (Examinable.IsLooking)
        {
            if (ItemHolder.heldItem != null)
            {
                SlidingCluePainting newPainting = ItemHolder.heldItem.GetComponent<SlidingCluePainting>();
                if (newPainting != null && Painting == null)
                {
                    HelpText.text = GameInputManager.GetLocalizedStringWithKeyInserted(GameInputManager.USE, AddPaintingString);
                    if (GameInputManager.GetKeyDown(GameInputManager.USE))
                    {
                        ItemHolder.RemoveFromInv(ItemHolder.heldItem);
                        // The painting is sent as its PhotonView id, so each client can resolve
                        // the object from that id in AddPaintingRPC.
                        photonView.RPC("AddPaintingRPC", RpcTarget.All, newPainting.photonView.ViewID);
                    }
                }
            }
        }
        else if (Examinable.WasLooking)
        {
            Examinable.WasLooking = false;
            HelpText.text = "";
        }
    }

    [PunRPC]
    public void RemovePaintingRPC()
    {
        // Must only run while a painting is attached, since Painting is used before it is cleared.
        Painting.AttachedTo = null;
        Painting = null;
        Renderer.enabled = true;
        Collider.enabled = true;
    }

    [PunRPC]
    public void AddPaintingRPC(int viewId)
    {
        PhotonView view = PhotonNetwork.GetPhotonView(viewId);
        Item item = view.GetComponent<Item>();
        SlidingCluePainting painting = view.GetComponent<SlidingCluePainting>();
        Painting = painting;
        item.Attach(transform, transform.position, transform.rotation, transform.localScale);
        painting.AttachedTo = this;

        Puzzle.PaintingAdded();

        // The slot's own placeholder mesh and collider stay off until RemovePaintingRPC turns them
        // back on.
        Renderer.enabled = false;
        Collider.enabled = false;
    }
}
