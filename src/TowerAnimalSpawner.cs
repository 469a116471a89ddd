/*
 * Arranges the tower's animal puzzle from the monster's eaten animal and the difficulty. The eaten
 * animal's figure is always hidden, and a book clue replaces its placeholder. Medium and hard add
 * a hanging food clue for a second random animal. Hard also shows one escaped animal for a third,
 * and each of these choices is registered as a fake clue with FakeClueAppender. Finally one random
 * key is kept and the others are hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;

public class TowerAnimalSpawner : MonoBehaviourPun
{
    public HideableItem Pig;
    public HideableItem Sheep;
    public HideableItem Cow;
    public HideableItem Chicken;
    public HideableItem EscapedPig;
    public HideableItem EscapedSheep;
    public HideableItem EscapedCow;
    public HideableItem EscapedChicken;
    public HideableItem Meat;
    public HideableItem BookClue;
    public List<HideableItem> Keys;

    private string bookPath = "prefabs/items/books/Book";

    private string FoodClue = "prefabs/puzzles/HangingFoodClue";

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SpawnAnimalPuzzle()
    {
        AnimalEnum eats = MonsterSpawner.currentMonster.GetEats();
        Debug.Log("Eaten animal is: " + eats);
        HideAnimal(eats);

        SpawnBookClue();

        if (GameController.Difficulty == Difficulty.EASY)
        {
            SetupEasyMode(eats);
        }
        else if (GameController.Difficulty == Difficulty.MEDIUM)
        {
            SetupNormalMode(eats);
        }
        else
        {
            SetupHardMode(eats);
        }
        // Needs at least one key. Removing a random key spares it from the hide pass, so exactly
        // one key from this list stays visible.
        Keys.RemoveAt(RandomNumberGenerator.randomInt(0, Keys.Count));
        Keys.ForEach(key => { key.Hide(); });
    }

    private void SetupEasyMode(AnimalEnum eats)
    {
        Meat.Hide();
        // NONE falls to the default case, which hides every escaped animal.
        HideEscapedAnimals(AnimalEnum.NONE);
    }

    private void SetupNormalMode(AnimalEnum eats)
    {
        SetupMeatClue(eats);
        HideEscapedAnimals(AnimalEnum.NONE);
    }

    private void SetupHardMode(AnimalEnum eats)
    {
        var meat = SetupMeatClue(eats);
        // Excluding the eaten and meat animals makes the escaped animal a third, distinct one.
        // Example: eats PIG, meat COW, escaped SHEEP hides the Pig, Cow and Sheep figures and
        // leaves only EscapedSheep among the escaped ones.
        var missingAnimal = PuzzleUtils.GetMissingAnimal(new List<AnimalEnum>{ eats, meat, AnimalEnum.NONE});
        Debug.Log("Escaped animal is: " + missingAnimal);
        var fakeClue = new Dictionary<string, string> { { "animal", AnimalEnumToStringMapper.GetAnimalNameKey(missingAnimal) } };
        FindObjectOfType<FakeClueAppender>().AppendFakeClue("escaped_animal", fakeClue);
        HideEscapedAnimals(missingAnimal);
        HideAnimal(missingAnimal);
    }

    private AnimalEnum SetupMeatClue(AnimalEnum eats)
    {
        var meat = PuzzleUtils.GetMissingAnimal(new List<AnimalEnum> { eats, AnimalEnum.NONE});
        // The chosen animal travels as a byte in the instantiation data. InstantiateRoomObject
        // takes no scale, so the placeholder Meat's scale is copied onto the new object.
        PhotonNetwork.InstantiateRoomObject(FoodClue, Meat.transform.position, Meat.transform.rotation, data: new object[] { (byte)meat }).transform.localScale = Meat.transform.localScale;
        Meat.Hide();
        // The animal shown as meat no longer appears as a live figure.
        HideAnimal(meat);
        Debug.Log("Meat is: " + meat);
        var fakeClue = new Dictionary<string, string> { { "animal", AnimalEnumToStringMapper.GetAnimalNameKey(meat) } };
        FindObjectOfType<FakeClueAppender>().AppendFakeClue("table_meat", fakeClue);
        return meat;
    }

    private void HideAnimal(AnimalEnum animal)
    {
        // Values other than these four, such as NONE, hide nothing.
        switch (animal)
        {
            case AnimalEnum.CHICKEN:
                Chicken.Hide();
                break;
            case AnimalEnum.COW:
                Cow.Hide();
                break;
            case AnimalEnum.PIG:
                Pig.Hide();
                break;
            case AnimalEnum.SHEEP:
                Sheep.Hide();
                break;
        }
    }

    private void HideEscapedAnimals(AnimalEnum escapedAnimal)
    {
        // Keeps only the named escaped animal visible. NONE or any other value hits the default
        // case and hides all four.
        switch (escapedAnimal)
        {
            case AnimalEnum.CHICKEN:
                EscapedCow.Hide();
                EscapedPig.Hide();
                EscapedSheep.Hide();
                break;

            case AnimalEnum.COW:
                EscapedPig.Hide();
                EscapedSheep.Hide();
                EscapedChicken.Hide();
                break;

            case AnimalEnum.PIG:
                EscapedCow.Hide();
                EscapedSheep.Hide();
                EscapedChicken.Hide();
                break;

            case AnimalEnum.SHEEP:
                EscapedPig.Hide();
                EscapedCow.Hide();
                EscapedChicken.Hide();
                break;
            default:
                EscapedCow.Hide();
                EscapedPig.Hide();
                EscapedSheep.Hide();
                EscapedChicken.Hide();
                break;
        }
    }

    private void SpawnBookClue()
    {
        BookClue thisBookClue = new BookClue();
        thisBookClue.Page0Front = "tower_animal_book_0";
        thisBookClue.Page1Front = "tower_animal_book_1";
        thisBookClue.Page2Front = "tower_animal_book_2";
        thisBookClue.Page3Front = "tower_animal_book_3";

        // The book gets a fifth front page only when Difficulty equals 2.
        if (GameController.Difficulty == 2)
        {
            thisBookClue.Page4Front = "tower_animal_book_4";
        }

        // The new book takes the placeholder's position and rotation, and the placeholder is then
        // hidden.
        PhotonNetwork.InstantiateRoomObject(bookPath, BookClue.transform.position, BookClue.transform.rotation, data: GetBookDataFromBookClue(thisBookClue));
        BookClue.Hide();
    }

    private object[] GetBookDataFromBookClue(BookClue thisBookClue)
    {
        // Pages go in as front then rear for pages 0 to 4, making ten positional entries. Rear
        // pages, and Page4Front when it was not set, go in as whatever BookClue holds by default.
        return new object[] { thisBookClue.Page0Front, thisBookClue.Page0Rear,
                                    thisBookClue.Page1Front, thisBookClue.Page1Rear,
                                    thisBookClue.Page2Front, thisBookClue.Page2Rear,
                                    thisBookClue.Page3Front, thisBookClue.Page3Rear,
                                    thisBookClue.Page4Front, thisBookClue.Page4Rear};
    }
}
