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

        // Unlike the other maps, there is no room-property check here, so a new owner running
        // Start would create the puzzles again.
        if (photonView.IsMine)
        {
            Debug.Log("Creating puzzles");
            CreatePuzzle();
        }
    }

    private void CreatePuzzle()
    {
        MonsterSpawner.SpawnMonster();

        // Hides the animal the monster eats; this relies on the monster spawned on the line above.
        GetComponent<AnimalSpawnerV2>().HideAnimal(global::MonsterSpawner.currentMonster.GetEats());

        DyingClothesPuzzleSpawner.SetupPuzzle();
        CountItemsLockPuzzleSpawner.SetupPuzzle();
        PushingBooksPuzzleSpawner.SetupPuzzle();
    }
}
