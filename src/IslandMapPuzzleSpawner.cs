/*
 * Spawns the island map's monster and its puzzles once per room, from the client that owns this
 * object's PhotonView. Start collects the sibling spawner components, then stops if the room
 * already has a "monster" custom property. Otherwise the owner runs CreatePuzzle, which calls each
 * spawner in a fixed order starting with the monster.
 */
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

public class IslandMapPuzzleSpawner : MonoBehaviourPunCallbacks
{
    private MonsterSpawner MonsterSpawner;
    private HiddenKeyPuzzleSpawner HiddenKeySpawner;
    private TowerAnimalSpawner TowerAnimalSpawner;
    private MimicPuzzleSpawner MimicPuzzleSpawner;
    private MonsterDropChestPuzzleSpawner MonsterDropPuzzleSpawner;
    private BehaviourPuzzle BehaviourPuzzleSpawner;

    private void Start()
    {
        MonsterSpawner = GetComponent<MonsterSpawner>();
        HiddenKeySpawner = GetComponent<HiddenKeyPuzzleSpawner>();
        TowerAnimalSpawner = GetComponent<TowerAnimalSpawner>();
        MimicPuzzleSpawner = GetComponent<MimicPuzzleSpawner>();
        MonsterDropPuzzleSpawner = GetComponent<MonsterDropChestPuzzleSpawner>();
        BehaviourPuzzleSpawner = GetComponent<BehaviourPuzzle>();

        // The check comes after the GetComponent calls, so the fields are filled even when setup
        // is skipped.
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
        HiddenKeySpawner.SpawnKeyPuzzle();
        TowerAnimalSpawner.SpawnAnimalPuzzle();
        MimicPuzzleSpawner.SpawnMimicPuzzle();
        MonsterDropPuzzleSpawner.SpawnPuzzle();
        BehaviourPuzzleSpawner.GenerateAppropriateClue();
    }
}
