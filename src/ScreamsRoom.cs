/*
 * Spawns a journal book at one of several placeholder spots. It holds the screams pages when the
 * monster screams and fake pages otherwise. Easy draws from EasyBooks, and every other difficulty
 * draws from HiddenBooks. The book is a network room object whose page keys travel as
 * instantiation data. Afterwards every placeholder in both lists is hidden, so the placeholders
 * serve only as a position and rotation.
 */
using System;
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;

public class ScreamsRoom : MonoBehaviourPun
{
    /// <summary>
    /// Resource path handed to PhotonNetwork.InstantiateRoomObject.
    /// </summary>
    public string BookPrefab = "prefabs/items/books/Book";
    
    public List<HideableItem> EasyBooks;
    public List<HideableItem> HiddenBooks;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Setup()
    {
        List<HideableItem> bookHolders;
        
        if (GameController.Difficulty == Difficulty.EASY)
        {
            bookHolders = EasyBooks;
        }
        else
        {
            bookHolders = HiddenBooks;
        }

        // The index is drawn before the behaviour check, so the real and fake journals use the
        // same choice of spot.
        int index = RandomNumberGenerator.randomInt(0, bookHolders.Count);
        
        if (MonsterSpawner.currentMonster.GetBehaviour() == BehaviourEnum.SCREAMS)
        {
            SpawnBookClue(bookHolders[index]);
        }
        else
        {
            SpawnFakeBookClue(bookHolders[index]);
        }
        
        EasyBooks.ForEach(book =>
        {
            book.Hide();
        });
        HiddenBooks.ForEach(book =>
        {
            book.Hide();
        });
    }
    
    private void SpawnBookClue(HideableItem book)
    {
        BookClue thisBookClue = new BookClue();

        // Only the front pages are assigned here; the rear entries are sent as whatever BookClue
        // holds by default.
        thisBookClue.Page0Front = "maze_journal_1";
        thisBookClue.Page1Front = "maze_journal_screams_1";
        thisBookClue.Page2Front = "maze_journal_screams_2";
        thisBookClue.Page3Front = "maze_journal_screams_3";
        thisBookClue.Page4Front = "maze_journal_screams_4";

        PhotonNetwork.InstantiateRoomObject(BookPrefab, book.transform.position,
            book.transform.rotation, 0,
            GetBookDataFromBookClue(thisBookClue));
    }

    private void SpawnFakeBookClue(HideableItem book)
    {
        BookClue thisBookClue = new BookClue();

        thisBookClue.Page0Front = "maze_journal_1";
        thisBookClue.Page1Front = "maze_journal_fake_1";
        thisBookClue.Page2Front = "maze_journal_fake_2";
        thisBookClue.Page3Front = "maze_journal_fake_3";
        thisBookClue.Page4Front = "maze_journal_fake_4";

        PhotonNetwork.InstantiateRoomObject(BookPrefab, book.transform.position,
            book.transform.rotation, 0,
            GetBookDataFromBookClue(thisBookClue));
    }
    
    /// <summary>
    /// Builds ten entries in a fixed order, front then rear for pages 0 to 4; whatever reads the
    /// instantiation data must use the same order.
    /// </summary>
    private object[] GetBookDataFromBookClue(BookClue thisBookClue)
    {
        return new object[]
        {
            thisBookClue.Page0Front,
            thisBookClue.Page0Rear,
            thisBookClue.Page1Front,
            thisBookClue.Page1Rear,
            thisBookClue.Page2Front,
            thisBookClue.Page2Rear,
            thisBookClue.Page3Front,
            thisBookClue.Page3Rear,
            thisBookClue.Page4Front,
            thisBookClue.Page4Rear,
        };
    }
}
