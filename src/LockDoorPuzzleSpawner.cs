/*
 * Locks one house on medium and harder difficulties and hides its key in a different house. The
 * owner picks a random house to lock and a different open house to hold the clue. It locks every
 * door in the locked house with one shared id. It then spawns a map and a key carrying that id at
 * a MapAndKey spot in the clue house, plus a note by the locked house when it has a note location.
 */
using ExitGames.Client.Photon;
using Photon.Pun;
using System.Collections.Generic;
using UnityEngine;


public class LockDoorPuzzleSpawner : MonoBehaviourPun
{
    /// <summary>
    /// Houses still free to be locked or to hold clues; Start fills this with every House in the
    /// scene.
    /// </summary>
    private List<House> OpenHouses;
    private List<House> LockedHouses = new List<House>();

    /// <summary>
    /// Key prefab names; each used name is removed, so no two locks share a key prefab.
    /// </summary>
    public List<string> AvailableKeyPrefabs;

    private string NoteText;

    private void Start()
    {
        OpenHouses = new List<House>(FindObjectsOfType<House>());
        NoteText = "locked_door_note";
        if(photonView.IsMine)
            SpawnLockPuzzles();
    }

    private void Update()
    {

    }

    public void SpawnLockPuzzles()
    {
        if (GameController.Difficulty == Difficulty.EASY) return;
        //Currently the number to lock is not dependent on difficulty
        LockHouses(1);
    }

    private void LockHouses(int housesToLock)
    {
        for(int i = 0; i < housesToLock; i++)
        {
            // Locking needs one house to lock and another for the clue, so with fewer than two
            // open houses it stops.
            if (OpenHouses.Count < 2) return;
            int randomIndex = RandomNumberGenerator.RandomGenerator.Next(0, OpenHouses.Count);
            House houseToLock = OpenHouses[randomIndex];
            OpenHouses.RemoveAt(randomIndex);
            LockedHouses.Add(houseToLock);
            // The locked house was already removed, so the clue house is always a different house.
            House houseWithClues = OpenHouses[RandomNumberGenerator.RandomGenerator.Next(0, OpenHouses.Count)];
            houseToLock.LockedBy = houseWithClues;
            // Lock ids start at 10: the first lock gets 10 and a second would get 11.
            LockHouse(houseToLock, i + 10);
        }
    }
    
    private void LockHouse(House houseToLock, int id)
    {
        var doors = houseToLock.gameObject.transform.GetComponentsInChildren<OpenDoor>();
        foreach (var door in doors)
        {
            door.LockDoor(id);
        }
        SpawnKeyAndMap(houseToLock, houseToLock.LockedBy, id);
    }
    
    private void SpawnKeyAndMap(House lockedHouse, House houseWithClue, int id)
    {
        var mapAndKeys = houseWithClue.gameObject.GetComponentsInChildren<MapAndKey>();
        var mapAndKeyPick = Random.Range(0, mapAndKeys.Length);
        var mapAndKeyCurrentHouse = mapAndKeys[mapAndKeyPick];
            
        var keyIndex = RandomNumberGenerator.RandomGenerator.Next(0, AvailableKeyPrefabs.Count);
        var keyPrefabName = AvailableKeyPrefabs[keyIndex];
        AvailableKeyPrefabs.Remove(keyPrefabName);
        // Room objects belong to the room rather than to the player who spawned them.
        PhotonNetwork.InstantiateRoomObject(mapAndKeyCurrentHouse.MapPrefabName, mapAndKeyCurrentHouse.MapSpawn.transform.position, mapAndKeyCurrentHouse.MapSpawn.transform.rotation, 0,
                null);
        // The lock id reaches the key as instantiation data and matches the id each door was
        // locked with.
        PhotonNetwork.InstantiateRoomObject(keyPrefabName, mapAndKeyCurrentHouse.KeySpawn.transform.position, mapAndKeyCurrentHouse.KeySpawn.transform.rotation, 0, new object[] { id });
        if (lockedHouse.LockedNoteLocation != null)
        {
            var noteLocation = lockedHouse.LockedNoteLocation;
            var notePrefab = "prefabs/puzzles/Note";
            // The note receives its text key as instantiation data.
            PhotonNetwork.InstantiateRoomObject(notePrefab, noteLocation.transform.position, noteLocation.transform.rotation, 0, new object[] { NoteText });
        }
    }
}
