/*
 * Shows a symbol texture on a clue object and copies it onto the held fake copy. SetupClue sends a
 * buffered RPC, so every client, including later joiners, looks up the texture by key and applies
 * it. SetupFakeClue reuses whatever ClueTexture holds, so it shows the real symbol only after that
 * RPC has run.
 */
using Photon.Pun;
using UnityEngine;
using UnityEngine.Localization.SmartFormat.PersistentVariables;

public class ButtonClue : MonoBehaviourPunCallbacks
{
    public Renderer ClueRenderer;
    public Texture ClueTexture;

    private Renderer FakeClueRenderer;

    // Start is called before the first frame update
    void Start()
    {
        ItemHolder itemHolder = FindObjectOfType<ItemHolder>();
        FakeClueRenderer = itemHolder.fakeItems["fakeButtonClue"].Go.transform.Find("CipherPaperClue").GetComponent<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetupFakeClue()
    {
        Setup(FakeClueRenderer);
    }

    public void SetupClue(string symbolKey)
    {
        photonView.RPC("SetupClueRPC", RpcTarget.AllBuffered, symbolKey);
    }

    [PunRPC]
    public void SetupClueRPC(string symbolKey)
    {
        ClueTexture = LighthouseDoorPuzzleSpawner.CluesDictionary[symbolKey];
        Setup(ClueRenderer);
    }

    /// <summary>
    /// A fresh MaterialPropertyBlock replaces any block set earlier on the renderer and overrides
    /// the detail albedo map without creating a material instance.
    /// </summary>
    private void Setup(Renderer renderer)
    {
        MaterialPropertyBlock mpb = new MaterialPropertyBlock();
        mpb.SetTexture("_DetailAlbedoMap", ClueTexture);
        renderer.SetPropertyBlock(mpb);
    }
}
