/*
 * Shows a puzzle clue on a painting across the network. SetPainting and SetOrder send buffered
 * RPCs to every client. The RPC handlers look up the clue from the scene's book-pushing spawner,
 * put its texture on the renderer and write the order numeral. Because the RPCs are buffered,
 * players who join later replay them.
 */
using PW.Input;
using UnityEngine;


public abstract class BasePainting : Photon.Pun.MonoBehaviourPun
{
    public Renderer Renderer;
    public TMPro.TextMeshPro OrderField;

    private PushingBooksPuzzleSpawner PuzzleSpawner;
    public PaintingClue PaintingClue;
    public int Order;

    private void Awake()
    {
        PuzzleSpawner = FindObjectOfType<PushingBooksPuzzleSpawner>();
    }

    public void SetPainting(PaintingEnum paintingEnum)
    {
        photonView.RPC(nameof(SetPaintingRPC), Photon.Pun.RpcTarget.AllBuffered, paintingEnum);
    }

    public void SetOrder(int order)
    {
        photonView.RPC(nameof(SetOrderRPC), Photon.Pun.RpcTarget.AllBuffered, order);
    }

    public void SetupRenderer(Renderer renderer)
    {
        // Turns on the Standard shader's detail keyword so the detail albedo set below is drawn.
        // Reading renderer.material gives this renderer its own material instance, so other
        // objects sharing the material keep their look.
        renderer.material.EnableKeyword("_DETAIL_MULX2");
        renderer.material.SetTexture("_DetailAlbedoMap", PaintingClue.Texture);
    }

    [Photon.Pun.PunRPC]
    public void SetPaintingRPC(PaintingEnum paintingEnum)
    {
        PaintingClue = PuzzleSpawner.FindClue(paintingEnum);
        SetupRenderer(Renderer);
    }

    [Photon.Pun.PunRPC]
    public void SetOrderRPC(int order)
    {
        Order = order;
        // Orders 1 to 10 show a Roman numeral and zero or less hides the field. Above 10,
        // GetRomanNumeral throws.
        if (order > 0)
            OrderField.text = PaintingUtils.GetRomanNumeral(order);
        else
            OrderField.gameObject.SetActive(false); 
    }
}
