/*
 * On the master client, rolls once whenever the in-game hour equals SpawnTime whether to spawn a
 * demon, using the current difficulty's chance, and spawns it as a room object at a random spawn
 * point. When the hour reaches DespawnTime, the demon is told to leave and forgotten.
 */
using UnityEngine;
using Photon.Pun;

public class DemonSpawner : MonoBehaviourPunCallbacks
{

    public GameObject DemonPrefab;

    public int NumberOfDemons;

    public GameObject[] DemonSpawnLocations;

    public int SpawnTime;

    public int DespawnTime;

    public int EasySpawnChance;

    public int NormalSpawnChance;

    public int HardSpawnChance;

    public GameObject Demon;

    /// <summary>
    /// Latch that limits the roll to once per SpawnTime hour, and any other hour resets it.
    /// Example: SpawnTime 22 rolls once at hour 22 and may roll again the next time hour 22 comes.
    /// </summary>
    private bool SpawnAttempted;

    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {

        if (UniStorm.UniStormSystem.Instance == null)
        {
            return;
        }

        if (!PhotonNetwork.IsMasterClient)
        {
            return;
        }

        int UniStormHour = UniStorm.UniStormSystem.Instance.Hour;

        if (UniStormHour != SpawnTime)
        {
            SpawnAttempted = false;
        }

        if (Demon == null && UniStormHour == SpawnTime && !SpawnAttempted)
        {
            SpawnAttempted = true;
            if (ShouldSpawnADemon())
            {
                Debug.Log("Demon Spawning");
                CreateDemon(DemonSpawnLocations[RandomNumberGenerator.randomInt(0, DemonSpawnLocations.Length)]);
            }
        }

        if (Demon != null && UniStormHour == DespawnTime)
        {
            DespawnDemon();
        }
    }

    private bool ShouldSpawnADemon()
    {

        // Next(100) gives 0 to 99 and the test is <=, so a chance of 30 succeeds on 31 of 100
        // rolls and 99 or more always spawns.
        int rand = RandomNumberGenerator.RandomGenerator.Next(100);

        Debug.Log("Random demon spawn rolled: " + rand);

        // Any difficulty other than EASY or MEDIUM uses HardSpawnChance.
        if (GameController.Difficulty == Difficulty.EASY)
        {
            return rand <= this.EasySpawnChance;
        }
        else if (GameController.Difficulty == Difficulty.MEDIUM)
        {
            return rand <= this.NormalSpawnChance;
        }
        else
        {
            return rand <= this.HardSpawnChance;
        }
    }

    private void DespawnDemon()
    {
        if(Demon != null)
        {
            Demon.GetComponent<DemonMoveV2>().isLeaving = true;
            // Dropping the reference makes the despawn check fire only once and allows a later
            // spawn.
            Demon = null;
        }
    }

    private void CreateDemon(GameObject demonSpawnLocation)
    {

        Vector3 spawnLocation = demonSpawnLocation.transform.position;

        // The spawn position is also passed as instantiation data.
        Demon = PhotonNetwork.InstantiateRoomObject("prefabs/monster/Demon", demonSpawnLocation.transform.position, Quaternion.identity, 0, new object[] { spawnLocation.x, spawnLocation.y , spawnLocation .z});
    }

    public void Awake()
    {
    }
}
