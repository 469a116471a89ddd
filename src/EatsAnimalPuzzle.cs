/*
 * Creates the eats-animal clue and, when that clue is a book, a decoy food object.
 * GenerateRandomClue builds the clue from the spawned animals and lets the chest puzzle take it if
 * it fits and no chest exists yet. For a book clue it spawns the food prefab for the book's fake
 * animal and queues a fake clue naming that animal.
 */
using Photon.Pun;
using System.Collections.Generic;
using UnityEngine;

public class EatsAnimalPuzzle : MonoBehaviourPunCallbacks
{

    public string FakeClueString;
    public GameObject FoodClueSpawnLocation;
    private FoodClue FakeFoodClue;

    private string FoodPrefabLocation = "prefabs/puzzles/BoilerA";


    public void GenerateRandomClue(ChestPuzzleSpawner chestPuzzleSpawner, AnimalSpawner animalSpawner)
    {

        EatsBookClue eatsBookClue = new EatsBookClue();
        TutorialController tutorialController = FindObjectOfType<TutorialController>();

        // True only when a TutorialController exists and has its tutorial enabled.
        bool isTutorial = (tutorialController != null && tutorialController.TutorialEnabled);

        ClueType possibleChestClue = eatsBookClue.Generate(animalSpawner, isTutorial);

        if (possibleChestClue.CanBeInChest() && !chestPuzzleSpawner.ChestPuzzleSpawned)
        {
            chestPuzzleSpawner.InstantiateChestPuzzle(possibleChestClue);
        }

        if (possibleChestClue is BookClue)
        {
            BookClue fakeBook = (BookClue)possibleChestClue;

            // The fake animal travels as a byte in the instantiation data, and the food is a room
            // object rather than one owned by a player.
            FakeFoodClue = PhotonNetwork.InstantiateRoomObject(FoodPrefabLocation, FoodClueSpawnLocation.transform.position, Quaternion.identity, 0, new object[] { (byte)fakeBook.FakeAnimal }).GetComponent<FoodClue>();
            Dictionary<string, string> parameterValues = new Dictionary<string, string>();
            parameterValues.Add("animal", AnimalEnumToStringMapper.GetAnimalNameKey(fakeBook.FakeAnimal));

            FindObjectOfType<FakeClueAppender>().AppendFakeClue(FakeClueString, parameterValues);
        }
    }
}
