/*
 * Runs a GridSize by GridSize sliding-tile puzzle that counts as solved when tile ids rise in row
 * order, and opens its chest at that point. One client calls Setup, which builds a shuffled layout
 * with one empty cell, applies it locally and sends it as tile ids to the other clients in a
 * buffered RPC. Every move then runs through SlideRPC on all clients.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using Photon.Pun;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Rendering;
using UnityEngine.UIElements;

public class SlidingPuzzle : MonoBehaviourPun
{
    public Renderer OriginalRenderer;
    public List<Renderer> PictureRenderers;
    public int GridSize;
    public AutoOpenChest Chest;

    /// <summary>
    /// Indexed [column, row]; the empty cell holds null.
    /// </summary>
    private SlidingPuzzleSpawner.SlidingTexture[,] Grid;
    private Renderer[,] RendererGrid;
    private SlidingPuzzleSpawner SlidingPuzzleSpawner;
    public Vector2 Empty;
    public bool Done;

    void Start()
    {
    }

    void Update()
    {
    }

    public int Setup(int puzzleToUse)
    {
        SlidingPuzzleSpawner = FindObjectOfType<SlidingPuzzleSpawner>();

        List<int> networkPositions = new List<int>();
        List<SlidingPuzzleSpawner.SlidingTexture> pictures;
        if (GameController.Difficulty < 2)
        {
            pictures = new List<SlidingPuzzleSpawner.SlidingTexture>(SlidingPuzzleSpawner.PossibleSlidingPuzzlesNormal[puzzleToUse].SlidingTextures);
        } else
        {
            pictures = new List<SlidingPuzzleSpawner.SlidingTexture>(SlidingPuzzleSpawner.PossibleSlidingPuzzlesHard[puzzleToUse].SlidingTextures);
        }

        int removed = 0; // Remove the correct one
        // Dropping the first tile frees one grid cell for the empty slot, which is added below as
        // null.
        pictures.RemoveAt(removed);

        // The list must now hold at least GridSize squared entries, since SetupRPC reads that
        // many.
        pictures.Add(null);
        pictures = GenerateRandomLocations(pictures);
        // Tiles become their ids and the empty cell becomes -1, so the layout travels as an int
        // array.
        pictures.ForEach(texture => {
            if (texture != null && texture.Texture != null)
            {
                networkPositions.Add(texture.id);
            } else
            {
                networkPositions.Add(-1);
            }
        });

        // Applied locally first because IsCorrect reads the Grid built here.
        SetupRPC(networkPositions.ToArray(), puzzleToUse);

        if (IsCorrect())
        {
            Debug.Log("We spawned the sliding puzzle correct!!! - reshuffling");
            // A solved shuffle is discarded and Setup starts over; only an unsolved layout is sent
            // to the other clients.
            removed = Setup(puzzleToUse);
        } else
        {
            photonView.RPC("SetupRPC", RpcTarget.OthersBuffered, networkPositions.ToArray(), puzzleToUse);
        }
        return removed;
    }

    private List<SlidingPuzzleSpawner.SlidingTexture> GenerateRandomLocations(List<SlidingPuzzleSpawner.SlidingTexture> originalTextures)
    {
        // Ordering by fresh Guids shuffles the list, empty cell included.
        originalTextures = originalTextures.OrderBy(a => Guid.NewGuid()).ToList();
        int inversions = 0;
        // Counts pairs of tiles where the later one has a smaller id, skipping the empty cell; ids
        // 3, null, 1, 2 give the pairs (3,1) and (3,2), so 2.
        for (int i = 0; i < originalTextures.Count - 1; i++)
        {
            SlidingPuzzleSpawner.SlidingTexture iTexture = originalTextures[i];
            if (iTexture != null)
            {
                Debug.Log("Current ID : " + iTexture.id);
                for (int j = i + 1; j < originalTextures.Count; j++)
                {
                    SlidingPuzzleSpawner.SlidingTexture jTexture = originalTextures[j];
                    if (jTexture != null)
                    {
                        Debug.Log("Comparing to : " + jTexture.id);
                        if (jTexture.id < iTexture.id)
                        {
                            inversions++;
                        }
                    }
                }
            }
        }
        Debug.Log("There were: " + inversions + " inversions");

        // On difficulty 2 the list is reshuffled recursively until the count is odd; on other
        // difficulties, until it is even.
        if (GameController.Difficulty == 2)
        {
            if (inversions % 2 == 0)
            {
                Debug.Log("Regenerating impossible puzzle");
                originalTextures = GenerateRandomLocations(originalTextures);
            }
        } else
        {
            if (inversions % 2 != 0) // Regenerate if impossible
            {
                Debug.Log("Regenerating impossible puzzle");
                originalTextures = GenerateRandomLocations(originalTextures);
            }
        }

        return originalTextures;
    }

    [PunRPC]
    public void SetupRPC(int[] networkPositions, int puzzleToUse)
    {
        // Also runs on the other clients from the buffered RPC, so it fetches the spawner itself.
        SlidingPuzzleSpawner = FindObjectOfType<SlidingPuzzleSpawner>();

        List<SlidingPuzzleSpawner.SlidingTexture> orderedTextures = new List<SlidingPuzzleSpawner.SlidingTexture>();

        SlidingPuzzleSpawner.PossibleSlidingPuzzle possibleSlidingPuzzle;
        if (GameController.Difficulty < 2)
        {
            possibleSlidingPuzzle = SlidingPuzzleSpawner.PossibleSlidingPuzzlesNormal[puzzleToUse];
        } else
        {
            possibleSlidingPuzzle = SlidingPuzzleSpawner.PossibleSlidingPuzzlesHard[puzzleToUse];
        }
        SetTexture(OriginalRenderer, possibleSlidingPuzzle.OriginalImage);
        List<SlidingPuzzleSpawner.SlidingTexture> originalTextures = possibleSlidingPuzzle.SlidingTextures;
        // Ids are matched by value against the full texture list; -1 gives null, which marks the
        // empty cell.
        networkPositions.ToList().ForEach(position =>
        {
            if (position != -1)
            {
                orderedTextures.Add(originalTextures.Find(texture => texture.id == position));
            } else
            {
                orderedTextures.Add(null);
            }
        });

        int picIndex = 0;
        Grid = new SlidingPuzzleSpawner.SlidingTexture[GridSize, GridSize];
        RendererGrid = new Renderer[GridSize, GridSize];
        // Fills the grid row by row: cell (width, height) takes list index height * GridSize +
        // width, so with GridSize 3, index 5 lands in column 2 of row 1.
        for (int height = 0; height < GridSize; height++)
        {
            for (int width = 0; width < GridSize; width++)
            {
                Grid[width, height] = orderedTextures[picIndex];
                RendererGrid[width, height] = PictureRenderers[picIndex];
                // A tile with no texture also counts as empty; if several do, Empty ends at the
                // last one.
                if (orderedTextures[picIndex] == null || orderedTextures[picIndex].Texture == null)
                {
                    Empty = new Vector2(width, height);
                    PictureRenderers[picIndex].gameObject.SetActive(false);
                } else
                {
                    SetTexture(PictureRenderers[picIndex], orderedTextures[picIndex].Texture);
                }
                picIndex++;
            }
        }
    }

    private void SetTexture(Renderer renderer, Texture slidingTexture)
    {
        // The empty cell's object is switched off, so it is turned back on when a tile is drawn
        // into it.
        if (!renderer.gameObject.activeSelf)
        {
            renderer.gameObject.SetActive(true);
        }

        renderer.material.EnableKeyword("_DETAIL_MULX2");

        var propertyBlock = new MaterialPropertyBlock();
        propertyBlock.SetTexture("_DetailAlbedoMap", slidingTexture);
        renderer.SetPropertyBlock(propertyBlock);
    }

    public void Slide(Vector2 location, Vector2 expectedEmpty)
    {
        photonView.RPC("SlideRPC", RpcTarget.All, location, expectedEmpty);
    }

    [PunRPC]
    public void SlideRPC(Vector2 location, Vector2 expectedEmpty)
    {
        // If another slide has already moved the empty cell, expectedEmpty no longer matches and
        // this move is dropped.
        if (Empty != expectedEmpty)
        {
            Debug.LogWarning("The empty position is not where it was expected, probably moved by another player - ignoring");
            return;
        }
        Vector2 currentEmpty = new Vector2(Empty.x, Empty.y);
        Empty = location;
        // The slid tile is drawn into the old empty cell's renderer, then its former cell becomes
        // empty and is hidden.
        SlidingPuzzleSpawner.SlidingTexture texture = Grid[(int)location.x, (int)location.y];
        SetTexture(RendererGrid[(int)currentEmpty.x, (int)currentEmpty.y], texture.Texture);

        Grid[(int)location.x, (int)location.y] = null;
        Grid[(int)currentEmpty.x, (int)currentEmpty.y] = texture;

        RendererGrid[(int)Empty.x, (int)Empty.y].gameObject.SetActive(false);

        // Checked after each slide on every client, and each client opens the chest locally and
        // sets Done.
        if (IsCorrect())
        {
            Chest.OpenRPC();
            Done = true;
        }
    }

    /// <summary>
    /// Tells which neighbour of cell (x, y) is empty; the empty cell itself and cells not
    /// orthogonally next to it give NONE. With Empty at (1,2), cell (1,1) gives UP and cell (0,0)
    /// gives NONE.
    /// </summary>
    public SlidingOption GetSlideOption(float x, float y)
    {
        if (Empty.x == x && Empty.y == y) // The one the player is looking at is the empty piece.
        {
            return SlidingOption.NONE;
        }

        if (Empty.x == x && Empty.y == y + 1) // Empty is up
        {
            return SlidingOption.UP;
        } else if (Empty.x == x && Empty.y == y - 1) // Empty is down
        {
            return SlidingOption.DOWN;
        } else if (Empty.y == y && Empty.x == x + 1) // Empty is right
        {
            return SlidingOption.RIGHT;
        } else if (Empty.y == y && Empty.x == x - 1)
        {
            return SlidingOption.LEFT;
        }
        return SlidingOption.NONE;
    }

    public bool IsCorrect()
    {
        // Scans row by row, skipping the empty cell, and fails on the first id below its
        // predecessor; ids 1, 2, empty, 3 pass.
        int previousId = -1;
        for (int height = 0; height < GridSize; height++)
        {
            for (int width = 0; width < GridSize; width++)
            {
                if (Grid[width, height] != null)
                {
                    if (Grid[width, height].id < previousId)
                    {
                        return false;
                    }
                    Debug.Log("correct check: previous: " + previousId + " CurrentId: " + Grid[width, height].id);
                    previousId = Grid[width, height].id;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Both this object and its chest need a HideableItem.
    /// </summary>
    public void Hide()
    {
        GetComponent<HideableItem>().Hide();
        Chest.GetComponent<HideableItem>().Hide();
    }
}
