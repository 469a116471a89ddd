/*
 * Sets up the second map on the PhotonView owner's client, after the same "monster" room-property
 * check the other map spawners use. It spawns the monster and hides the animal that monster eats,
 * then sets up the DyingClothes, CountItemsLock and PushingBooks puzzle spawners.
 */
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

public class Map2PuzzleSpawner : MonoBehaviourPun
{
    private MonsterSpawner MonsterSpawner;
    private DyingClothesPuzzleSpawner DyingClothesPuzzleSpawner;
    private CountItemsLockPuzzleSpawner CountItemsLockPuzzleSpawner;
    private PushingBooksPuzzleSpawner PushingBooksPuzzleSpawner;

    private void Start()
    {
        MonsterSpawner = GetComponent<MonsterSpawner>();
        DyingClothesPuzzleSpawner = GetComponent<DyingClothesPuzzleSpawner>();
        CountItemsLockPuzzleSpawner = GetComponent<CountItemsLockPuzzleSpawner>();
        PushingBooksPuzzleSpawner = GetComponent<PushingBooksPuzzleSpawner>();

        if (PhotonNetwork.CurrentRoom.CustomProperties.ContainsKey("monster"))
        {
            return;
        }

        if (photonView.IsMine)
        {
            Debug.Log("Creating puzzles");
            CreatePuzzle();
        }
    }

    private void CreatePuzzle()
    {
        MonsterSpawner.SpawnMonster();

        // Reads the static MonsterSpawner.currentMonster, so it must follow SpawnMonster;
        // PushingBooksPuzzleSpawner.SetupNote reads it as well.
        GetComponent<AnimalSpawnerV2>().HideAnimal(global::MonsterSpawner.currentMonster.GetEats());

        DyingClothesPuzzleSpawner.SetupPuzzle();
        CountItemsLockPuzzleSpawner.SetupPuzzle();
        PushingBooksPuzzleSpawner.SetupPuzzle();
    }
}
