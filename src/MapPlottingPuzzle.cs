/*
 * Sets up a map-plotting puzzle for all networked players from one puzzle index. Setup broadcasts
 * the index so every client paints the puzzle's map texture. Only the owning client then sends the
 * clue data: six clue answers become cipher unlock angles, and the clue texts go either into a
 * spawned book on easy or onto shuffled notes otherwise. Setup relies on PuzzleSpawner having been
 * found in Awake.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lockpicking;
using Photon.Pun;
using UnityEngine;

public class MapPlottingPuzzle : MonoBehaviourPun
{
    /// <summary>
    /// Static and shared by every instance. Maps an answer digit 1–9 to an unlock angle, with
    /// angles 40 apart from 3 at -160 up to 4 at 160 (8 is 0). Awake only adds entries when the
    /// dictionary is empty, so a second puzzle does not add duplicate keys.
    /// </summary>
    private static Dictionary<int, int> NumberDictionary = new Dictionary<int, int>();

    public Renderer PaintingRenderer;

    public ChestInteraction Chest;

    public HideableItem AnswerBook;

    public List<NoteTextHandler> Notes;

    private List<int> keys = new List<int>()
    {
        3, 2, 1, 9, 8, 7, 6, 5, 4
    };

    private String bookPath = "prefabs/items/books/Book";

    private string notePath = "prefabs/puzzles/Note";

    private MapPlottingPuzzleSpawner PuzzleSpawner;

    private Cipher Cipher;
    
    // Start is called before the first frame update
    private void Awake()
    {
        // Both lookups take the first matching instance in the scene.
        PuzzleSpawner = FindObjectOfType<MapPlottingPuzzleSpawner>();
        Cipher = FindObjectOfType<Cipher>();
        if (NumberDictionary.Count == 0)
        {
            NumberDictionary.Add(3,-160);
            NumberDictionary.Add(2,-120);
            NumberDictionary.Add(1,-80);
            NumberDictionary.Add(9,-40);
            NumberDictionary.Add(8,0);
            NumberDictionary.Add(7,40);
            NumberDictionary.Add(6,80);
            NumberDictionary.Add(5,120);
            NumberDictionary.Add(4,160);
        }
    }

    public void Hide()
    {
        GetComponent<HideableItem>().Hide();
        Chest.GetComponent<HideableItem>().Hide();
        AnswerBook.Hide();
        Notes.ForEach(note =>
        {
            note.GetComponent<HideableItem>().Hide();
        });
    }

    public void Setup(int puzzleNumber)
    {
        // AllBuffered also replays the call to players who join later, so their painting matches.
        // The index is sent rather than the puzzle because each client looks it up in its own
        // spawner.
        photonView.RPC("SetupRPC", RpcTarget.AllBuffered, puzzleNumber);
        // Only the owner sends the clue RPCs and spawns the book, so they are created once rather
        // than once per client.
        if (photonView.IsMine)
        {
            SetupClues(PuzzleSpawner.PossiblePuzzles[puzzleNumber]);
        }
    }

    public void SetupClues(MapPlottingPuzzleSpawner.PlottingPuzzle puzzle)
    {
        SetupCipherWithAnswer(puzzle);
        SetupAnswerClues(puzzle);
    }

    private void SetupAnswerClues(MapPlottingPuzzleSpawner.PlottingPuzzle puzzle)
    {
        if (GameController.Difficulty == Difficulty.EASY)
        {
            var  clue = GetBookClue(puzzle.plotClues);
            // A room object belongs to the room rather than to a player. The clue array travels
            // with it as its instantiation data.
            var book = PhotonNetwork.InstantiateRoomObject(bookPath, AnswerBook.transform.position,
                AnswerBook.transform.rotation, data:clue
                );
            AnswerBook.Hide();
            book.GetComponent<NameSetter>().SetName("PlottingClue");
            Notes.ForEach(note =>
            {
                note.GetComponent<HideableItem>().Hide();
            });
        }
        else
        {
            // Shuffling assigns clues to random notes. Notes needs at least as many entries as the
            // puzzle has clues.
            Notes = Notes.OrderBy(a => Guid.NewGuid()).ToList();
            for (int i = 0; i < puzzle.plotClues.Count; i++)
            {
                // Medium sends each clue's direction; harder difficulties send the same text with
                // an empty direction.
                if (GameController.Difficulty == Difficulty.MEDIUM)
                {
                    Dictionary<string, string> dir = new Dictionary<string, string>()
                    {
                        { "direction", puzzle.plotClues[i].clueDirectionString }
                    };
                    Notes[i].photonView.RPC("SetupTextWithDicRPC", RpcTarget.AllBuffered,puzzle.plotClues[i].clueTextString, dir);
                }
                else
                {
                    Dictionary<string, string> dir = new Dictionary<string, string>()
                    {
                        { "direction", "" }
                    };
                    Notes[i].photonView.RPC("SetupTextWithDicRPC", RpcTarget.AllBuffered,puzzle.plotClues[i].clueTextString, dir);
                }
            }

            AnswerBook.Hide();
        }
    }

    private void SetupCipherWithAnswer(MapPlottingPuzzleSpawner.PlottingPuzzle puzzle)
    {
        // Needs at least six clues, each with an Answer that is a key of NumberDictionary; an
        // answer outside 1–9 throws KeyNotFoundException. For example, answers 8 and 3 give angles
        // 0 and -160 in the first two slots.
        float[] instanceUnlockArray = new float[6];
 
        for (int i = 0; i < 6; i++)
        {
            instanceUnlockArray[i] = NumberDictionary[puzzle.plotClues[i].Answer];
        }

        // Buffered so that the cipher on every current and later client gets the same angles.
        photonView.RPC("SetCipherUnlockRPC", RpcTarget.AllBuffered, instanceUnlockArray);
    }
 
    [PunRPC]
    public void SetCipherUnlockRPC(float[] unlockKeys)
    {
        // Replaces the cipher's angle array on each client with the one the owner computed.
        Cipher.unlockAngle = unlockKeys;
    }



    /// <summary>
    /// Packs ten page strings followed by an array of ten per-page dictionaries. Pages 3 to 8 carry
    /// the directions of clues 0 to 5, while pages 0–2 and 9 get empty dictionaries. Needs at least
    /// six clues. Page4Rear is not assigned here.
    /// </summary>
    private object[] GetBookClue(List<MapPlottingPuzzleSpawner.PlotClue> clues)
    {
        var clue = new BookClue();
        var pageInfo = new Dictionary<string, string>[10];
        pageInfo[0] = new Dictionary<string, string>();
        pageInfo[1] = new Dictionary<string, string>();
        pageInfo[2] = new Dictionary<string, string>();
        clue.Page0Front = "explorers_journal";
        clue.Page0Rear = "explorer_description_1";
        clue.Page1Front = "explorer_description_2";
        clue.Page1Rear = clues[0].clueTextString;
        pageInfo[3] = new Dictionary<string, string>()
        {
            { "direction", clues[0].clueDirectionString }
        };
        clue.Page2Front = clues[1].clueTextString;
        pageInfo[4] = new Dictionary<string, string>()
        {
            { "direction", clues[1].clueDirectionString }
        };
        clue.Page2Rear = clues[2].clueTextString;
        pageInfo[5] = new Dictionary<string, string>()
        {
            { "direction", clues[2].clueDirectionString }
        };
        clue.Page3Front = clues[3].clueTextString;
        pageInfo[6] = new Dictionary<string, string>()
        {
            { "direction", clues[3].clueDirectionString }
        };
        clue.Page3Rear = clues[4].clueTextString;
        pageInfo[7] = new Dictionary<string, string>()
        {
            { "direction", clues[4].clueDirectionString }
        };
        clue.Page4Front = clues[5].clueTextString;
        pageInfo[8] = new Dictionary<string, string>()
        {
            { "direction", clues[5].clueDirectionString }
        };
        pageInfo[9] = new Dictionary<string, string>();
        return new object[]{
            clue.Page0Front,
            clue.Page0Rear,
            clue.Page1Front,
            clue.Page1Rear,
            clue.Page2Front,
            clue.Page2Rear,
            clue.Page3Front,
            clue.Page3Rear,
            clue.Page4Front,
            clue.Page4Rear,
            pageInfo
        };
    }

 
    [PunRPC]
    public void SetupRPC(int puzzleNumber)
    {
        var spawner = FindObjectOfType<MapPlottingPuzzleSpawner>();
        // Turns on the Standard shader's detail-map keyword so that the detail albedo texture set
        // below is drawn over the base texture.
        PaintingRenderer.material.EnableKeyword("_DETAIL_MULX2");
        // The property block sets the texture on this renderer only, leaving the shared material
        // asset unchanged.
        MaterialPropertyBlock materialPropertyBlock = new MaterialPropertyBlock();
        materialPropertyBlock.SetTexture("_DetailAlbedoMap", spawner.PossiblePuzzles[puzzleNumber].MapTexture);
        PaintingRenderer.SetPropertyBlock(materialPropertyBlock);
    }
}
