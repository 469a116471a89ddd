/*
 * Sets up the hidden-key puzzle: it spawns a networked book at a placeholder and leaves one key
 * visible, drawn from the list for the current difficulty. SpawnKeyPuzzle removes the chosen key
 * from its list before hiding every key left in all three lists, and that removal is what keeps
 * the chosen key shown.
 */
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;

public class HiddenKeyPuzzleSpawner : MonoBehaviourPun
{

    public List<HideableItem> EasyKeys, NormalKeys, HardKeys;
    public HideableItem BookClue;

    private string bookPath = "prefabs/items/books/Book";

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SpawnKeyPuzzle()
    {
        SpawnBookClue();

        int difficulty = GameController.Difficulty;

        if (difficulty == Difficulty.EASY)
        {
            EasyKeys.RemoveAt(RandomNumberGenerator.randomInt(0, EasyKeys.Count));
        }
        else if (difficulty == Difficulty.MEDIUM)
        {
            NormalKeys.RemoveAt(RandomNumberGenerator.randomInt(0, NormalKeys.Count));
        }
        else
        {
            HardKeys.RemoveAt(RandomNumberGenerator.randomInt(0, HardKeys.Count));
        }

        EasyKeys.ForEach(key =>
        {
            key.Hide();
        });

        NormalKeys.ForEach(key =>
        {
            key.Hide();
        });

        HardKeys.ForEach(key =>
        {
            key.Hide();
        });
    }

    private void SpawnBookClue()
    {
        // Only front pages are filled here; the rear pages go out with whatever BookClue holds by
        // default.
        BookClue hiddenKeyClue = new BookClue();
        hiddenKeyClue.Page0Front = "tower_book_0";
        hiddenKeyClue.Page1Front = "tower_book_1";
        hiddenKeyClue.Page2Front = "tower_book_2";
        hiddenKeyClue.Page3Front = "tower_book_3";
        hiddenKeyClue.Page4Front = "tower_book_4";
        // The book is spawned as a room object at the placeholder's position and rotation, and
        // then the placeholder is hidden.
        PhotonNetwork.InstantiateRoomObject(bookPath, BookClue.transform.position, BookClue.transform.rotation, 0, GetBookDataFromBookClue(hiddenKeyClue));
        BookClue.Hide();
    }

    private object[] GetBookDataFromBookClue(BookClue thisBookClue)
    {
        // Ten entries, front then rear for pages 0 to 4; each entry's position in the array is its
        // place in the instantiation data.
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
