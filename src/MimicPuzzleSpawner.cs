/*
 * Sets up the mimic puzzle and spawns a networked journal for all players. One entry is picked to
 * stay a real chest, and every other entry becomes a mimic. On easy, only plain mimics are used
 * and ornate ones are hidden; otherwise plain and ornate entries are shuffled together. The
 * journal describes the mimics that remain, with page keys chosen by difficulty. On medium it also
 * carries placeholder data with each mimic's number, size and style. For one difficulty value,
 * five notes with the same descriptions are spawned at random note spots.
 */
using Photon.Pun;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class MimicPuzzleSpawner : MonoBehaviourPun
{
    /// <summary>
    /// The easy path passes this list itself, so the chosen entry is removed from it.
    /// </summary>
    public List<MimicAndChest> PlainMimics;
    public List<MimicAndChest> OrnateMimics;
    public HideableItem BookClue;

    public GameObject NotesContainer;

    /// <summary>
    /// Note spots collected in Awake from NotesContainer's children; SpawnNotes uses them up.
    /// </summary>
    private List<HideableItem> Notes;

    private string bookPath = "prefabs/items/books/Book";

    private void Awake()
    {
        Notes = new List<HideableItem>(NotesContainer.GetComponentsInChildren<HideableItem>());
    }

    void Update()
    {

    }

    public void SpawnMimicPuzzle()
    {
        if (GameController.Difficulty == Difficulty.EASY)
        {
            SpawnMimicPuzzle(PlainMimics);
            // By this point the call above has removed the chosen entry from PlainMimics, so only
            // the other plain entries are hidden here.
            PlainMimics.ForEach(mimic => mimic.GetComponent<HideableItem>().Hide());
            OrnateMimics.ForEach(mimic => mimic.Chest.Hide());
        }
        else
        {
            // add all mimics together, then shuffle the set
            var allMimics = new List<MimicAndChest>();
            allMimics.AddRange(PlainMimics);
            allMimics.AddRange(OrnateMimics);
            // Sorting by a fresh random number per entry gives a shuffled sequence. ToList turns
            // it into the new list that the private overload then shrinks.
            var mimics = from mimic in allMimics orderby RandomNumberGenerator.RandomGenerator.Next() select mimic;
            SpawnMimicPuzzle(mimics.ToList());
        }
    }

    private void SpawnMimicPuzzle(List<MimicAndChest> possibleMimics)
    {
        // The picked entry loses its mimic and stays a real chest, while every other entry loses
        // its chest and shows its mimic.
        int spawnIndex = RandomNumberGenerator.randomInt(0, possibleMimics.Count);
        MimicAndChest currentMimic = possibleMimics[spawnIndex];
        currentMimic.Mimic.Hide();
        // Removing the pick leaves only mimics in the list, and the journal describes them in list
        // order.
        possibleMimics.RemoveAt(spawnIndex);
        possibleMimics.ForEach(mimic => mimic.Chest.Hide());

        SpawnBookClue(possibleMimics);
    }

    private void SpawnBookClue(List<MimicAndChest> mimics)
    {
        var bookClue = new BookClue();
        bookClue.Page0Front = "mimic_journal_0";
        AddPage0Rear(bookClue);
        AddPage1(bookClue);
        AddMimicDescriptions(bookClue, mimics);
        AddBackPage(bookClue);

        // Notes are spawned only at this difficulty value; at any other, every note spot is
        // hidden.
        if (GameController.Difficulty == 2)
            SpawnNotes(mimics);
        else
            Notes.ForEach(note => note.Hide());

        // The page keys go as instantiation data so every client builds the same journal; the
        // placeholder BookClue is hidden afterwards.
        PhotonNetwork.InstantiateRoomObject(bookPath, BookClue.transform.position,
    BookClue.transform.rotation, 0, GetBookDataFromBookClue(bookClue));
        BookClue.Hide();
    }

    private void AddPage0Rear(BookClue bookClue)
    {
        if (GameController.Difficulty == Difficulty.EASY)
            bookClue.Page0Rear = "mimic_journal_0_rear_1";
        else
            bookClue.Page0Rear = "mimic_journal_0_rear_2";
    }

    private void AddPage1(BookClue bookClue)
    {
        if (GameController.Difficulty == Difficulty.EASY)
            bookClue.Page1Front = "mimic_journal_1_front_1";
        else if (GameController.Difficulty == Difficulty.MEDIUM)
            bookClue.Page1Front = "mimic_journal_1_front_2";
        else
            bookClue.Page1Front = "mimic_journal_1_front_3";
    }

    private void AddMimicDescriptions(BookClue bookClue, List<MimicAndChest> mimics)
    {
        string mimic1Front = "";
        string mimic2Front = "";
        string mimic2Rear = "";
        string mimic3Front = "";
        string mimic3Rear = "";

        if (GameController.Difficulty == Difficulty.EASY)
        {
            mimic2Front = "mimic_a";
            mimic2Rear = "mimic_b";
            mimic3Front = "mimic_c";
        }
        else if (GameController.Difficulty == Difficulty.MEDIUM)
        {
            // There is one dictionary per page slot, in the order GetBookDataFromBookClue sends
            // them, from Page0Front at 0 to Page4Rear at 9. Slots 3 to 7 are Page1Rear through
            // Page3Rear, the five pages given the description key. So mimic 1 fills Page1Rear and
            // mimic 5 fills Page3Rear. This needs at least five mimics in the list.
            bookClue.localizationData = new Dictionary<string, string>[10];
            bookClue.localizationData[0] = new Dictionary<string, string>();
            bookClue.localizationData[1] = new Dictionary<string, string>();
            bookClue.localizationData[2] = new Dictionary<string, string>();
            bookClue.localizationData[3] = GetMimicDescriptionPage(0, mimics);
            mimic1Front = "mimic_entry_description";
            bookClue.localizationData[4] = GetMimicDescriptionPage(1, mimics);
            mimic2Front = "mimic_entry_description";
            bookClue.localizationData[5] = GetMimicDescriptionPage(2, mimics);
            mimic2Rear = "mimic_entry_description";
            bookClue.localizationData[6] = GetMimicDescriptionPage(3, mimics);
            mimic3Front = "mimic_entry_description";
            bookClue.localizationData[7] = GetMimicDescriptionPage(4, mimics);
            mimic3Rear = "mimic_entry_description";
            bookClue.localizationData[8] = new Dictionary<string, string>();
            bookClue.localizationData[9] = new Dictionary<string, string>();
        }
        else
        {
            mimic2Front = "mimic_missing";
            mimic3Front = "mimic_missing";
        }

        // Page1Rear is filled only on medium; on the other paths it stays an empty key.
        bookClue.Page1Rear = mimic1Front;
        bookClue.Page2Front = mimic2Front;
        bookClue.Page2Rear = mimic2Rear;
        bookClue.Page3Front = mimic3Front;
        bookClue.Page3Rear = mimic3Rear;
    }

    private void AddBackPage(BookClue bookClue)
    {
        if (GameController.Difficulty == 2)
            bookClue.Page4Front = "mimic_journal_4_1";
        else
            bookClue.Page4Front = "mimic_journal_4_2";
    }

    /// <summary>
    /// Builds the placeholder values for one mimic: its number, a size key and a style key. A small
    /// ornate mimic numbered 2, for example, gives number "2", size "mimic_journal_small" and style
    /// "mimic_journal_ornate".
    /// </summary>
    private Dictionary<string, string> GetMimicDescription(MimicAndChest mimic, int number)
    {
        var locPieces = new Dictionary<string, string>();
        locPieces.Add("number", number + "");

        string mimicSize = "";
        switch (mimic.MimicSize)
        {

            case MimicSize.SMALL:
                mimicSize = "mimic_journal_small";
                break;
            case MimicSize.MEDIUM:
                mimicSize = "mimic_journal_average";
                break;
            // Any size other than small or medium reads as large.
            default:
                mimicSize = "mimic_journal_large";
                break;
        }
        locPieces.Add("size", mimicSize);

        locPieces.Add("style", mimic.MimicStyle == MimicStyle.ORNATE ?
                                "mimic_journal_ornate" : "mimic_journal_plain");

        return locPieces;
    }

    private Dictionary<string, string> GetMimicDescriptionPage(
                                            int mimicNumber, List<MimicAndChest> mimics)
    {
        var mimic = mimics[mimicNumber];
        // Numbers are one-based, so list index 0 becomes "1".
        return GetMimicDescription(mimic, mimicNumber + 1);
    }

    private void SpawnNotes(List<MimicAndChest> mimics)
    {
        Dictionary<string, string> note1 = new Dictionary<string, string>();
        Dictionary<string, string> note2 = new Dictionary<string, string>();
        Dictionary<string, string> note3 = new Dictionary<string, string>();
        Dictionary<string, string> note4 = new Dictionary<string, string>();
        Dictionary<string, string> note5 = new Dictionary<string, string>();

        var noteTextKey = "mimic_entry_description";
        note1 = GetMimicDescriptionPage(0, mimics);
        note2 = GetMimicDescriptionPage(1, mimics);
        note3 = GetMimicDescriptionPage(2, mimics);
        note4 = GetMimicDescriptionPage(3, mimics);
        note5 = GetMimicDescriptionPage(4, mimics);
        // Each pick removes its spot, so the five notes land on five different spots. Each chosen
        // spot's own item is hidden and a networked note spawns at its transform. This needs at
        // least five spots and five mimics.
        int randomIndex = RandomNumberGenerator.randomInt(0, Notes.Count);
        var spawn = Notes[randomIndex];
        Notes.RemoveAt(randomIndex);
        spawn.Hide();
        randomIndex = RandomNumberGenerator.randomInt(0, Notes.Count);
        var spawn2 = Notes[randomIndex];
        Notes.RemoveAt(randomIndex);
        spawn2.Hide();
        randomIndex = RandomNumberGenerator.randomInt(0, Notes.Count);
        var spawn3 = Notes[randomIndex];
        Notes.RemoveAt(randomIndex);
        spawn3.Hide();
        randomIndex = RandomNumberGenerator.randomInt(0, Notes.Count);
        var spawn4 = Notes[randomIndex];
        Notes.RemoveAt(randomIndex);
        spawn4.Hide();
        randomIndex = RandomNumberGenerator.randomInt(0, Notes.Count);
        var spawn5 = Notes[randomIndex];
        Notes.RemoveAt(randomIndex);
        spawn5.Hide();
        // Every note gets the same text key, each with its own placeholder dictionary, matching
        // the journal's description pages.
        PhotonNetwork.InstantiateRoomObject("prefabs/puzzles/Note", spawn.transform.position, spawn.transform.rotation, 0, new object[] { noteTextKey, note1 });
        PhotonNetwork.InstantiateRoomObject("prefabs/puzzles/Note", spawn2.transform.position, spawn2.transform.rotation, 0, new object[] { noteTextKey, note2 });
        PhotonNetwork.InstantiateRoomObject("prefabs/puzzles/Note", spawn3.transform.position, spawn3.transform.rotation, 0, new object[] { noteTextKey, note3 });
        PhotonNetwork.InstantiateRoomObject("prefabs/puzzles/Note", spawn4.transform.position, spawn4.transform.rotation, 0, new object[] { noteTextKey, note4 });
        PhotonNetwork.InstantiateRoomObject("prefabs/puzzles/Note", spawn5.transform.position, spawn5.transform.rotation, 0, new object[] { noteTextKey, note5 });

        //And hide the remaining
        Notes.ForEach(note => note.Hide());
    }

    private object[] GetBookDataFromBookClue(BookClue thisBookClue)
    {
        // Eleven entries: the ten page keys in page order, then localizationData as
        // AddMimicDescriptions left it.
        return new object[] { thisBookClue.Page0Front, thisBookClue.Page0Rear, thisBookClue.Page1Front, thisBookClue.Page1Rear, thisBookClue.Page2Front, thisBookClue.Page2Rear, thisBookClue.Page3Front, thisBookClue.Page3Rear,
        thisBookClue.Page4Front, thisBookClue.Page4Rear, thisBookClue.localizationData};
    }
}
