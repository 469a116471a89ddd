/*
 * Lays out the wizard maze on the owning client. Start spawns the monster first, because the
 * animal and alcohol rooms read the current monster, and then collects every MazeRoom in the
 * scene. Each special area is drawn at random from Rooms and removed from it, so no room gets two
 * areas; the start and exit are drawn only among flagged rooms. Every room still left gets the
 * generic room type, and riddle and weight puzzles then go into the first of those. Finally, doors
 * are unlocked on the special rooms only.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Photon.Pun;

public class WizardMazePuzzleSpawner : MonoBehaviourPun
{
    public string StartingAreaPrefab;
    public string ExitAreaPrefab;
    public string ChickenRoomPrefab;
    public string PigRoomPrefab;
    public string CowRoomPrefab;
    public string SheepRoomPrefab;
    public string KitchenRoomPrefab;
    public string ScratchesRoomPrefab;
    public string ScreamsRoomPrefab;
    public string AlchoholRoomPrefab;
    public string LibraryRoomPrefab;
    public string MazeRoomType1;
    public int NumberOfRiddles;
    public int NumberOfWeightPuzzles;

    public List<GameObject> RoomPrefabs;
    private List<MazeRoom> Rooms;

    public MazeRoom StartingRoom;
    private MazeRoom ExitRoom;
    private MazeRoom ChickenRoom;
    private MazeRoom PigRoom;
    private MazeRoom CowRoom;
    private MazeRoom SheepRoom;
    private MazeRoom KitchenRoom;
    private MazeRoom DropsRoom;
    private MazeRoom ScratchesRoom;
    private MazeRoom ScreamsRoom;
    private MazeRoom AlchoholRoom;
    private MazeRoom LibraryRoom;

    private MonsterSpawner MonsterSpawner;
    private RiddlePuzzleSpawner RiddlePuzzleSpawner;
    private DropsPuzzleSpawner DropsPuzzleSpawner;
    private WeightRoomPuzzleSpawner WeightPuzzleSpawner;

    /// <summary>
    /// Awake runs before Start, so these sibling components are cached before Start uses them.
    /// </summary>
    void Awake()
    {
        RiddlePuzzleSpawner = GetComponent<RiddlePuzzleSpawner>();
        MonsterSpawner = GetComponent<MonsterSpawner>();
        DropsPuzzleSpawner = GetComponent<DropsPuzzleSpawner>();
        WeightPuzzleSpawner = GetComponent<WeightRoomPuzzleSpawner>();
    }

    void Start()
    {
        // Only the owner lays out the maze. Objects made with InstantiateRoomObject reach the
        // other clients through Photon.
        if ( !photonView.IsMine ) return;

        MonsterSpawner.SpawnMonster();

        // Get all the rooms from the scene.
        Rooms = FindObjectsOfType<MazeRoom>().ToList();

        // Fetch all rooms that are potential starting rooms and randomly pick one as starting room.
        List<MazeRoom> PotentialStartingRooms = Rooms.Where(room => room.PotentialStartingRoom).ToList();
        // Needs at least one room flagged PotentialStartingRoom, or the index into an empty list
        // throws.
        int RandomStartingRoomIndex = RandomNumberGenerator.randomInt(0, PotentialStartingRooms.Count());
        StartingRoom = PotentialStartingRooms[RandomStartingRoomIndex];

        // Remove the starting room from the normal rooms.
        Rooms.Remove(StartingRoom);

        InstantiateStartingRoom();

        InstantiateExitRoom();
        
        InstantiateAnimalRooms();


        // The drops room is drawn the same way as the later special rooms, and its puzzle spawner
        // places the drops area at the room's spawn location.
        DropsRoom = Rooms[RandomNumberGenerator.randomInt(0, Rooms.Count())];
        Rooms.Remove(DropsRoom);
        DropsPuzzleSpawner.SpawnDropsPuzzle(DropsRoom);

        InstantiateScratchesRoom();

        InstantiateScreamsRoom();

        InstantiateAlchoholRoom();

        InstantiateLibraryRoom();

        // The special areas take 11 rooms on EASY and 12 otherwise, because of the kitchen. The
        // riddle and weight steps then need NumberOfRiddles plus NumberOfWeightPuzzles more.
        // Example: 20 MazeRooms on MEDIUM leave 8 rooms for the generic type; with 3 riddles and 2
        // weight puzzles, those puzzles use the first 5 of the 8.
        InstantiateRemainingRooms();

        CreateRiddleRooms();

        CreateWeightRooms();

        // Riddle, weight and generic rooms are not unlocked here.
        StartingRoom.UnlockDoors();
        ExitRoom.UnlockDoors();
        CowRoom.UnlockDoors();
        ChickenRoom.UnlockDoors();
        SheepRoom.UnlockDoors();
        PigRoom.UnlockDoors();
        // KitchenRoom stays null on EASY, where InstantiateAnimalRooms skips the kitchen.
        if (KitchenRoom != null) {
            KitchenRoom.UnlockDoors();
        }
        DropsRoom.UnlockDoors();
        ScratchesRoom.UnlockDoors();
        ScreamsRoom.UnlockDoors();
        AlchoholRoom.UnlockDoors();
        LibraryRoom.UnlockDoors();



    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Takes the first room left each pass and removes it: with rooms A,B,C,D and two riddles, A
    /// and B are used and C and D remain.
    /// </summary>
    private void CreateRiddleRooms()
    {
        // Needs Rooms.Count of at least NumberOfRiddles, or the indexing throws.
        for (int i = 0; i < NumberOfRiddles; i++)
        {
            RiddlePuzzleSpawner.SpawnRiddlePuzzle(Rooms[0]);
            Rooms.RemoveAt(0);
        }
    }

    /// <summary>
    /// Takes rooms the same way as CreateRiddleRooms, so it draws from the rooms the riddles left
    /// behind.
    /// </summary>
    private void CreateWeightRooms()
    {
        for (int i = 0; i < NumberOfWeightPuzzles; i++)
        {
            WeightPuzzleSpawner.SpawnWeightPuzzle(Rooms[0]);
            Rooms.RemoveAt(0);
        }
    }

    private void InstantiateStartingRoom()
    {
        Debug.Log("Spawning Starting area in " + StartingRoom.name);
        PhotonNetwork.InstantiateRoomObject(StartingAreaPrefab, StartingRoom.RoomPrefabSpawnLocation.transform.position, Quaternion.identity);
        // Only the first MazeTeleporter found gets the starting room as its drop point.
        FindObjectOfType<MazeTeleporter>().SetDropPoint( StartingRoom );
    }

    private void InstantiateExitRoom()
    {
        Debug.Log("Spawning Exit area in " + StartingRoom.name);
        // The exit is chosen only among remaining rooms flagged PotentialExitRoom. The starting
        // room is already out of Rooms, so it can't also be the exit; with no flagged room left,
        // the index throws.
        List<MazeRoom> PotentialExitRooms = Rooms.Where(room => room.PotentialExitRoom).ToList();
        int RandomExitRoomIndex = RandomNumberGenerator.randomInt(0, PotentialExitRooms.Count());
        ExitRoom = PotentialExitRooms[RandomExitRoomIndex];
        Rooms.Remove(ExitRoom);
        // Unlike the other areas, the exit area takes the spawn location's rotation as well as its
        // position.
        PhotonNetwork.InstantiateRoomObject(ExitAreaPrefab, ExitRoom.RoomPrefabSpawnLocation.transform.position, ExitRoom.RoomPrefabSpawnLocation.transform.rotation);
        ExitRoom.SetAsExitRoom();
    }

    private void InstantiateRemainingRooms()
    {
        // Every room still in Rooms gets MazeRoomType1, and none is removed. The same rooms then
        // feed the riddle and weight steps in Start.
        Rooms.ForEach(room => { 
            int roomIndex = RandomNumberGenerator.randomInt(0, RoomPrefabs.Count);
            room.InstantiateRoom(MazeRoomType1);
        });
    }

    public void InstantiateAnimalRooms()
    {
        // Relies on MonsterSpawner.SpawnMonster having run earlier in Start.
        AnimalEnum eatenAnimal = MonsterSpawner.currentMonster.GetEats();
        
        AnimalEnum missingAnimal;
        // On EASY nothing is missing and no kitchen or fake clue is made, so only the eaten
        // animal's room is flagged.
        if (GameController.Difficulty == Difficulty.EASY)
            missingAnimal = AnimalEnum.NONE;
        else
        {
            // Picks any other animal, NONE left out, for the fake clue and the kitchen.
            missingAnimal = PuzzleUtils.GetMissingAnimal(new List<AnimalEnum> { eatenAnimal, AnimalEnum.NONE } );
            var fakeClue = new Dictionary<string, string> { { "animal", AnimalEnumToStringMapper.GetAnimalNameKey(missingAnimal) } };
            FindObjectOfType<FakeClueAppender>().AppendFakeClue("wizard_maze_fake", fakeClue);
            // The kitchen is drawn before the four animal rooms, and its food clue is set to the
            // missing animal.
            InstantiateKitchenRoom(missingAnimal);
        }

        int randomChickenRoomIndex = RandomNumberGenerator.randomInt(0, Rooms.Count());
        ChickenRoom = Rooms[randomChickenRoomIndex];
        Rooms.Remove(ChickenRoom);
        // The flag goes to the new room as its first instantiation data value. Example: eats PIG
        // and missing SHEEP gives true to the pig and sheep rooms and false to the chicken and cow
        // rooms.
        var hasMissingChickens = eatenAnimal == AnimalEnum.CHICKEN || missingAnimal == AnimalEnum.CHICKEN;
        PhotonNetwork.InstantiateRoomObject(ChickenRoomPrefab, ChickenRoom.RoomPrefabSpawnLocation.transform.position, Quaternion.identity, data: new object[] { hasMissingChickens });

        int randomPigRoomIndex = RandomNumberGenerator.randomInt(0, Rooms.Count());
        PigRoom = Rooms[randomPigRoomIndex];
        Rooms.Remove(PigRoom);
        var hasMissingPigs = eatenAnimal == AnimalEnum.PIG || AnimalEnum.PIG == missingAnimal;
        PhotonNetwork.InstantiateRoomObject(PigRoomPrefab, PigRoom.RoomPrefabSpawnLocation.transform.position, Quaternion.identity, data: new object[] { hasMissingPigs });

        int randomSheepRoomIndex = RandomNumberGenerator.randomInt(0, Rooms.Count());
        SheepRoom = Rooms[randomSheepRoomIndex];
        Rooms.Remove(SheepRoom);
        var hasMissingSheep = eatenAnimal == AnimalEnum.SHEEP || AnimalEnum.SHEEP == missingAnimal;
        PhotonNetwork.InstantiateRoomObject(SheepRoomPrefab, SheepRoom.RoomPrefabSpawnLocation.transform.position, Quaternion.identity, data: new object[] { hasMissingSheep });

        int randomCowRoomIndex = RandomNumberGenerator.randomInt(0, Rooms.Count());
        CowRoom = Rooms[randomCowRoomIndex];
        Rooms.Remove(CowRoom);
        var hasMissingCows = eatenAnimal == AnimalEnum.COW || AnimalEnum.COW == missingAnimal;
        PhotonNetwork.InstantiateRoomObject(CowRoomPrefab, CowRoom.RoomPrefabSpawnLocation.transform.position, Quaternion.identity, data: new object[] { hasMissingCows });
    }

    private void InstantiateKitchenRoom(AnimalEnum missingAnimal)
    {
        int randomIndex = RandomNumberGenerator.randomInt(0, Rooms.Count());
        KitchenRoom = Rooms[randomIndex];
        Rooms.Remove(KitchenRoom);
        GameObject KitchenInstance = PhotonNetwork.InstantiateRoomObject(KitchenRoomPrefab, KitchenRoom.RoomPrefabSpawnLocation.transform.position, Quaternion.identity);
        KitchenInstance.GetComponent<KitchenRoom>().FoodClue.SetContains(missingAnimal);
    }

    private void InstantiateScratchesRoom()
    {
        int randomIndex = RandomNumberGenerator.randomInt(0, Rooms.Count());
        ScratchesRoom = Rooms[randomIndex];
        Rooms.Remove(ScratchesRoom);
        GameObject ScratchesInstance = PhotonNetwork.InstantiateRoomObject(ScratchesRoomPrefab, ScratchesRoom.RoomPrefabSpawnLocation.transform.position, Quaternion.identity);
        ScratchesInstance.GetComponent<ScratchesRoom>().Setup();
    }

    private void InstantiateScreamsRoom()
    {
        int randomIndex = RandomNumberGenerator.randomInt(0, Rooms.Count());
        ScreamsRoom = Rooms[randomIndex];
        Rooms.Remove(ScreamsRoom);
        GameObject ScreamsInstance = PhotonNetwork.InstantiateRoomObject(ScreamsRoomPrefab, ScreamsRoom.RoomPrefabSpawnLocation.transform.position, Quaternion.identity);
        ScreamsInstance.GetComponent<ScreamsRoom>().Setup();
    }

    private void InstantiateAlchoholRoom()
    {
        int randomIndex = RandomNumberGenerator.randomInt(0, Rooms.Count());
        AlchoholRoom = Rooms[randomIndex];
        Rooms.Remove(AlchoholRoom);
        GameObject AlchoholInstance = PhotonNetwork.InstantiateRoomObject(AlchoholRoomPrefab, AlchoholRoom.RoomPrefabSpawnLocation.transform.position, Quaternion.identity);
        // Spawn reads the monster's behaviour and the difficulty to decide which AlchoholSpawn
        // children get Spawn(false).
        AlchoholInstance.GetComponent<AlchoholRoom>().Spawn();
    }

    private void InstantiateLibraryRoom()
    {
        int randomIndex = RandomNumberGenerator.randomInt(0, Rooms.Count());
        LibraryRoom = Rooms[randomIndex];
        Rooms.Remove(LibraryRoom);
        GameObject LibraryInstance = PhotonNetwork.InstantiateRoomObject(LibraryRoomPrefab, LibraryRoom.RoomPrefabSpawnLocation.transform.position, Quaternion.identity);
        LibraryInstance.GetComponent<LibraryRoom>().Spawn();
    }
}
