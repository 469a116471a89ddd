/*
 * Scenario tests for the demon. Each test builds the map's shared objects with BuildWorld, adds
 * only the pieces it needs (spawner, players, wall, house, door, wander points), then advances the
 * engine loop by steps or seconds and checks the demon's spawn, its agent's destination, its sight
 * list, its handling of doors and its death. BuildWorld must run first: SpawnDemon sets the clock
 * of the UniStormSystem that BuildWorld makes, and the spawner's demon comes from the object
 * BuildWorld registers under the demon prefab path. The positions are fixed so that sight depends
 * only on the wall: spawn at the origin, player at z 10, wall at z 9.5 between them, house behind
 * at z -30.
 */
using ExitGames.Client.Photon;
using Photon.Pun;
using TMPro;
using UniStorm;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class DemonTests : GameTest
{
    /// <summary>
    /// The player stands 10 units ahead of an origin spawn. The house is 30 units behind it, and
    /// its door's entry is 5 units in front of the house at z -25.
    /// </summary>
    static readonly Vector3 PlayerAt = new Vector3(0, 0, 10), HouseAt = new Vector3(0, 0, -30), EntryAt = new Vector3(0, 0, -25);

    [Fact]
    public void AtNightTheMasterRollsTheDifficultysChanceAndTheDemonLeavesAtDawn()
    {
        BuildWorld();
        DemonSpawner spawner = BuildSpawner(new Vector3(10, 0, 0));
        // At the clock's starting time the spawner has produced no demon.
        EngineLoop.Step();
        Assert.Null(spawner.Demon);

        // 22:00 is the spawner's SpawnTime. With difficulty 1, the normal chance of 99 applies, so
        // the demon appears at the single spawn location, and that spot is also kept as its
        // ExitLocation.
        UniStormSystem.Instance.SetTime(22, 0);
        EngineLoop.Step();
        Demon demon = spawner.Demon.GetComponent<Demon>();
        Assert.Equal(new Vector3(10, 0, 0), demon.transform.position);
        Assert.Equal(new Vector3(10, 0, 0), demon.ExitLocation);

        // At 6:00 the spawner drops its demon and the demon is marked dead at once. Its object is
        // gone only later: after 5.1 seconds the destroyed object compares equal to null.
        UniStormSystem.Instance.SetTime(6, 0);
        EngineLoop.Step();
        Assert.Null(spawner.Demon);
        Assert.False(demon.Alive);
        EngineLoop.RunFor(5.1f);
        Assert.True(demon == null);
    }

    [Fact]
    public void ItWandersThenChasesASeenPlayerAndHitsAfterItsDelay()
    {
        BuildWorld();
        GameObject wander = WanderPoint(new Vector3(-20, 0, 0));
        BuildPlayer();
        Collider wall = BuildWall();
        NavMeshAgent agent = SpawnDemon(Vector3.zero).GetComponent<NavMeshAgent>();
        EngineLoop.Step();
        // While the wall blocks sight, the demon's first target is the only wander point.
        Assert.Equal(wander.transform.position, agent.destination);

        // Switching the wall off lets the sight ray reach the player, so the agent is sent to the
        // player's spot.
        wall.gameObject.SetActive(false);
        EngineLoop.Step();
        Assert.Equal(PlayerAt, agent.destination);
        // One unit from the player the demon is in reach. The hit lands between 0.9 and 1.1
        // seconds later and takes the health slider from 1 to 0.8, checked to three decimals.
        agent.transform.position = new Vector3(0, 0, 9);
        EngineLoop.RunFor(0.9f);
        Assert.Equal(1f, Health());
        EngineLoop.RunFor(0.2f);
        Assert.Equal(0.8f, Health(), 3);
    }

    [Fact]
    public void LosingSightItGoesToTheLastSeenSpotThenSearchesTheNearestHouse()
    {
        BuildWorld();
        WanderPoint(new Vector3(-50, 0, 0));
        House house = BuildHouse();
        BuildPlayer();
        Collider wall = BuildWall();
        // The wall starts off, so the first step sees the player. It then comes back, so the next
        // step loses sight while the agent still heads for the player's last seen spot.
        wall.gameObject.SetActive(false);
        Demon demon = SpawnDemon(Vector3.zero);
        NavMeshAgent agent = demon.GetComponent<NavMeshAgent>();
        EngineLoop.Step();
        wall.gameObject.SetActive(true);
        EngineLoop.Step();
        Assert.Empty(demon.GetComponent<DemonLook>().PlayersInLOS);
        Assert.Equal(PlayerAt, agent.destination);

        // Once the demon arrives there with the player still hidden, it heads for the house door's
        // entry at (0, 0, -25).
        demon.transform.position = new Vector3(0, 0, 9);
        EngineLoop.Step();
        Assert.Equal(EntryAt, agent.destination);
        demon.transform.position = EntryAt;
        // The door's trigger is fed the demon's collider by hand. After 1.5 seconds the door is
        // open and the agent goes on to the inside spot, HouseAt minus 2 along z, which is (0, 0,
        // -32).
        house.Doors[0].gameObject.SendMessage("OnTriggerEnter", demon.GetComponent<Collider>());
        EngineLoop.RunFor(1.5f);
        Assert.True(house.Doors[0].isOpen);
        Assert.Equal(house.DemonMoveInsideLocation.transform.position, agent.destination);
    }

    [Fact]
    public void ABarricadedDoorHoldsItUntilItsHitsBreakTheBarricade()
    {
        BuildWorld();
        OpenDoor door = BuildHouse().Doors[0];
        var go = new GameObject("Barricade");
        go.AddComponent<PhotonView>();
        go.AddComponent<Rigidbody>();
        go.AddComponent<Item>();
        go.AddComponent<NoAction>();
        var barricade = Wired.Fill(go.AddComponent<Barricade>(), "attachedTo", "HoldToActivate");
        // The barricade has durability 10. After the first 2.6 seconds it is down to 5 and the
        // door is still shut. After another 2.6 seconds the barricade is gone, its object is
        // switched off and the door is open.
        barricade.durability = 10;
        barricade.attachedTo = door;
        door.BarricadeItem = barricade;
        door.isBarricaded = true;
        // The demon spawns at z -20, near the house. After one step it is put on the entry and the
        // door trigger is fired by hand.
        Demon demon = SpawnDemon(new Vector3(0, 0, -20));
        EngineLoop.Step();
        demon.transform.position = EntryAt;
        door.gameObject.SendMessage("OnTriggerEnter", demon.GetComponent<Collider>());

        EngineLoop.RunFor(2.6f);
        Assert.Equal(5, barricade.durability);
        Assert.False(door.isOpen);
        EngineLoop.RunFor(2.6f);
        Assert.False(door.isBarricaded);
        Assert.True(door.isOpen);
        Assert.False(go.activeSelf);
    }

    [Fact]
    public void TheDemonStaffFiresAndItsShotKillsTheDemonForTheBonus()
    {
        BuildWorld();
        Demon demon = SpawnDemon(new Vector3(0, 0, 10));
        OpenDoor door = BuildHouse().Doors[0];
        // The door is first told the demon has entered, so the test can check afterwards that the
        // kill clears the door's isBlockedByDemon flag.
        door.gameObject.SendMessage("OnTriggerEnter", demon.GetComponent<Collider>());
        // The camera with its firing point, the menu, the puzzle holder and the item looker are
        // set up around the staff. The ItemHolder is only present, and it is disabled.
        var camera = new GameObject("Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        Wired.Child("Firing point", camera.transform).gameObject.AddComponent<FiringPoint>();
        Wired.Fill(Make<GameMenuManager>());
        Wired.Fill(Make<PuzzleHolder>());
        Make<LookingAtItem>();
        Make<ItemHolder>().enabled = false;
        // The shot template is tagged, so the fired copy can be found by tag after the press.
        var shot = new GameObject("Shot") { tag = "demonStaffShot" };
        shot.AddComponent<SphereCollider>();
        Resources.Register("effects/Shot", shot);
        var go = new GameObject("Demon staff");
        go.AddComponent<PhotonView>();
        go.AddComponent<Item>();
        var staff = go.AddComponent<DemonStaff>();
        staff.MainEffect = shot;
        staff.LightEffect = Wired.Child("Light", go.transform).gameObject;
        // The staff is held and has a 5 second recharge. After the shot its light effect goes off.
        staff.RechargeTime = 5;
        staff.isInHand = true;
        EngineLoop.Step();

        // Mouse1 fires. The shot's collider is then handed to the demon's trigger by hand instead
        // of being moved there. The kill adds one to the room's bonusItems, in line with the
        // KILL_DEMON objective set in BuildWorld.
        Input.Press(KeyCode.Mouse1);
        EngineLoop.Step();
        Assert.False(staff.LightEffect.activeSelf);
        demon.gameObject.SendMessage("OnTriggerEnter", GameObject.FindWithTag("demonStaffShot").GetComponent<Collider>());

        Assert.False(demon.Alive);
        Assert.False(door.isBlockedByDemon);
        Assert.Equal(1, PhotonNetwork.CurrentRoom.CustomProperties["bonusItems"]);
    }

    [Fact]
    public void APlayerInALitAntiDemonFieldIsNotSeen()
    {
        BuildWorld();
        PlayerStatusHandler player = BuildPlayer();
        var candles = Wired.Fill(Make<TorchLitCandles>());
        // The candles' own update is kept off, and the test lights and puts them out by hand with
        // candleOn and candleOff.
        candles.enabled = false;
        var field = Make<AntiDemonField>();
        field.TorchLitCandles = candles;
        DemonLook look = SpawnDemon(Vector3.zero).GetComponent<DemonLook>();
        candles.candleOn();
        // While the candles are lit, a player reported inside the field is left out of
        // PlayersInLOS even though no wall stands in the way. After the candles go out, the same
        // report no longer hides the player, and the player is seen.
        field.gameObject.SendMessage("OnTriggerStay", player.GetComponent<Collider>());
        EngineLoop.Step();
        Assert.Empty(look.PlayersInLOS);

        candles.candleOff();
        field.gameObject.SendMessage("OnTriggerStay", player.GetComponent<Collider>());
        EngineLoop.Step();
        Assert.Single(look.PlayersInLOS);
    }

    [Fact]
    public void InAHouseWhoseDoorsAreAllLockedItFindsNoExitAndWandersOn()
    {
        BuildWorld();
        GameObject wander = WanderPoint(new Vector3(-20, 0, 0));
        House house = BuildHouse();
        // The house's only door is locked with key 1, so the demon placed on the inside spot has
        // no way out. After Run(2) its agent is sent to the wander point instead.
        house.Doors[0].LockDoor(1);
        Demon demon = SpawnDemon(house.DemonMoveInsideLocation.transform.position);
        demon.GetComponent<DemonMoveV2>().InHouse = house;
        EngineLoop.Run(2);
        Assert.Equal(wander.transform.position, demon.GetComponent<NavMeshAgent>().destination);
    }

    [Fact]
    public void APlayerWhoseObjectIsGoneIsSkippedAndTheOthersAreStillSeen()
    {
        BuildWorld();
        BuildPlayer();
        // Two players stand on the same spot. One is destroyed while the wall still blocks sight.
        // When the wall is removed, only the remaining player ends up in the sight list, and the
        // destroyed one causes no failure.
        PlayerStatusHandler gone = BuildPlayer();
        Collider wall = BuildWall();
        DemonLook look = SpawnDemon(Vector3.zero).GetComponent<DemonLook>();
        EngineLoop.Step();
        Object.Destroy(gone.gameObject);
        EngineLoop.Step();
        wall.gameObject.SetActive(false);
        EngineLoop.Step();
        Assert.Single(look.PlayersInLOS);
    }

    [Fact]
    public void WhenTheChasedPlayersObjectIsGoneItGivesUpTheChaseAndWanders()
    {
        BuildWorld();
        GameObject wander = WanderPoint(new Vector3(-20, 0, 0));
        PlayerStatusHandler player = BuildPlayer();
        NavMeshAgent agent = SpawnDemon(Vector3.zero).GetComponent<NavMeshAgent>();
        // With no wall the first step chases the player. Once the player's object is destroyed,
        // Run(2) brings the agent back to the wander point.
        EngineLoop.Step();
        Assert.Equal(PlayerAt, agent.destination);
        Object.Destroy(player.gameObject);
        EngineLoop.Run(2);
        Assert.Equal(wander.transform.position, agent.destination);
    }

    [Fact]
    public void EveryPlayerInTheFieldLosesItsCoverWhenTheCandlesGoOut()
    {
        BuildWorld();
        PlayerStatusHandler[] players = { BuildPlayer(), BuildPlayer() };
        var candles = Wired.Fill(Make<TorchLitCandles>());
        candles.enabled = false;
        var field = Make<AntiDemonField>();
        field.TorchLitCandles = candles;
        // Both players are reported while the candles are lit, and again after they go out. The
        // assertion covers both, so clearing the flag for only one of them fails it.
        candles.candleOn();
        foreach (PlayerStatusHandler player in players)
            field.gameObject.SendMessage("OnTriggerStay", player.GetComponent<Collider>());
        candles.candleOff();
        foreach (PlayerStatusHandler player in players)
            field.gameObject.SendMessage("OnTriggerStay", player.GetComponent<Collider>());
        Assert.All(players, player => Assert.False(player.InAntiDemonField));
    }

    static GameObject WanderPoint(Vector3 at)
    {
        // The demon finds wander points by the DemonWanderPoint tag. The position given here is
        // what the tests compare with the agent's destination.
        var point = new GameObject("Wander point") { tag = "DemonWanderPoint" };
        point.transform.position = at;
        return point;
    }

    /// <summary>
    /// Reads the slider of the first HealthBar found. BuildWorld creates the only one and starts it
    /// at 1.
    /// </summary>
    static float Health() => Object.FindObjectOfType<HealthBar>().HealthSlider.value;

    /// <summary>
    /// The map scene's part: the game controller (difficulty 1, KILL_DEMON bonus, every player
    /// loaded), the weather clock, the help text, the health bar and the demon prefab.
    /// </summary>
    static void BuildWorld()
    {
        GameInputManager.InitializeDictionary();
        // The local player is marked loaded before the controller object is activated.
        PhotonNetwork.LocalPlayer.SetCustomProperties(new Hashtable { { "loaded", true } });
        var controllerObject = new GameObject("GameController");
        // The controller object stays inactive while its fields are set, so its startup code sees
        // the difficulty, bonus and menu already in place when it is switched on.
        controllerObject.SetActive(false);
        var controller = controllerObject.AddComponent<GameController>();
        controller.DefaultDifficulty = 1;
        controller.DefaultBonusObjective = BonusObjectiveEnum.KILL_DEMON;
        controller.Menu = Wired.Child("Menu", controllerObject.transform).gameObject;
        controllerObject.SetActive(true);
        Make<UniStormSystem>();
        Make<TextMeshProUGUI>("Help text").gameObject.AddComponent<HelpText>();
        var bar = Make<HealthBar>();
        bar.HealthSlider = Make<Slider>("Health", bar.transform);
        bar.HealthSlider.value = 1f;

        // This demon object is registered under the prefab path. The demon a test gets comes from
        // spawner.Demon, not from this object.
        var demon = new GameObject("Demon") { tag = "Demon" };
        demon.AddComponent<PhotonView>();
        demon.AddComponent<NavMeshAgent>();
        demon.AddComponent<CapsuleCollider>();
        demon.AddComponent<Demon>();
        demon.AddComponent<DemonLook>().Eyes = Wired.Child("Eyes", demon.transform).gameObject;
        demon.AddComponent<DemonMoveV2>();
        var model = Wired.Child("Model", demon.transform).gameObject;
        model.AddComponent<Animator>();
        model.AddComponent<DemonVisibility>();
        Resources.Register("prefabs/monster/Demon", demon);
        // One step lets the new objects start before a test adds its own.
        EngineLoop.Step();
    }

    /// <summary>
    /// Spawns at 22:00, leaves at 6:00; only the normal difficulty's chance can succeed.
    /// </summary>
    static DemonSpawner BuildSpawner(Vector3 at)
    {
        var spawner = Make<DemonSpawner>();
        spawner.SpawnTime = 22;
        spawner.DespawnTime = 6;
        spawner.EasySpawnChance = -1;
        spawner.NormalSpawnChance = 99;
        spawner.HardSpawnChance = -1;
        // A single spawn location makes the demon's starting spot, and its exit, the given
        // position.
        spawner.DemonSpawnLocations = new[] { new GameObject("Demon spawn") };
        spawner.DemonSpawnLocations[0].transform.position = at;
        return spawner;
    }

    static Demon SpawnDemon(Vector3 at)
    {
        // Every call makes a new spawner and sets the clock to 22:00. The step that follows
        // produces the demon at the given spot.
        DemonSpawner spawner = BuildSpawner(at);
        UniStormSystem.Instance.SetTime(22, 0);
        EngineLoop.Step();
        return spawner.Demon.GetComponent<Demon>();
    }

    /// <summary>
    /// A player at PlayerAt whose body the demon's sight ray hits.
    /// </summary>
    static PlayerStatusHandler BuildPlayer()
    {
        // The player is put on the Player layer at z 10. PlaceHit marks the body collider, and the
        // head child tagged EnemyLOSTarget sits 1 unit above it.
        var go = new GameObject("Player") { tag = "Player", layer = LayerMask.NameToLayer("Player") };
        go.transform.position = PlayerAt;
        go.AddComponent<PhotonView>();
        Physics.PlaceHit(go.AddComponent<CapsuleCollider>());
        var head = Wired.Child("Head", go.transform);
        head.gameObject.tag = "EnemyLOSTarget";
        head.position = PlayerAt + Vector3.up;
        return go.AddComponent<PlayerStatusHandler>();
    }

    /// <summary>
    /// A wall between the demon's spawn and the player, placed in the sight ray's way.
    /// </summary>
    static Collider BuildWall()
    {
        var wall = Make<BoxCollider>("Wall");
        // The wall is on the Wall layer at z 9.5, between the origin and the player at z 10. Tests
        // switch its object off and on to give or take away sight.
        wall.gameObject.layer = LayerMask.NameToLayer("Wall");
        wall.transform.position = new Vector3(0, 0, 9.5f);
        Physics.PlaceHit(wall);
        return wall;
    }

    /// <summary>
    /// A house at HouseAt with one closed door whose entry is at EntryAt.
    /// </summary>
    static House BuildHouse()
    {
        var go = new GameObject("House");
        // The house stays inactive while it is assembled, so OpenDoor and House start with the
        // door's Entry and Exit, and the inside spot, already set.
        go.SetActive(false);
        go.transform.position = HouseAt;
        var doorObject = Wired.Child("Door", go.transform).gameObject;
        doorObject.AddComponent<PhotonView>();
        doorObject.AddComponent<Examinable>();
        var door = Wired.Fill(doorObject.AddComponent<OpenDoor>(), "BarricadeItem");
        door.doorOpenType = DoorOpenMethod.Z_Mode;
        door.Entry.position = EntryAt;
        door.Exit.position = HouseAt;
        var house = go.AddComponent<House>();
        house.DemonMoveInsideLocation = Wired.Child("Inside", go.transform).gameObject;
        house.DemonMoveInsideLocation.transform.position = HouseAt - Vector3.forward * 2;
        go.SetActive(true);
        return house;
    }
}
