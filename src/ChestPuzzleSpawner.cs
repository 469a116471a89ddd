using System.Collections.Generic;
using Lockpicking;
using Photon.Pun;
using UnityEngine;

/// <summary>
/// Owns the cipher's symbols and spawns the cipher chest puzzle: a chest locked by the shared cipher
/// that holds a generated clue, with the code shown by CodeSymbols in the scene. The spawner of the
/// drops room uses its keys and its SetCipherUnlockRPC to set the code itself.
/// </summary>
public class ChestPuzzleSpawner : MonoBehaviourPun
{
    /// <summary>
    /// Wheel angle to the symbol texture shown at it, in the order of keys. Static and filled only
    /// once, like LighthouseDoorPuzzleSpawner.CluesDictionary, so the first spawner's textures stay
    /// in use; symbols take the i-th key for the i-th entry.
    /// </summary>
    public static Dictionary<int, Texture> SymbolsDictionary = new Dictionary<int, Texture>();

    /// <summary>
    /// The wheel angles of the nine symbols, 40 degrees apart. A code is six of them, one per
    /// wheel; the drops room pairs them by index with its pictures.
    /// </summary>
    public List<int> keys = new List<int> { -160, -120, -80, -40, 0, 40, 80, 120, 160 };

    /// <summary>
    /// The symbol texture for each entry of keys, by index. A missing texture leaves the symbol
    /// blank.
    /// </summary>
    public List<Texture> SymbolTextures;

    public Cipher Cipher;

    /// <summary>
    /// Show the chest's code, one symbol per wheel in wheel order.
    /// </summary>
    public List<CipherSymbol> CodeSymbols;

    public GameObject ChestSpawnLocation;

    /// <summary>
    /// A chest whose instantiation data is item object name, key id, cipher flag (see
    /// ChestInteraction).
    /// </summary>
    public string ChestPuzzlePrefab = "prefabs/puzzles/Chest1";
    public string BookPrefab = "prefabs/items/books/Book";

    /// <summary>
    /// Set once the chest puzzle exists, so a map gets one cipher chest at most.
    /// </summary>
    public bool ChestPuzzleSpawned = false;

    private const int WheelCount = 6;

    private void Awake()
    {
        if (SymbolsDictionary.Count == 0)
        {
            for (int i = 0; i < keys.Count; i++)
            {
                Texture texture = SymbolTextures != null && i < SymbolTextures.Count ? SymbolTextures[i] : null;
                SymbolsDictionary.Add(keys[i], texture);
            }
        }
    }

    /// <summary>
    /// Picks a code of six different symbols, sends it to the cipher and the code symbols, and
    /// spawns a cipher chest holding the clue. Only a book clue can be spawned: any other clue is
    /// logged and nothing is spawned. Room objects can only be created by the master client.
    /// </summary>
    public void InstantiateChestPuzzle(ClueType clue)
    {
        if (ChestPuzzleSpawned)
        {
            return;
        }

        BookClue bookClue = clue as BookClue;
        if (bookClue == null)
        {
            Debug.LogError("The chest puzzle can only hold a book clue, not " + clue);
            return;
        }

        ChestPuzzleSpawned = true;

        int[] code = PickCode();
        float[] unlockAngles = new float[code.Length];
        for (int i = 0; i < code.Length; i++)
        {
            unlockAngles[i] = code[i];
        }

        // Buffered so every client, including late joiners, gets the same code and symbols.
        photonView.RPC("SetCipherUnlockRPC", RpcTarget.AllBuffered, unlockAngles);
        photonView.RPC("SetupSymbolsRPC", RpcTarget.AllBuffered, code);

        Vector3 position = ChestSpawnLocation != null ? ChestSpawnLocation.transform.position : transform.position;
        Quaternion rotation = ChestSpawnLocation != null ? ChestSpawnLocation.transform.rotation : transform.rotation;

        // The chest finds its item by object name and moves it inside itself, so the book is
        // spawned first, at the chest, under a unique name.
        GameObject book = PhotonNetwork.InstantiateRoomObject(BookPrefab, position, rotation, 0, GetBookData(bookClue));
        book.GetComponent<NameSetter>().SetName("ChestClue");

        // Key id 0 means no key; the cipher flag makes the shared cipher its lock.
        PhotonNetwork.InstantiateRoomObject(ChestPuzzlePrefab, position, rotation, 0,
            new object[] { book.name, 0, true });
    }

    /// <summary>
    /// Six picks without repetition from keys, so keys needs at least six entries.
    /// </summary>
    private int[] PickCode()
    {
        List<int> potentialKeys = new List<int>(keys);
        int[] code = new int[WheelCount];
        for (int i = 0; i < WheelCount; i++)
        {
            int index = RandomNumberGenerator.randomInt(0, potentialKeys.Count);
            code[i] = potentialKeys[index];
            potentialKeys.RemoveAt(index);
        }

        return code;
    }

    /// <summary>
    /// The ten page sides, then the localization data when the clue has any.
    /// </summary>
    private object[] GetBookData(BookClue bookClue)
    {
        var pages = new List<object>
        {
            bookClue.Page0Front, bookClue.Page0Rear, bookClue.Page1Front, bookClue.Page1Rear,
            bookClue.Page2Front, bookClue.Page2Rear, bookClue.Page3Front, bookClue.Page3Rear,
            bookClue.Page4Front, bookClue.Page4Rear
        };

        if (bookClue.localizationData != null)
        {
            pages.Add(bookClue.localizationData);
        }

        return pages.ToArray();
    }

    /// <summary>
    /// Also the target of the drops puzzle spawner's RPC, which sits on the same object.
    /// </summary>
    [PunRPC]
    public void SetCipherUnlockRPC(float[] unlockKeys)
    {
        if (Cipher == null)
        {
            Cipher = FindObjectOfType<Cipher>(true);
        }

        Cipher.unlockAngle = unlockKeys;
    }

    [PunRPC]
    public void SetupSymbolsRPC(int[] code)
    {
        if (CodeSymbols == null)
        {
            return;
        }

        for (int i = 0; i < CodeSymbols.Count && i < code.Length; i++)
        {
            CodeSymbols[i].SetupClue(code[i]);
        }
    }
}
