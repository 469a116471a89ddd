/*
 * Lays out the painting-and-book puzzle and its note. Awake shuffles the clues, books and painting
 * items but keeps wall paintings in scene order. SetupPuzzle pairs wall painting i with clue i and
 * book i, marks the remaining books as decoys and hides the unused painting items. Difficulty
 * decides whether a numeral book spawns, whether books carry an order, and whether paintings start
 * hung or must be carried to the wall. SetupNote writes a note naming the animal
 * PuzzleUtils.GetMissingAnimal returns for the monster's food.
 */
using System.Collections.Generic;
using System.Linq;
using Photon.Pun;
using UnityEngine;

public class PushingBooksPuzzleSpawner : MonoBehaviourPun
{
    public NoteTextHandler Note;
    public GameObject Book;

    private List<PaintingClue> PaintingClues;
    private List<WallPainting> WallPaintings;
    private List<PushableBook> PushableBooks;

    private List<PaintingItem> PaintingItems;

    private void Awake()
    {        
        // Sorting by a fresh random key for each element shuffles the list, so the pairing of
        // clues to books differs each game.
        PaintingClues = new List<PaintingClue>(FindObjectsOfType<PaintingClue>()).OrderBy(a => RandomNumberGenerator.RandomGenerator.Next()).ToList();                
        
        PushableBooks = new List<PushableBook>(FindObjectsOfType<PushableBook>()).OrderBy(a => RandomNumberGenerator.RandomGenerator.Next()).ToList();
        
        PaintingItems = new List<PaintingItem>(FindObjectsOfType<PaintingItem>()).OrderBy(a => RandomNumberGenerator.RandomGenerator.Next()).ToList();
        WallPaintings = new List<WallPainting>(FindObjectsOfType<WallPainting>());
    }

    public void SetupPuzzle()
    {
        // Difficulty is a nullable int, so when it is null every comparison here is false: no clue
        // book, order -1, and the Advanced branch that blanks the wall paintings.
        if(GameController.Difficulty > (int?)GameController.DifficultyEnum.Beginner)
        {
            SetupBook();
        }
        Book.GetComponent<HideableItem>().Hide();        

        for (int i = 0; i < WallPaintings.Count; i++)
        {
            var clue = PaintingClues[i];
            int order = -1;
            if (GameController.Difficulty > (int?)GameController.DifficultyEnum.Beginner)
            {
                order = i + 1;
            }

            // Below Advanced the painting is already hung with its number and its carryable item
            // is hidden; otherwise the wall stays blank and the item holds the painting and order
            // for WallPainting to receive.
            if (GameController.Difficulty < (int?) GameController.DifficultyEnum.Advanced)
            {
                WallPaintings[i].SetPainting(clue.PaintingEnum);
                WallPaintings[i].SetOrder(order);
                PaintingItems[i].GetComponent<HideableItem>().Hide();
            }
            else
            {
                WallPaintings[i].HidePainting();
                PaintingItems[i].SetPainting(clue.PaintingEnum);
                PaintingItems[i].SetOrder(order);
            }

            PushableBooks[i].Setup(clue.BookClues[RandomNumberGenerator.randomInt(0, clue.BookClues.Count)], true, order);
        }

        // Example: four wall paintings and six books give books 0–3 orders 1–4 and make books 4–5
        // decoys with order 100; indexing PaintingClues[i] needs at least as many clues as books.
        for(int i = WallPaintings.Count; i < PushableBooks.Count; i++)
        {
            var clue = PaintingClues[i];
            int order = -1;
            if (GameController.Difficulty > (int?)GameController.DifficultyEnum.Beginner)
            {
                // An order of 100 never matches an early push count in PushableBookPuzzle, so
                // pushing a decoy marks the attempt wrong.
                order = 100;
            }
            PushableBooks[i].Setup(clue.BookClues[RandomNumberGenerator.randomInt(0, clue.BookClues.Count)], false, order);
        }

        for(int i = WallPaintings.Count; i < PaintingItems.Count; i++)
        {
            PaintingItems[i].GetComponent<HideableItem>().Hide();
        }

        SetupNote();
    }

    private void SetupNote()
    {        
        var animals = new List<AnimalEnum>();

        animals.Add(MonsterSpawner.currentMonster.GetEats());        

        var missingAnimal = PuzzleUtils.GetMissingAnimal(animals);        
        Debug.Log($"Fake eats: {missingAnimal}");
        // With no missing animal only the no-clue text is sent: nothing is hidden and no fake clue
        // is added.
        if(missingAnimal == AnimalEnum.NONE)
        {
            Note.photonView.RPC("SetupTextRPC", RpcTarget.AllBuffered, "push_book_clue_none");
            return;
        }
        
        var animal = AnimalEnumToStringMapper.GetAnimalNameKey(missingAnimal);        
        var dic = new Dictionary<string, string>
        {
            { "animal", animal }
        };

        Note.photonView.RPC("SetupTextWithDicRPC", RpcTarget.AllBuffered, "push_book_clue", dic);

        GetComponent<AnimalSpawnerV2>().HideAnimal(missingAnimal);

        FindObjectOfType<FakeClueAppender>().AppendFakeClue("fake_pushing_book_clue", dic);        
    }

    public PaintingClue FindClue(PaintingEnum paintingEnum)
    {
        for (int i = 0; i < PaintingClues.Count; i++)
        {
            if (PaintingClues[i].PaintingEnum == paintingEnum)
            {
                return PaintingClues[i];
            }
        }

        // Throws instead of returning null when no clue matches.
        throw new UnityException("No clue found for painting enum: " + paintingEnum.ToString());
    }

    private void SetupBook()
    {
        BookClue bookClue = new BookClue();        
        bookClue.Page0Front = "painting_clue_title";        
        if(GameController.Difficulty >= (int?) GameController.DifficultyEnum.Advanced)
        {
            bookClue.Page1Front = "painting_clue_page_1_hard";
            bookClue.Page1Rear = "painting_clue_page_2_hard";
        }
        else
        {
            bookClue.Page1Front = "painting_clue_page_1_easy";
        }
        // All ten pages go into the instantiation data in this order, so every client builds the
        // same book.
        bookClue.Page2Front = "1 = I\n2 = II\n3 = III\n4 = IV";
        bookClue.Page3Front = "5 = V\n6 = VI\n7 = VII\n8 = VIII";
        bookClue.Page4Front = "9 = IX\n10 = X";
        object[] data = new object[] { bookClue.Page0Front, bookClue.Page0Rear, bookClue.Page1Front, bookClue.Page1Rear, bookClue.Page2Front, bookClue.Page2Rear, bookClue.Page3Front,
            bookClue.Page3Rear, bookClue.Page4Front, bookClue.Page4Rear };
        var clueObject = PhotonNetwork.InstantiateRoomObject(bookPath, Book.transform.position, Book.transform.rotation, data: data);
        clueObject.name = "PaintingsClue";
    }

    private string bookPath = "prefabs/items/books/Book";
}
