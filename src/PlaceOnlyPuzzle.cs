/*
 * Runs a puzzle in which shuffled image pieces must be placed in holders in order. Setup shuffles
 * the piece ids of a normal sliding puzzle and broadcasts them, so every client shows the original
 * image and gives each painting the same piece. PaintingAdded opens the chest once every holder is
 * filled in ascending id order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Photon.Pun;
using UnityEngine;

public class PlaceOnlyPuzzle : MonoBehaviourPun
{
    public Renderer OriginalRenderer;
    public List<SlidingPieceHolder> Holders;
    public List<SlidingCluePainting> Paintings;
    public AutoOpenChest Chest;

    private SlidingPuzzleSpawner SlidingPuzzleSpawner;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Setup(int puzzleToUse)
    {
        SlidingPuzzleSpawner = FindObjectOfType<SlidingPuzzleSpawner>();
        var textures = new List<SlidingPuzzleSpawner.SlidingTexture>(SlidingPuzzleSpawner.PossibleSlidingPuzzlesNormal[puzzleToUse].SlidingTextures);

        
        List<int> networkPositions = new List<int>();
        
        // Guid ordering shuffles the ids. Only the ids and the puzzle index are sent over the RPC,
        // and each client resolves them from its own spawner.
        textures.OrderBy(a => Guid.NewGuid()).ToList().ForEach(texture =>
        {
            networkPositions.Add(texture.id);
        });
        // Buffered so that players who join later get the same layout.
        photonView.RPC("SetupRPC", RpcTarget.AllBuffered, networkPositions.ToArray(), puzzleToUse);
    }

    [PunRPC]
    public void SetupRPC(int[] networkPositions, int puzzleToUse)
    {
        SlidingPuzzleSpawner = FindObjectOfType<SlidingPuzzleSpawner>();
        OriginalRenderer.material.EnableKeyword("_DETAIL_MULX2");
        MaterialPropertyBlock materialPropertyBlock = new MaterialPropertyBlock();
        materialPropertyBlock.SetTexture("_DetailAlbedoMap", SlidingPuzzleSpawner.PossibleSlidingPuzzlesNormal[puzzleToUse].OriginalImage);
        OriginalRenderer.SetPropertyBlock(materialPropertyBlock);

        // Painting i gets the i-th shuffled id, so Paintings needs at least as many entries as the
        // puzzle has textures.
        for (int i = 0; i < networkPositions.Length; i++)
        {
            Paintings[i].SetupPainting(puzzleToUse, networkPositions[i]);
        }
    }

    /// <summary>
    /// Scans the holders in list order. Any empty holder, or an id lower than the previous one,
    /// stops the scan without completing. For example, ids 1, 2, 3 complete, while 1, 3, 2 stops at
    /// the third holder. Equal neighbouring ids pass, and an empty Holders list completes at once.
    /// </summary>
    public void PaintingAdded()
    {
        SlidingPieceHolder lastHolder = null;
        foreach (var holder in Holders)
        {
            if (holder.Painting == null)
            {
                return;
            }
        
            if (lastHolder != null)
            {
                if (holder.Painting.GetId() < lastHolder.Painting.GetId())
                {
                    return;
                }
            }

            lastHolder = holder;
        }
        
        Complete();
    }

    private void Complete()
    {
        // Called here as an ordinary method rather than sent through photonView.
        Chest.OpenRPC();
    }

    public void Hide()
    {
        GetComponent<HideableItem>().Hide();
        Chest.GetComponent<HideableItem>().Hide();
        Paintings.ForEach((painting) =>
        {
            painting.GetComponent<HideableItem>().Hide();
        });
    }
}
