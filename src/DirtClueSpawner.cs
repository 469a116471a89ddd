using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Photon.Pun;

/// <summary>
/// If spawn locations are set, dirt piles are instantiated for the whole room. Otherwise the piles
/// already in the scene act as the slots.
/// </summary>
public class DirtClueSpawner : MonoBehaviour
{
    public List<GameObject> DirtSpawnLocations;

    public List<Dirt> DirtLocations;
    public string DirtPrefab = "prefabs/puzzles/Dirt_Pile";

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Hides all of the dirt piles in the scene
    /// </summary>
    public void Hide()
    {
        // Every Dirt needs a HideableItem, or the Hide call throws.
        DirtLocations = new List<Dirt>(FindObjectsOfType<Dirt>());


        foreach (Dirt dirt in DirtLocations)
        {
            dirt.GetComponent<HideableItem>().Hide();
        }
        
    }

    /// <summary>
    /// Spawns in at least 1 DirtLocations prefab
    /// </summary>
    public void Generate()
    {
        // This is collected even when spawn locations are used, so the scene piles serve as the
        // fallback slots.
        DirtLocations = new List<Dirt>(FindObjectsOfType<Dirt>());
        if (GameController.Difficulty == Difficulty.EASY)
        {
            foreach (GameObject dirtLocation in DirtSpawnLocations)
            {
                // These are room objects, so they outlive the player who spawned them.
                PhotonNetwork.InstantiateRoomObject(DirtPrefab, dirtLocation.transform.position, dirtLocation.transform.rotation, 0);
            }
        }
        else if (GameController.Difficulty == Difficulty.MEDIUM)
        {
            if (DirtSpawnLocations.Count > 0)
            {
                //Spawn 2 objects at random spawn locations
                for (int i = 0; i < 2; i++)
                {
                    // Removing the chosen spot keeps the two piles in distinct places. This needs
                    // at least two locations.
                    var rand = RandomNumberGenerator.randomInt(0, DirtSpawnLocations.Count);
                    var spawnLocation = DirtSpawnLocations[rand];
                    PhotonNetwork.InstantiateRoomObject(DirtPrefab, spawnLocation.transform.position, spawnLocation.transform.rotation, 0);
                    DirtSpawnLocations.RemoveAt(rand);
                }
            }
            else
            {
                //Remove 2 objects from our list, as the spawner wants us to
                //treat each object as a slot to spawn in
                var rand = RandomNumberGenerator.randomInt(0, DirtLocations.Count);
                // The two piles removed from the list stay visible, and the rest are hidden.
                DirtLocations.RemoveAt(rand);

                // The second pick uses the shrunken count, so it never repeats the first pile.
                var rand2 = RandomNumberGenerator.randomInt(0, DirtLocations.Count);
                DirtLocations.RemoveAt(rand2);

                //Hide remaining Dirt clues
                DirtLocations.ForEach(dirt => { dirt.GetComponent<HideableItem>().Hide(); });
            }
        }
        else
        {
            if (DirtSpawnLocations.Count > 0)
            {
                //Spawn 1 object at a random spawn location
                var rand = RandomNumberGenerator.randomInt(0, DirtSpawnLocations.Count);
                var spawnLocation = DirtSpawnLocations[rand];
                PhotonNetwork.InstantiateRoomObject(DirtPrefab, spawnLocation.transform.position, spawnLocation.transform.rotation, 0);
            }
            else
            {
                //Remove one dirt pile from our list, as the spawner wants us to
                //treat each dirt pile as a slot to spawn in
                var rand = RandomNumberGenerator.randomInt(0, DirtLocations.Count);
                // One random pile stays visible. This throws if the scene has no Dirt.
                DirtLocations.RemoveAt(rand);

                //Hide remaining dirt piles
                DirtLocations.ForEach(dirt => { dirt.GetComponent<HideableItem>().Hide(); });
            }
        }
    }
}
