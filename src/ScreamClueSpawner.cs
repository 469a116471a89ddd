using Photon.Pun;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns in a screaming clue.
/// </summary>
public class ScreamClueSpawner : MonoBehaviourPunCallbacks
{
    public List<GameObject> ScreamLocations;
    public string ScreamPrefab = "prefabs/puzzles/Screamer";

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Spawns in the screamer
    /// </summary>
    public void Generate()
    {
        // Without a null guard, an empty location list spawns nothing on easy but throws on medium
        // or hard.
        if (GameController.Difficulty == Difficulty.EASY) // Easy, one at every location
        {
            foreach (GameObject scream in ScreamLocations)
            {
                PhotonNetwork.InstantiateRoomObject(ScreamPrefab, scream.transform.position, scream.transform.rotation, 0);
            }
        }
        else if (GameController.Difficulty == Difficulty.MEDIUM) // Medium, two
        {
            for (int i = 0; i < 2; i++)
            {
                // The chosen location is removed below, so the two screamers never share a spot.
                // This needs at least two locations.
                var location = RandomNumberGenerator.randomInt(0, ScreamLocations.Count);
                var scream = ScreamLocations[location];
                PhotonNetwork.InstantiateRoomObject(ScreamPrefab, scream.transform.position, scream.transform.rotation, 0);
                // This changes the serialized list itself, so a second call starts with fewer
                // locations.
                ScreamLocations.RemoveAt(location);

            }
        }
        else // Hard, one
        {
            var location = RandomNumberGenerator.randomInt(0, ScreamLocations.Count);
            var scream = ScreamLocations[location];
            PhotonNetwork.InstantiateRoomObject(ScreamPrefab, scream.transform.position, scream.transform.rotation, 0);
        }
    }
}
