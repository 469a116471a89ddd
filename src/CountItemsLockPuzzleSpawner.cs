/*
 * Sets up a counting puzzle. Six random lock angles become the Cipher's unlock combination, and
 * each angle maps to a count. For each count one clue group is chosen, and exactly that many of
 * its objects are left to find, coloured on harder difficulties. The clue names, page numbers and
 * colours are packed into instantiation data for a networked book, and a note with a fake
 * leave-behind clue is spawned before a chest that receives the note's name. SetupPuzzle drives
 * the sequence and must run after Awake has filled the angle table and the key list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lockpicking;
using Photon.Pun;
using UnityEngine;
using UnityEngine.Localization;

public class CountItemsLockPuzzleSpawner : MonoBehaviourPun
{
    /// <summary>
    /// Static, so every instance shares it and only the first Awake fills it; the Count check keeps
    /// a second instance from adding duplicate keys, which would throw.
    /// </summary>
    private static Dictionary<int, int> NumberDictionary = new();
    
    public Cipher Cipher;
    private string chestPath;
    private string bookPath;
    private string notePath;
    
    public HideableItem Chest;
    public HideableItem Book;
    /// <summary>
    /// SelectClue removes each entry it picks, so at least six clues are needed and the list is
    /// used up by one setup.
    /// </summary>
    public List<Clue> Clues;
    
    [Serializable]
    public class Clue
    {
        public string nameString;
        public List<HideableItem> EasyObjects;
        public List<HideableItem> HardObjects;
    }

    private class ClueDetails
    {
        public string NameString;
        public int Amount;
        public Colour Colour;

        public ClueDetails(string name, int amount, Colour colour)
        {
            NameString = name;
            Amount = amount;
            this.Colour = colour;
        }
    }

    private List<int> keys;

    private Colours Colours;

    public string fakeDirtString;
    public string fakeHornString;
    public string fakeBoneString;
    public string HardClueString;
    private FakeClueAppender FakeClueAppender;
    
    
    

    void Awake()
    {
        chestPath = "prefabs/puzzles/Chest1";
        bookPath = "prefabs/items/books/Book";
        notePath = "prefabs/puzzles/Note";
        // Nine angles, of which GenerateLockNumbers takes six without repeats.
        keys = new List<int> {-160, -120, -80, -40, 0, 40, 80, 120, 160};
        if (NumberDictionary.Count == 0)
        {
            NumberDictionary.Add( -160, 3);
            NumberDictionary.Add( -120, 2);
            NumberDictionary.Add( -80, 1);
            NumberDictionary.Add( -40, 9);
            NumberDictionary.Add( 0, 8);
            NumberDictionary.Add( 40, 7);
            NumberDictionary.Add( 80, 6);
            NumberDictionary.Add( 120, 5);
            NumberDictionary.Add( 160, 4);
        }

        FakeClueAppender = FindObjectOfType<FakeClueAppender>();
    }

    public void SetupPuzzle()
    {
        // Must be set before GenerateLockNumbers, whose SelectClue builds the ClueDetails colours
        // from it.
        Colours = GetComponent<Colours>();

        var clues = GenerateLockNumbers();
        var bookClue = GetBookClue(clues);
        // The book is a room object spawned at the placeholder Book's pose, with the book clue
        // array as its instantiation data; the placeholder is hidden at the end.
        GameObject book = PhotonNetwork.InstantiateRoomObject(bookPath,
            Book.transform.position, Book.transform.rotation, 0, bookClue);
        book.GetComponent<NameSetter>().SetName("NumbersClue");

        var note = GenerateRandomFakeClue();
        GameObject notePrefab = PhotonNetwork.InstantiateRoomObject(notePath,
            new Vector3(0, 0, 0), Quaternion.identity, 0, new []
            { note });
        notePrefab.GetComponent<NameSetter>().SetName("WorkOrder");

        GameObject chestPrefab = PhotonNetwork.InstantiateRoomObject(
            chestPath, Chest.transform.position, Chest.transform.rotation,
            0, new object[] {notePrefab.name, 1, true});
        Book.Hide();
    }

    List<ClueDetails> GenerateLockNumbers()
    {
        var returnList = new List<ClueDetails>();
        // keysList is the same list object as keys, so each pick is removed from the keys field
        // itself.
        var keysList = keys;
        float[] unlockAngle = new float[6];
        for (int i = 0; i < 6; i++)
        {
            var randomKey = keysList[RandomNumberGenerator.randomInt(0, keysList.Count)];
            unlockAngle[i] = randomKey;
            // The count comes from NumberDictionary: picking -80 gives 1, so the chosen clue keeps
            // one object, and picking -40 gives 9.
            returnList.Add(SelectClue(NumberDictionary[randomKey]));
            keysList.Remove(randomKey);
        }
            
        // Buffered, so clients that join later still receive the combination in pick order.
        photonView.RPC("SetCipherUnlockRPC", RpcTarget.AllBuffered, unlockAngle);
        return returnList;
    }

    [Photon.Pun.PunRPC]
    public void SetCipherUnlockRPC(float[] unlockKeys)
    {
        Cipher.unlockAngle = unlockKeys;
    }
    
    ClueDetails SelectClue(int number)
    {
        var randomClueIndex = RandomNumberGenerator.randomInt(0, Clues.Count);
        Clue clue = Clues[randomClueIndex];
        Clues.RemoveAt(randomClueIndex);
        ColourEnum correctColour = GetCorrectColour();
        ColourEnum fakeColour = GetFakeColour(correctColour);
        // Below difficulty 2 the easy objects are used and the hard ones hidden; otherwise the
        // reverse.
        if (GameController.Difficulty < 2)
        {
            clue.HardObjects.ForEach(item => item.Hide());
            SetupClueItems(clue.EasyObjects, number, correctColour, fakeColour);
        }
        else
        {
            clue.EasyObjects.ForEach(item => item.Hide());
            SetupClueItems(clue.HardObjects, number, correctColour, fakeColour);
        }

        Debug.Log("item: " + clue.nameString + " should have: " + number + "colour: " + correctColour);
        // On EASY no colour is recorded, so GetPageLocalizationData writes an empty colour for
        // that page.
        return GameController.Difficulty > Difficulty.EASY ? new ClueDetails(clue.nameString, number, Colours.GetColour(correctColour)) : new ClueDetails(clue.nameString, number, null);
    }

    private void SetupClueItems(List<HideableItem> items, int number, ColourEnum correctColour, ColourEnum fakeColour)
    {
        // Each pass removes the chosen item, so no object is counted twice, and the list must hold
        // at least number items. With number 3 and five items, three are kept and two are left
        // over.
        for (var i = 0; i < number; i++)
        {
            var targetObjectIndex = RandomNumberGenerator.randomInt(0, items.Count);
            if (GameController.Difficulty > Difficulty.EASY)
            {
                items[targetObjectIndex].GetComponent<ColourItem>().SetColour(correctColour);
            }
            
            items.RemoveAt(targetObjectIndex);
        }

        // Above EASY the leftovers get the fake colour and stay visible, so only objects of the
        // correct colour should be counted; on EASY they are hidden, so the visible count equals
        // number.
        if (GameController.Difficulty > Difficulty.EASY)
        {
            items.ForEach(item => item.GetComponent<ColourItem>().SetColour(fakeColour));
        }
        else
        {
            items.ForEach(item => item.Hide());
        }
    }

    private object[] GetBookClue(List<ClueDetails> clues)
    {
        var bookClue = new BookClue();
        bookClue.Page0Front = "count_items_book_title";
        
        // Ten slots, one per page side in the order of the returned array; slots 2 to 7 are filled
        // from the six clues below.
        Dictionary<string, string>[] localizationValues = {
            new(),
            new(),
            null,
            null,
            null,
            null,
            null,
            null,
            new(),
            new()
        };
        
        bookClue.Page1Front = clues[0].NameString;
        // The substituted number is the page's position, 1 to 6, not the item count.
        var page1Loc = GetPageLocalizationData(clues[0], 1);
        localizationValues[2] = page1Loc;
        
        bookClue.Page1Rear = clues[1].NameString;
        var page2Loc = GetPageLocalizationData(clues[1], 2);
        localizationValues[3] = page2Loc;
        
        bookClue.Page2Front = clues[2].NameString;
        var page3Loc = GetPageLocalizationData(clues[2], 3);
        localizationValues[4] = page3Loc;
        
        bookClue.Page2Rear = clues[3].NameString;
        var page4Loc = GetPageLocalizationData(clues[3], 4);
        localizationValues[5] = page4Loc;
        
        bookClue.Page3Front = clues[4].NameString;
        var page5Loc = GetPageLocalizationData(clues[4], 5);
        localizationValues[6] = page5Loc;
        
        bookClue.Page3Rear = clues[5].NameString;
        var page6Loc = GetPageLocalizationData(clues[5], 6);
        localizationValues[7] = page6Loc;
        
        localizationValues[8] = new();
        localizationValues[9] = new();
        
        // Only above MEDIUM does the fifth page front carry HardClueString.
        if (GameController.Difficulty > Difficulty.MEDIUM)
        {
            bookClue.Page4Front = HardClueString;
        }
        // Eleven elements: ten page strings followed by the localization array at index 10.
        return new object[]
        {
            bookClue.Page0Front,
            bookClue.Page0Rear,
            bookClue.Page1Front,
            bookClue.Page1Rear,
            bookClue.Page2Front,
            bookClue.Page2Rear,
            bookClue.Page3Front,
            bookClue.Page3Rear,
            bookClue.Page4Front,
            bookClue.Page4Rear,
            localizationValues,
        };
    }

    private Dictionary<string, string> GetPageLocalizationData(ClueDetails clue, int number)
    {
        string colourString = "";
        if (clue.Colour != null)
        {
            colourString = clue.Colour.Name.GetLocalizedString();
        }

        return new Dictionary<string, string> { { "number", number.ToString() }, { "colour", colourString } }; 
    }
    
    string GenerateRandomFakeClue()
    {
        var enumValues = (LeaveBehindEnum[])Enum.GetValues(typeof(LeaveBehindEnum));
        var leavesBehindOptions = new List<LeaveBehindEnum>();
        for (int i = 0; i < enumValues.Length; i++)
        {
            // Excludes NONE and the current monster's real leave-behind, so the fake always
            // differs from the real one.
            if (enumValues[i] != LeaveBehindEnum.NONE &&
                enumValues[i] != MonsterSpawner.currentMonster.GetLeavesBehind())
            {
                leavesBehindOptions.Add(enumValues[i]);
            }
        }

        var fakeLeavesBehind = leavesBehindOptions[RandomNumberGenerator.RandomGenerator.Next(0, leavesBehindOptions.Count)];
        Debug.Log("Fake Leaves: " + fakeLeavesBehind);
        var clueGenerator = GetComponent<LeavesBehindPuzzle>();
        clueGenerator.GenerateClue(fakeLeavesBehind);
        // Clues are generated for both the fake and the real leave-behind, and every other
        // leave-behind kind is then hidden.
        clueGenerator.GenerateAppropriateClue();
        var hideOthersList = new List<LeaveBehindEnum> { fakeLeavesBehind, MonsterSpawner.currentMonster.GetLeavesBehind() };
        clueGenerator.HideOthers(hideOthersList);
        
        switch (fakeLeavesBehind)
        {
            case LeaveBehindEnum.BONE:
                FakeClueAppender.AppendFakeClue("fake_counting_clue_bone", new Dictionary<string, string>());
                return this.fakeBoneString;
            case LeaveBehindEnum.DIRT:
                FakeClueAppender.AppendFakeClue("fake_counting_clue_dirt", new Dictionary<string, string>());
                return this.fakeDirtString;
            case LeaveBehindEnum.HORN:
                FakeClueAppender.AppendFakeClue("fake_counting_clue_horn", new Dictionary<string, string>());
                return this.fakeHornString;
            default:
                // Reached when the fake is any value other than BONE, DIRT or HORN.
                throw new UnityException("Could not find an appropriate fake leaves");
        }
    }

    ColourEnum GetCorrectColour()
    {
        var colours = (ColourEnum[])Enum.GetValues(typeof(ColourEnum));
        var index = RandomNumberGenerator.randomInt(0, colours.Length);
        return colours[index];
    }

    ColourEnum GetFakeColour(ColourEnum correctColour)
    {
        var colours = (ColourEnum[])Enum.GetValues(typeof(ColourEnum));
        var fakes = new List<ColourEnum>();
        for (var i = 0; i < colours.Length; i++)
        {
            if (colours[i] != correctColour)
            {
                fakes.Add(colours[i]);
            }
        }

        // Picks from every ColourEnum value except the correct one, so the fake and correct
        // colours always differ.
        var index = RandomNumberGenerator.RandomGenerator.Next(0, fakes.Count);
        return fakes[index];
    }
}
