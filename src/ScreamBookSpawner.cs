/*
 * Places one scream diary book at a randomly chosen ScreamDiary spot and hides every ScreamDiary.
 * Setup picks the spot and calls the real or fake builder, which fills the page keys and spawns a
 * networked Book carrying ten page strings as instantiation data. The Done flag makes every later
 * Setup call do nothing.
 */
using Photon.Pun;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns a real or fake screaming clue
/// </summary>
public class ScreamBookSpawner : MonoBehaviourPun
{
    public List<ScreamDiary> Diaries;
    public string BookPrefab = "prefabs/items/books/Book";
    /// <summary>
    /// Set after the first Setup, so each spawner spawns its book only once.
    /// </summary>
    private bool Done;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Sets up the spawner
    /// </summary>
    /// <param name="real">Whether to spawn the real book</param>
    public void Setup(bool real)
    {
        if (!Done)
        {
            var items = new List<ScreamDiary>(FindObjectsOfType<ScreamDiary>());
            // The chosen diary only supplies a position and rotation for the new book.
            var rand = RandomNumberGenerator.randomInt(0, items.Count);
            if (real)
            {
                SpawnBookClue(items[rand].GetComponent<HideableItem>());
            }
            else
            {
                SpawnFakeBookClue(items[rand].GetComponent<HideableItem>());
            }
            // Every diary is hidden, the chosen one included, so only the spawned Book shows at
            // that spot.
            items.ForEach(book => { book.GetComponent<HideableItem>().Hide(); });
            Done = true;
        }
        
    }

    private void SpawnBookClue(HideableItem book)
    {

        var ScreamClue = new BookClue();
        ScreamClue.Page0Front = "screams_diary_title";
        ScreamClue.Page1Front = "screams_diary_page_1";
        ScreamClue.Page2Front = "screams_diary_page_2";
        ScreamClue.Page3Front = "screams_diary_page_3";
        ScreamClue.Page4Front = "screams_diary_page_4";
        ScreamClue.Page4Rear = "screams_diary_page_5";
        // Spawned as a room object, so the book belongs to the room rather than to the calling
        // player.
        PhotonNetwork.InstantiateRoomObject(BookPrefab, book.transform.position, book.transform.rotation, 0, GetBookDataFromBookClue(ScreamClue));
    }

    private void SpawnFakeBookClue(HideableItem book)
    {
        var ScreamClue = new BookClue();
        ScreamClue.Page0Front = "screams_diary_title";
        ScreamClue.Page1Front = "screams_diary_page_1";
        ScreamClue.Page2Front = "screams_diary_page_2";
        // The fake matches the real book up to page 2; page 3 uses the fake key and both sides of
        // page 4 repeat page 2's key.
        ScreamClue.Page3Front = "screams_diary_page_3_fake";
        ScreamClue.Page4Front = "screams_diary_page_2";
        ScreamClue.Page4Rear = "screams_diary_page_2";
    PhotonNetwork.InstantiateRoomObject(BookPrefab, book.transform.position, book.transform.rotation, 0, GetBookDataFromBookClue(ScreamClue));
    }

    /// <summary>
    /// Each position in the array stands for one page side, front then rear for pages 0 to 4, so
    /// this order must match how the Book reads its instantiation data.
    /// </summary>
    private object[] GetBookDataFromBookClue(BookClue thisBookClue)
    {
        return new object[] { thisBookClue.Page0Front, thisBookClue.Page0Rear,
                            thisBookClue.Page1Front, thisBookClue.Page1Rear,
                            thisBookClue.Page2Front, thisBookClue.Page2Rear,
                            thisBookClue.Page3Front, thisBookClue.Page3Rear,
                            thisBookClue.Page4Front, thisBookClue.Page4Rear };
    }
}
