/*
 * Spawns the first map's monster, animals and clue puzzles on the client owning this PhotonView,
 * unless the room's custom properties already hold a "monster" key. Start gathers sibling
 * components. CreatePuzzle then runs spawning and clue generation in sequence, creating the
 * monster and animals before any clue is generated.
 */
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

public class Map1PuzzleSpawner : MonoBehaviourPunCallbacks
{
    private AnimalSpawner AnimalSpawner;
    private MonsterSpawner MonsterSpawner;
    private ChestPuzzleSpawner ChestPuzzleSpawner;
    private EatsAnimalPuzzle EatsAnimalPuzzle;
    private BehaviourPuzzle BehaviourPuzzle;
    private LeavesBehindPuzzle LeavesBehindPuzzle;
    private LockDoorPuzzleSpawner LockDoorPuzzleSpawner;

    public void Awake()
    {
        
    }

    private void Start()
    {
        AnimalSpawner = GetComponent<AnimalSpawner>();
        MonsterSpawner = GetComponent<MonsterSpawner>();
        ChestPuzzleSpawner = GetComponent<ChestPuzzleSpawner>();
        EatsAnimalPuzzle = GetComponent<EatsAnimalPuzzle>();
        BehaviourPuzzle = GetComponent<BehaviourPuzzle>();
        LeavesBehindPuzzle = GetComponent<LeavesBehindPuzzle>();
        LockDoorPuzzleSpawner = GetComponent<LockDoorPuzzleSpawner>();

        // Only when this key is absent can the owner create puzzles.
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
        AnimalSpawner.SpawnAnimals();        
        // Comes after SpawnAnimals and is given both the chest and animal spawners as arguments.
        EatsAnimalPuzzle.GenerateRandomClue(ChestPuzzleSpawner, AnimalSpawner);
        BehaviourPuzzle.GenerateAppropriateClue();
        LeavesBehindPuzzle.GenerateAppropriateClue();
    }

    private void Update()
    {
        
    }
}
