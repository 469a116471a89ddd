using UnityEngine;
using Photon.Pun;

/// <summary>
/// A place in a room where one alcohol bottle is spawned for the whole room. A full bottle is an
/// ordinary bottle; an empty bottle is the clue that the monster drinks.
/// </summary>
public class AlchoholSpawn : MonoBehaviour
{
    public string FullAlchoholPrefab = "prefabs/puzzles/FullAlchohol";
    public string EmptyAlchoholPrefab = "prefabs/puzzles/EmptyAlchohol";

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Spawns a full or an empty bottle at this spot.
    /// </summary>
    /// <param name="full">True for an untouched bottle, false for an emptied one (the clue)</param>
    public void Spawn(bool full)
    {
        // A room object belongs to the room rather than to a player, so it stays when players
        // leave.
        PhotonNetwork.InstantiateRoomObject(full ? FullAlchoholPrefab : EmptyAlchoholPrefab, transform.position, transform.rotation, 0);
    }
}
