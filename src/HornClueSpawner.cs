using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Photon.Pun;

/// <summary>
/// If spawn locations are set, horns are instantiated for the whole room. Otherwise the horns
/// already in the scene act as the slots.
/// </summary>
public class HornClueSpawner : MonoBehaviour
{
    public List<GameObject> HornSpawnLocations;

    public List<Horn> Horns;
    public string HornLocation = "prefabs/puzzles/Horn";

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Hides all of the horns in the scene
    /// </summary>
    public void Hide()
    {
        // Every Horn needs a HideableItem, or the Hide call throws.
        Horns = new List<Horn>(FindObjectsOfType<Horn>());

        foreach(Horn horn in Horns)
        {
            horn.GetComponent<HideableItem>().Hide();
        }
        
    }

    /// <summary>
    /// Spawns in an Horn prefab
    /// </summary>
    public void Generate()
    {
        // This is collected even when spawn locations are used, so the scene horns serve as the
        // fallback slots.
        Horns = new List<Horn>(FindObjectsOfType<Horn>());
        if (GameController.Difficulty == Difficulty.EASY)
        {
            foreach (GameObject hornLocation in HornSpawnLocations)
            {
                PhotonNetwork.InstantiateRoomObject(HornLocation, hornLocation.transform.position, hornLocation.transform.rotation, 0);
            }
        }
        else if (GameController.Difficulty == Difficulty.MEDIUM)
        {
            if(HornSpawnLocations.Count > 0)
            {
                //Spawn 2 objects at random spawn locations
                for(int i = 0; i < 2; i++)
                {
                    // The upper bound of Next is exclusive, so rand is a valid index. Removing it
                    // afterwards keeps the two horns apart.
                    var rand = RandomNumberGenerator.RandomGenerator.Next(0, HornSpawnLocations.Count);
                    var spawnLocation = HornSpawnLocations[rand];
                    PhotonNetwork.InstantiateRoomObject(HornLocation, spawnLocation.transform.position, spawnLocation.transform.rotation, 0);
                    HornSpawnLocations.RemoveAt(rand);
                }
            }
            else
            {
                //Remove 2 objects from our list, as the spawner wants us to
                //treat each object as a slot to spawn in
                var rand = RandomNumberGenerator.randomInt(0, Horns.Count);
                // The two horns removed from the list stay visible, and the rest are hidden.
                Horns.RemoveAt(rand);

                // The second pick uses the shrunken count, so it never repeats the first horn.
                var rand2 = RandomNumberGenerator.randomInt(0, Horns.Count);
                Horns.RemoveAt(rand2);

                //Hide remaining horn clues
                Horns.ForEach(horn => { horn.GetComponent<HideableItem>().Hide(); });
            }
        }
        else
        {
            if (HornSpawnLocations.Count > 0)
            {
                //Spawn 1 object at a random spawn location
                var rand = RandomNumberGenerator.RandomGenerator.Next(0, HornSpawnLocations.Count);
                var spawnLocation = HornSpawnLocations[rand];
                PhotonNetwork.InstantiateRoomObject(HornLocation, spawnLocation.transform.position, spawnLocation.transform.rotation, 0);
            }
            else
            {
                //Remove one horn from our list, as the spawner wants us to
                //treat each horn as a slot to spawn in
                var rand = RandomNumberGenerator.randomInt(0, Horns.Count);
                // One random horn stays visible. This throws if the scene has no Horn.
                Horns.RemoveAt(rand);

                //Hide remaining horn clues
                Horns.ForEach(horn => { horn.GetComponent<HideableItem>().Hide(); });
            }
        }
    }
}
