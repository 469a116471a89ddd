using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Photon.Pun;

/// <summary>
/// If spawn locations are set, bones are instantiated for the whole room. Otherwise the bones
/// already in the scene act as the slots.
/// </summary>
public class BoneClueSpawner : MonoBehaviour
{
    public List<GameObject> BoneSpawnLocations;

    public List<Bone> Bones;
    public string Bone1Location = "prefabs/puzzles/bones/Bone1";

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Hides all of the bones in the scene
    /// </summary>
    public void Hide()
    {
        // Hide needs a HideableItem on every Bone, or GetComponent returns null and the call
        // throws.
        Bones = new List<Bone>(FindObjectsOfType<Bone>());

        foreach(Bone bone in Bones)
        {
            bone.GetComponent<HideableItem>().Hide();
        }
        
    }

    /// <summary>
    /// Spawns in at least 1 Bone prefab
    /// </summary>
    public void Generate()
    {
        // This is collected even when spawn locations are used, so the scene bones serve as the
        // fallback slots.
        Bones = new List<Bone>(FindObjectsOfType<Bone>());
        if (GameController.Difficulty == Difficulty.EASY)
        {
            foreach (GameObject boneLocation in BoneSpawnLocations)
            {
                // InstantiateRoomObject makes the bones belong to the room rather than to a
                // player, so they stay when players leave.
                PhotonNetwork.InstantiateRoomObject(Bone1Location, boneLocation.transform.position, boneLocation.transform.rotation, 0);
            }
        }
        else if (GameController.Difficulty == Difficulty.MEDIUM)
        {
            if (BoneSpawnLocations.Count > 0)
            {
                //Spawn 2 objects at random spawn locations
                for (int i = 0; i < 2; i++)
                {
                    // The upper bound is the current count, and removing the chosen spot
                    // afterwards keeps both bones in distinct places. This needs at least two
                    // locations.
                    var rand = RandomNumberGenerator.randomInt(0, BoneSpawnLocations.Count);
                    var spawnLocation = BoneSpawnLocations[rand];
                    PhotonNetwork.InstantiateRoomObject(Bone1Location, spawnLocation.transform.position, spawnLocation.transform.rotation, 0);
                    BoneSpawnLocations.RemoveAt(rand);
                }
            }
            else
            {
                //Remove 2 objects from our list, as the spawner wants us to
                //treat each object as a slot to spawn in
                var rand = RandomNumberGenerator.randomInt(0, Bones.Count);
                // The two bones removed from the list are the ones left visible, and every other
                // scene bone is hidden.
                Bones.RemoveAt(rand);

                // The second pick uses the shrunken count, so it never repeats the first bone.
                var rand2 = RandomNumberGenerator.randomInt(0, Bones.Count);
                Bones.RemoveAt(rand2);

                //Hide remaining Bone clues
                Bones.ForEach(bone => { bone.GetComponent<HideableItem>().Hide(); });
            }
        }
        else
        {
            if (BoneSpawnLocations.Count > 0)
            {
                //Spawn 1 object at a random spawn location
                var rand = RandomNumberGenerator.randomInt(0, BoneSpawnLocations.Count);
                var spawnLocation = BoneSpawnLocations[rand];
                PhotonNetwork.InstantiateRoomObject(Bone1Location, spawnLocation.transform.position, spawnLocation.transform.rotation, 0);
            }
            else
            {
                //Remove one bone from our list, as the spawner wants us to
                //treat each bone as a slot to spawn in
                var rand = RandomNumberGenerator.randomInt(0, Bones.Count);
                // One random bone stays visible. This throws if the scene has no Bone.
                Bones.RemoveAt(rand);

                //Hide remaining Bone clues
                Bones.ForEach(bone => { bone.GetComponent<HideableItem>().Hide(); });
            }
        }
    }
}
