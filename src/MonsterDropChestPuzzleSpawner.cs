/*
 * Builds the tower chest clue from what the current monster leaves behind. It hides the evidence
 * items that don't match and gives the chest the matching description key. It then spawns a
 * four-page journal whose last page depends on whether any evidence exists. The journal is a
 * networked room object built from the page keys, and the placeholder book is hidden afterwards.
 */
using Photon.Pun;
using UnityEngine;


public class MonsterDropChestPuzzleSpawner : MonoBehaviourPun
{
    public DescriptionOnlyChest Chest;
    public HideableItem Book;
    public HideableItem Bone;
    public HideableItem Dirt;
    public HideableItem Horn;

    private string bookPath = "prefabs/items/books/Book";

    private void Start()
    {
    }

    private void Update()
    {

    }

    public void SpawnPuzzle()
    {
        string locString = "";
        var leavesBehindEnum = MonsterSpawner.currentMonster.GetLeavesBehind();
        // Each case keeps one evidence item and hides the other two; NONE hides all three. A value
        // outside these cases hides nothing and leaves the description key empty.
        switch (leavesBehindEnum)
        {
            case LeaveBehindEnum.BONE:
                locString = "chest_bones";
                Dirt.Hide();
                Horn.Hide();
                break;
            case LeaveBehindEnum.DIRT:
                locString = "chest_dirt";
                Bone.Hide();
                Horn.Hide();
                break;
            case LeaveBehindEnum.HORN:
                locString = "chest_horn";
                Bone.Hide();
                Dirt.Hide();
                break;
            case LeaveBehindEnum.NONE:
                locString = "chest_empty";
                Bone.Hide();
                Dirt.Hide();
                Horn.Hide();
                break;
        }
        Chest.SetDescription(locString);
        var bookClue = new BookClue();
        bookClue.Page0Front = "tower_journal_1";
        bookClue.Page1Front = "tower_journal_2";
        bookClue.Page2Front = "tower_journal_3";
        if (leavesBehindEnum == LeaveBehindEnum.NONE)
        {
            bookClue.Page3Front = "tower_journal_no_evidence";
        }
        else
        {
            bookClue.Page3Front = "tower_journal_evidence";
        }
        PhotonNetwork.InstantiateRoomObject(bookPath, Book.transform.position,
    Book.transform.rotation, 0, GetBookDataFromBookClue(bookClue));
        Book.Hide();
    }

    private object[] GetBookDataFromBookClue(BookClue thisBookClue)
    {
        // Ten page keys in page order, without the localization entry; pages left unset go as
        // whatever BookClue holds for them.
        return new object[] { thisBookClue.Page0Front, thisBookClue.Page0Rear, thisBookClue.Page1Front, thisBookClue.Page1Rear,
        thisBookClue.Page2Front, thisBookClue.Page2Rear, thisBookClue.Page3Front, thisBookClue.Page3Rear,
        thisBookClue.Page4Front, thisBookClue.Page4Rear};
    }
}
