using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;

/// <summary>
/// Owns the cipher's symbols and spawns the chest puzzle: a chest with no lock that holds a
/// generated clue book. The spawner of the drops room uses its keys to set the cipher's code.
/// </summary>
public class ChestPuzzleSpawner : MonoBehaviour
{
    /// <summary>
    /// Wheel angle to the symbol texture shown at it, in the order of keys. Static and filled only
    /// once, like CountItemsLockPuzzleSpawner's NumberDictionary.
    /// </summary>
    public static Dictionary<int, Texture> SymbolsDictionary = new Dictionary<int, Texture>();

    /// <summary>
    /// The wheel angles of the nine symbols, 40 degrees apart; the drops room pairs them by index
    /// with its pictures.
    /// </summary>
    public List<int> keys = new List<int> { -160, -120, -80, -40, 0, 40, 80, 120, 160 };

    /// <summary>
    /// The symbol texture for each entry of keys, by index.
    /// </summary>
    public List<Texture> SymbolTextures;

    public GameObject ChestSpawnLocation;
    public bool ChestPuzzleSpawned = false;

    private string chestPath = "prefabs/puzzles/Chest1";
    private string bookPath = "prefabs/items/books/Book";

    private void Awake()
    {
        if (SymbolsDictionary.Count == 0)
        {
            for (int i = 0; i < keys.Count; i++)
            {
                SymbolsDictionary.Add(keys[i], SymbolTextures[i]);
            }
        }
    }

    /// <summary>
    /// The clue is a book (the only clue that can be in a chest). The book is spawned first under a
    /// unique name, since the chest finds its item by object name.
    /// </summary>
    public void InstantiateChestPuzzle(ClueType clue)
    {
        ChestPuzzleSpawned = true;
        BookClue bookClue = (BookClue)clue;

        GameObject book = PhotonNetwork.InstantiateRoomObject(bookPath, ChestSpawnLocation.transform.position,
            ChestSpawnLocation.transform.rotation, 0, new object[] { bookClue.Page0Front, bookClue.Page0Rear,
            bookClue.Page1Front, bookClue.Page1Rear, bookClue.Page2Front, bookClue.Page2Rear, bookClue.Page3Front,
            bookClue.Page3Rear, bookClue.Page4Front, bookClue.Page4Rear, bookClue.localizationData });
        book.GetComponent<NameSetter>().SetName("ChestClue");

        // Key id 0 and no cipher flag: the chest has no lock.
        PhotonNetwork.InstantiateRoomObject(chestPath, ChestSpawnLocation.transform.position,
            ChestSpawnLocation.transform.rotation, 0, new object[] { book.name, 0, false });
    }
}
