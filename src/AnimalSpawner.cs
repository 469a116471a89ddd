/*
 * Spawns a random number of each of four farm animals as Photon room objects, one per spawn point,
 * filling the leading entries of each spawn array in order. SpawnAnimals has to be called from
 * other code, since Start and Update do nothing.
 */
using Photon.Pun;
using UnityEngine;

public class AnimalSpawner : MonoBehaviourPunCallbacks
{
    public GameObject[] ChickenSpawns;
    public GameObject[] SheepSpawns;
    public GameObject[] PigSpawns;
    public GameObject[] CowSpawns;
    public int SpawnedChickens;
    public int SpawnedSheep;
    public int SpawnedPigs;
    public int SpawnedCows;

    // Start is called before the first frame update
    void Start()
    {
    }

    public void SpawnAnimals()
    {
        // Each count is drawn against its own array's Length + 1, and SpawnAnimal then reads
        // spawns[i] for every i below it, so a count must not exceed that array's length.
        SpawnedChickens = RandomNumberGenerator.RandomGenerator.Next(0, ChickenSpawns.Length + 1);
        SpawnedSheep = RandomNumberGenerator.RandomGenerator.Next(0, SheepSpawns.Length + 1);
        SpawnedPigs = RandomNumberGenerator.RandomGenerator.Next(0, PigSpawns.Length + 1);
        SpawnedCows = RandomNumberGenerator.RandomGenerator.Next(0, CowSpawns.Length + 1);
        
        SpawnAnimal("prefabs/animals/Chicken1", ChickenSpawns, SpawnedChickens);
        SpawnAnimal("prefabs/animals/Sheep_PBR", SheepSpawns, SpawnedSheep);
        SpawnAnimal("prefabs/animals/Pig_PBR", PigSpawns, SpawnedPigs);
        SpawnAnimal("prefabs/animals/Cow1_PBR", CowSpawns, SpawnedCows);
    }

    void SpawnAnimal(string prefab, GameObject[] spawns, int numberOfAnimals)
    {
        for (int i = 0; i < numberOfAnimals; i++)
        {
            GameObject spawn = spawns[i];
            // InstantiateRoomObject ties the animal to the room rather than to this player and
            // loads the prefab by the given path.
            PhotonNetwork.InstantiateRoomObject(prefab, spawn.transform.position, spawn.transform.rotation);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
