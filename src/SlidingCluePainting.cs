/*
 * Gives a clue painting one tile texture of a sliding puzzle, chosen by puzzle and tile id. It
 * draws that texture as the detail map on its own renderer or on a shared fake painting taken from
 * the item holder. SetupPainting must run before SetupFake or GetId, since both read the texture
 * it stores.
 */
using Photon.Pun;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;

public class SlidingCluePainting : MonoBehaviourPun
{
    public Renderer Renderer;
    private Renderer FakeClueRenderer;
    private SlidingPuzzleSpawner.SlidingTexture SlidingTexture;
    public SlidingPieceHolder AttachedTo;

    private void Start()
    {
        ItemHolder itemHolder = FindObjectOfType<ItemHolder>();
        // Needs a fakeItems entry keyed fakePainting whose object has a child named Painting with
        // a Renderer.
        FakeClueRenderer = itemHolder.fakeItems["fakePainting"].Go.transform.Find("Painting").GetComponent<Renderer>();
    }

    public void SetupFake()
    {
        SetupRenderer(FakeClueRenderer);
    }

    public void SetupRenderer(Renderer renderer)
    {
        renderer.material.EnableKeyword("_DETAIL_MULX2");
        renderer.material.SetTexture("_DetailAlbedoMap", SlidingTexture.Texture);
    }

    public void SetupPainting(int puzzleId, int paintingId)
    {
        SlidingPuzzleSpawner slidingPuzzleSpawner = FindObjectOfType<SlidingPuzzleSpawner>();

        List<SlidingPuzzleSpawner.SlidingTexture> paintings;
        if (GameController.Difficulty < 2)
        {
            paintings = new List<SlidingPuzzleSpawner.SlidingTexture>(slidingPuzzleSpawner.PossibleSlidingPuzzlesNormal[puzzleId].SlidingTextures);
        } else
        {
            paintings = new List<SlidingPuzzleSpawner.SlidingTexture>(slidingPuzzleSpawner.PossibleSlidingPuzzlesHard[puzzleId].SlidingTextures);
        }
        // paintingId is matched by value, not by position, in the list for the current difficulty.
        SlidingTexture = paintings.Find(texture => texture.id == paintingId);
        SetupRenderer(Renderer);
    }

    public int GetId()
    {
        return SlidingTexture.id;
    }
}
