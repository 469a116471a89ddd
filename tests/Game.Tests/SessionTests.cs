/*
 * Drives the game scene end to end under a simulated engine loop. BuildScene assembles every
 * object the scene's components reach by field, name or tag, then activates them together. Tests
 * then either join a room or stay offline, and call StartGame to get through the load wait and
 * fetch the local character. After that they push keys with Tap or call component methods
 * directly, and assert on the controller, HUD, menus, tutorial and Photon custom properties. Each
 * test calls BuildScene before StartGame, so the shared fields are set fresh on each test's own
 * instance.
 */
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Lockpicking;
using Michsky.UI.Dark;
using Photon.Pun;
using Photon.Realtime;
using ProceduralWorlds.WaterSystem;
using TMPro;
using UniStorm;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The game scene's session, player, HUD, in-game menu and tutorial.
/// </summary>
public class SessionTests : GameTest
{
    /// <summary>
    /// Set by BuildScene and read by the tests' assertions; all of them stay null until BuildScene
    /// has run.
    /// </summary>
    GameObject scene, menu, journal;
    GameController controller;
    GameMenuManager menus;
    /// <summary>
    /// The first three are wired into the menu manager and the next three into the tutorial
    /// controller. pickupDialog is the pickup trigger's dialog. deathTutorialDialog is not assigned
    /// to any field; the death trigger names it by object name, so its name must stay
    /// "DeathTutorialDialog".
    /// </summary>
    ModalWindowManager exitDialog, deathDialog, escapeMenu, welcome, startingArea, night, pickupDialog, deathTutorialDialog;
    TutorialController tutorial;
    TutorialTrigger pickupTrigger;
    UniStormSystem sky;
    LoadingScreen loading;
    StaminaBar stamina;
    HealthBar health;
    EventTextHandler events;
    ItemHolder items;
    Button leaveButton;
    /// <summary>
    /// Fixed positions the assertions compare against: where a character appears, where a dead
    /// player is moved to, and where dropped items land.
    /// </summary>
    GameObject spawn, ghost, grave;

    // ---- the game scene as a test builds it ----

    T Add<T>(string name, Transform parent = null) where T : Component => Make<T>(name, parent ?? scene.transform);
    GameObject Child(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent ?? scene.transform);
        return go;
    }
    /// <summary>
    /// Each window is a bare ModalWindowManager on its own named child of the scene.
    /// </summary>
    ModalWindowManager Window(string name) => Add<ModalWindowManager>(name);

    /// <summary>Builds the game scene (kept parts from the menu first), then loads it as the engine does: every Awake, then the loop.</summary>
    void BuildScene(int defaultDifficulty = 0, bool alwaysNight = false, float? waterLevel = null)
    {
        // The input dictionary is filled before any component below can look up a key.
        GameInputManager.InitializeDictionary();
        loading = Make<LoadingScreen>("LoadingScreen");
        loading.Slider = Make<Slider>("Slider", loading.transform);
        loading.PercentageText = Make<TextMeshProUGUI>("Percentage", loading.transform);

        // The root is kept inactive while it is filled, so no child's Awake runs before every
        // reference below has been set.
        scene = new GameObject("Scene");
        scene.SetActive(false);
        menu = Child("Menu");
        controller = Add<GameController>("GameController");
        controller.Menu = menu;
        controller.DefaultDifficulty = defaultDifficulty;
        // The offline test expects this value written into the room's bonusObjective property.
        controller.DefaultBonusObjective = BonusObjectiveEnum.COINS;
        // With this on, the offline test expects the sky held at hour 22 with time flow disabled.
        controller.AlwaysNight = alwaysNight;
        sky = Add<UniStormSystem>("UniStorm");
        // Water is only created when a level is given. The drowning test uses 100, well above the
        // spawn's y of 0, so the player starts underwater.
        if (waterLevel.HasValue) Add<PWS_WaterSystem>("Water").SeaLevel = waterLevel.Value;
        spawn = Child("Spawn point");
        // The first test checks that the local character's x and z equal this (5, 7). The tutorial
        // test expects a hit during the tutorial to return the player here.
        spawn.transform.position = new Vector3(5, 0, 7);
        ghost = Child("GhostSpawn");
        // Both death tests expect the dead player moved to this point.
        ghost.transform.position = new Vector3(-50, 0, 0);
        grave = Child("GraveItemHolder");
        // The death test expects a dropped item to land within 0.001 of this point.
        grave.transform.position = new Vector3(0, 0, -30);
        var network = Add<GameNetworkManager>("Game Manager");
        // The network manager gets the same prefab that PlayerPrefab registers under its resource
        // path.
        network.playerPrefab = PlayerPrefab();
        network.SpawnLocation = spawn;
        leaveButton = Add<Button>("LeaveButton");
        // The leave test's "leave button" case clicks this button, which goes through the network
        // manager set here.
        leaveButton.gameObject.AddComponent<LeaveGame>().gameNetworkManager = network;

        menus = Add<GameMenuManager>("MenuManager");
        menus.gameObject.AddComponent<PhotonView>();
        journal = Child("Journal");
        // The journal is the panel manager's only panel; the journal test expects it active while
        // the journal shows and inactive once closed.
        var panels = menus.gameObject.AddComponent<MainPanelManager>();
        panels.panels.Add(new MainPanelManager.PanelItem { panelObject = journal });
        menus.JournalLayoutGroup = Add<HorizontalLayoutGroup>("Layout", journal.transform);
        menus.Journal = journal;
        menus.Settings = Child("Settings");
        menus.Menu = menu;
        menus.ExitDialogWindowManager = exitDialog = Window("ExitDialog");
        menus.DeathDialogWindowManager = deathDialog = Window("DeathDialog");
        menus.EscapeMenuManager = escapeMenu = Window("EscapeMenu");
        var puzzles = Add<PuzzleHolder>("PuzzleHolder");
        puzzles.Cipher = Add<Cipher>("Cipher", puzzles.transform);
        puzzles.Keyhole = Add<Keyhole>("Keyhole", puzzles.transform);

        tutorial = Add<TutorialController>("TutorialController");
        tutorial.Menu = menu;
        tutorial.WelcomeTutorial = welcome = Window("WelcomeTutorial");
        tutorial.StartingAreaTutorial = startingArea = Window("StartingAreaTutorial");
        tutorial.NightTutorial = night = Window("NightTutorial");
        pickupDialog = Window("PickupTutorialDialog");
        deathTutorialDialog = Window("DeathTutorialDialog");
        // Empty prerequisites let this tutorial open first. Its trigger collider is there for
        // OnTriggerEnter, which the tutorial test sends by hand rather than through physics.
        pickupTrigger = Add<TutorialTrigger>("PickupTutorial");
        pickupTrigger.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        pickupTrigger.TutorialName = "Pickup";
        pickupTrigger.TutorialDialog = pickupDialog;
        pickupTrigger.PrerequisiteTutorials = new List<string>();

        stamina = Add<StaminaBar>("StaminaBar");
        stamina.StaminaSlider = Add<Slider>("StaminaSlider", stamina.transform);
        // Starts full at 2. The sprint test expects 1 left after ten 0.1 s steps of sprinting,
        // which is a drain of 1 per second.
        stamina.StaminaSlider.maxValue = stamina.StaminaSlider.value = 2f;
        stamina.FillImage = Add<Image>("Fill", stamina.transform);
        // The sprint test expects the fill red once exhausted and green again after recovery.
        stamina.ExhaustedPercentage = 50f;
        stamina.NormalColour = Color.green;
        stamina.ExhaustedColour = Color.red;
        health = Add<HealthBar>("HealthBar");
        health.HealthSlider = Add<Slider>("HealthSlider", health.transform);
        // Full health is 1. Four demon hits leave 0.6, 0.2 or 0 by difficulty, which is 0.1, 0.2
        // and at least 0.25 per hit.
        health.HealthSlider.value = 1f;
        Add<PlayerBreathSlider>("BreathSlider").gameObject.AddComponent<Slider>().maxValue = 20f;
        events = Add<EventTextHandler>("EventText");
        events.TextComponent = events.gameObject.AddComponent<TextMeshProUGUI>();
        events.TimeToShow = 5f;
        Add<HelpText>("HelpText").gameObject.AddComponent<TextMeshProUGUI>();
        var recticle = Add<RecticleController>("Recticle");
        recticle.RegularRecticle = Child("Regular", recticle.transform);
        recticle.MoveItemRecticle = Child("MoveItem", recticle.transform);

        var camera = Add<Camera>("Main Camera");
        // The tag lets Camera.main find this camera. The crouch test reads its local y, and the
        // death test finds DeathView under it.
        camera.tag = "MainCamera";
        camera.gameObject.AddComponent<MoveWithMouse>();
        camera.gameObject.AddComponent<LookingAtItem>();
        // Starts hidden; the death test expects it active after Kill.
        Child("DeathView", camera.transform).SetActive(false);
        items = camera.gameObject.AddComponent<ItemHolder>();
        items.LeftArm = Arm("LeftArm", camera.transform);
        items.RightArm = Arm("RightArm", camera.transform);
        // Adds empty children under the camera, one per item name, each named Fake followed by
        // that name.
        foreach (string fake in ("DemonStaff RustyKey WoodKey GlassKey Book Torch BlazingTorch AnimalIDPotion RuneBook Mushroom1 Mushroom2 Mushroom3 Barricade " +
            "Note Candle ButtonClue HealthPotion DyeContainer PaintingItem Coin Lockpick WeightType1 WeightType2 WeightType3 WeightType4 WeightType5 WeightType6").Split(' '))
            Child("Fake" + fake, camera.transform);

        // Activating the root runs every Awake in the scene at once, after all fields are in
        // place.
        scene.SetActive(true);
    }

    GameObject Arm(string name, Transform parent)
    {
        // Each arm gets an Animator and a child tagged "hand" that carries a MeshRenderer.
        GameObject arm = Child(name, parent);
        arm.AddComponent<Animator>();
        GameObject hand = Child("fp_female_hand", arm.transform);
        hand.tag = "hand";
        hand.AddComponent<MeshRenderer>();
        return arm;
    }

    /// <summary>The character prefab, and the dead body prefab it leaves.</summary>
    GameObject PlayerPrefab()
    {
        var player = new GameObject("Player");
        // Kept inactive so the registered prefab's own components never run as a live object.
        player.SetActive(false);
        player.AddComponent<PhotonView>();
        player.AddComponent<CapsuleCollider>();
        player.AddComponent<CharacterController>();
        player.AddComponent<Animator>();
        player.AddComponent<PhotonPlayerManager>();
        player.AddComponent<Move>().groundCheck = Child("GroundCheck", player.transform).transform;
        player.AddComponent<PlayerStamina>();
        var status = player.AddComponent<PlayerStatusHandler>();
        player.AddComponent<PlayerBreathManager>();
        Appearance(player);
        Make<OtherPlayerItemHolder>("ItemHolder", player.transform);
        var crouchCheck = Make<PlayerCrouchCheck>("CrouchCheck", player.transform);
        // Euler(-90, 0, 0) turns local forward to world up, so the check looks upward from 1.8,
        // the standing height. The crouch test puts its ceiling 0.3 along this forward axis.
        crouchCheck.transform.localPosition = new Vector3(0, 1.8f, 0);
        crouchCheck.transform.localRotation = Quaternion.Euler(-90, 0, 0);
        status.DeathTutorial = Make<TutorialTrigger>("DeathTutorial", player.transform);
        status.DeathTutorial.TutorialName = "Death";
        // The dialog is found by this name, which matches the window BuildScene creates. The
        // "Pickup" prerequisite means this tutorial cannot show until the pickup tutorial is
        // completed.
        status.DeathTutorial.DialogName = "DeathTutorialDialog";
        status.DeathTutorial.PrerequisiteTutorials = new List<string> { "Pickup" };
        Resources.Register("prefabs/character/Player", player);

        // The body prefab shares the character's appearance setup. The death tests find the
        // instance as the only RandomAppearance without a PlayerStatusHandler.
        var body = new GameObject("DeadHuman");
        body.SetActive(false);
        body.AddComponent<PhotonView>();
        Appearance(body);
        Resources.Register("prefabs/character/DeadHuman", body);
        return player;
    }

    void Appearance(GameObject character)
    {
        // Gives one material, one colour and no hair objects, so any random pick resolves to
        // these. Two body objects start hidden; the death test expects the one at GenderInt shown
        // on the body.
        var look = character.AddComponent<RandomAppearance>();
        Material[] one = { new Material() };
        look.maleBodyMats = look.femaleBodyMats = look.maleHeadMats = look.femaleHeadMats = look.eyeMats = look.armMats = look.shirtMats = one;
        look.hairColours = look.shirtColours = new[] { Color.red };
        look.maleHairObjects = look.femaleHairObjects = new GameObject[0];
        look.bodyObjects = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            var body = Make<MeshRenderer>("Body" + i, character.transform);
            body.materials = new Material[4];
            // Each body gets a Wardrobe/Shirt/Shirt chain of children whose last child holds a
            // MeshRenderer.
            Child("Shirt", Child("Shirt", Child("Wardrobe", body.transform).transform).transform).AddComponent<MeshRenderer>();
            look.bodyObjects[i] = body.gameObject;
            body.gameObject.SetActive(false);
        }
    }

    /// <summary>Runs until the 5 second load wait is over and the game has started; returns the local character.</summary>
    GameObject StartGame()
    {
        // 53 steps of 0.1 s make 5.3 s of game time, just past the 5 s wait.
        EngineLoop.Run(53, 0.1f);
        Assert.True(controller.Started);
        return PhotonPlayerManager.LocalPlayerInstance;
    }

    static void Tap(KeyCode key)
    {
        // Holds the key for one 0.1 s step, so the game sees one press.
        Input.Press(key);
        EngineLoop.Step(0.1f);
        Input.Release(key);
    }

    static void JoinRoomWithAnotherPlayer(Hashtable roomProperties = null)
    {
        // The remote player joins without the "loaded" property, so the game cannot start until
        // that player loads or leaves.
        PhotonNetwork.ConnectUsingSettings();
        EngineLoop.Step();
        PhotonNetwork.CreateRoom("room", new RoomOptions { CustomRoomProperties = roomProperties });
        PhotonNetwork.AddRemotePlayer("Other");
        EngineLoop.Step();
    }

    // ---- session start ----

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void GameStartsOnceEveryPlayerHasLoadedOrLeft(bool otherLeaves)
    {
        // The room's difficulty of 2 is expected to win over the default of 0.
        JoinRoomWithAnotherPlayer(new Hashtable { { "difficulty", 2 } });
        BuildScene();
        // 6 s have passed, past the 5 s wait, but the start is still blocked by the other player.
        EngineLoop.Run(60, 0.1f);

        Assert.Equal(2, GameController.Difficulty);
        Assert.Equal(true, PhotonNetwork.LocalPlayer.CustomProperties["loaded"]);
        Assert.False(controller.Started);
        Assert.True(loading.gameObject.activeSelf);
        Assert.False(menu.activeSelf);
        Assert.Equal(UniStormSystem.EnableFeature.Disabled, sky.TimeFlow);
        GameObject player = PhotonPlayerManager.LocalPlayerInstance;
        Assert.True(player.GetComponent<PhotonView>().IsMine);
        Assert.Equal(new Vector2(5, 7), new Vector2(player.transform.position.x, player.transform.position.z));

        // Either branch stops the only other player from blocking the start.
        if (otherLeaves) PhotonNetwork.RemoveRemotePlayer(PhotonNetwork.PlayerListOthers[0]);
        else PhotonNetwork.PlayerListOthers[0].SetCustomProperties(new Hashtable { { "loaded", true } });
        EngineLoop.Step();
        Assert.True(controller.Started);
        Assert.False(loading.gameObject.activeSelf);
        Assert.True(menu.activeSelf);
        Assert.Equal(UniStormSystem.EnableFeature.Enabled, sky.TimeFlow);
    }

    [Fact]
    public void OfflineGameWritesItsDefaultsAndStaysAtNight()
    {
        // No room is joined first, so the scene is expected to go offline on its own.
        BuildScene(defaultDifficulty: 1, alwaysNight: true);
        Assert.True(PhotonNetwork.OfflineMode);
        Assert.Equal("offline", PhotonNetwork.CurrentRoom.Name);
        Assert.Equal(1, GameController.Difficulty);
        Hashtable room = PhotonNetwork.CurrentRoom.CustomProperties;
        Assert.Equal(0, room["renownGain"]);
        Assert.Equal(10, room["goldGain"]);
        Assert.Equal(BonusObjectiveEnum.COINS, room["bonusObjective"]);

        StartGame();
        // 60 more seconds pass and the hour is still 22, because time flow stays disabled.
        EngineLoop.Run(60, 1f);
        Assert.Equal(22, sky.Hour);
        Assert.Equal(UniStormSystem.EnableFeature.Disabled, sky.TimeFlow);
    }

    [Theory]
    [InlineData("leave button")]
    [InlineData("quit")]
    [InlineData("leave game")]
    public void LeavingTakesThePlayerBackToTheFirstScene(string how)
    {
        // Starting on scene 1 lets the test see the return to scene 0.
        SceneManager.LoadScene(1);
        JoinRoomWithAnotherPlayer();
        BuildScene();
        EngineLoop.Step();

        if (how == "leave button") leaveButton.onClick.Invoke();
        else if (how == "quit") menus.Quit();
        else menus.LeaveGame();
        EngineLoop.Run(3);

        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.True(controller == null);
        // After the local player quits, the remaining player is expected to become master client.
        if (how == "quit") Assert.Equal("Other", PhotonNetwork.MasterClient.NickName);
    }

    // ---- the player ----

    [Fact]
    public void PlayerWalksAndSprintsUntilOutOfStamina()
    {
        BuildScene();
        GameObject player = StartGame();
        Move move = player.GetComponent<Move>();

        float z = player.transform.position.z;
        Input.Press(KeyCode.W);
        EngineLoop.Run(10, 0.1f);
        // 1 s of walking covers 4 units, a walk speed of 4 per second.
        Assert.Equal(4f, player.transform.position.z - z, 3);

        z = player.transform.position.z;
        Input.Press(KeyCode.LeftShift);
        EngineLoop.Run(10, 0.1f);
        Assert.True(move.isSprinting);
        // Sprinting covers 6 units in 1 s.
        Assert.Equal(6f, player.transform.position.z - z, 3);
        Assert.Equal(1f, stamina.StaminaSlider.value, 3);

        // Stamina went from 2 to 1 after 1 s, so 1.5 s more drains it, and sprinting is expected
        // to stop on exhaustion.
        EngineLoop.Run(15, 0.1f);
        Assert.True(stamina.IsExhausted());
        Assert.False(move.isSprinting);
        Assert.Equal(Color.red, stamina.FillImage.color);

        Input.Release(KeyCode.LeftShift);
        Input.Release(KeyCode.W);
        // After the keys are released, the player is still exhausted at 1 s and has recovered by 2
        // s.
        EngineLoop.Run(10, 0.1f);
        Assert.True(stamina.IsExhausted());
        EngineLoop.Run(10, 0.1f);
        Assert.False(stamina.IsExhausted());
        Assert.Equal(Color.green, stamina.FillImage.color);
    }

    [Fact]
    public void PlayerCrouchesStaysDownUnderACeilingAndJumps()
    {
        BuildScene();
        GameObject player = StartGame();
        Move move = player.GetComponent<Move>();
        var body = player.GetComponent<CharacterController>();

        // C toggles the crouch; 2 s lets the height and camera settle at 1.35 and 1.
        Tap(KeyCode.C);
        EngineLoop.Run(20, 0.1f);
        Assert.True(move.isCrouched);
        Assert.Equal(1.35f, body.height, 2);
        Assert.Equal(1f, Camera.main.transform.localPosition.y, 2);

        var ceiling = Make<BoxCollider>("Ceiling", player.GetComponentInChildren<PlayerCrouchCheck>().transform);
        ceiling.transform.localPosition = new Vector3(0, 0, 0.3f);
        // PlaceHit makes the physics queries report this collider above the crouch check.
        Physics.PlaceHit(ceiling);
        Tap(KeyCode.Space);
        Assert.True(move.isCrouched);
        // The jump is refused under the ceiling: the player stays crouched and the vertical air
        // speed stays downward.
        Assert.True(move.moveAir.y < 0);

        Physics.ClearHits();
        Tap(KeyCode.C);
        EngineLoop.Run(20, 0.1f);
        Assert.False(move.isCrouched);
        Assert.Equal(1.8f, body.height, 2);

        float y = player.transform.position.y;
        Tap(KeyCode.Space);
        EngineLoop.Step(0.1f);
        // Standing again, a jump lifts the player more than 1 unit within the tap's step plus one
        // more step.
        Assert.True(player.transform.position.y > y + 1f);
    }

    [Fact]
    public void PlayerDrownsWhenOutOfAirUnderTheWater()
    {
        BuildScene(waterLevel: 100f);
        GameObject player = StartGame();
        var status = player.GetComponent<PlayerStatusHandler>();
        Assert.True(player.GetComponent<PlayerBreathManager>().checkDrowning);
        Assert.Equal("You are drowning!", events.GetText());
        Assert.True(Object.FindObjectOfType<PlayerBreathSlider>().gameObject.activeSelf);

        // The player is still alive after 14 s underwater and dead by 16 s.
        EngineLoop.Run(140, 0.1f);
        Assert.True(status.Alive);
        EngineLoop.Run(20, 0.1f);
        Assert.False(status.Alive);
        Assert.True(deathDialog.isOn);
    }

    [Theory]
    [InlineData(0, 0.6f)]
    [InlineData(1, 0.2f)]
    [InlineData(2, 0f)]
    public void DemonHitsTakeHealthByDifficulty(int difficulty, float left)
    {
        BuildScene(defaultDifficulty: difficulty);
        var status = StartGame().GetComponent<PlayerStatusHandler>();
        // Worked through for difficulty 1: 1 − 4 × 0.2 leaves 0.2, so the player lives.
        for (int i = 0; i < 4; i++) status.HitByDemon();
        Assert.Equal(left, health.HealthSlider.value, 3);
        Assert.Equal(left > 0, status.Alive);
    }

    [Fact]
    public void DeathDropsTheItemsMarksThePlayerDeadAndLeavesABody()
    {
        BuildScene();
        var key = Key();
        GameObject player = StartGame();
        var status = player.GetComponent<PlayerStatusHandler>();
        items.PickItem(key);
        Assert.Same(key, items.heldItem);
        Vector3 diedAt = player.transform.position;

        status.Kill();

        Assert.Empty(items.Inventory);
        Assert.Null(key.transform.parent);
        Assert.True(Vector3.Distance(grave.transform.position, key.transform.position) < 0.001f);
        Assert.False(status.Alive);
        // The dead player is expected to move to layer 8.
        Assert.Equal(8, player.layer);
        Assert.Equal(true, PhotonNetwork.LocalPlayer.CustomProperties["dead"]);
        RandomAppearance body = Object.FindObjectsOfType<RandomAppearance>().Single(a => a.GetComponent<PlayerStatusHandler>() == null);
        Assert.Equal(diedAt, body.transform.position);
        Assert.Equal(player.GetComponent<RandomAppearance>().GenderInt, body.GenderInt);
        Assert.True(body.bodyObjects[body.GenderInt].activeSelf);
        Assert.True(Camera.main.transform.Find("DeathView").gameObject.activeSelf);
        Assert.True(deathDialog.isOn);
        Assert.Equal(ghost.transform.position, player.transform.position);
    }

    [Fact]
    public void TheLastLivingPlayersDeathRunsThroughAndTheNextFrameIsTheFirstScene()
    {
        SceneManager.LoadScene(1);
        JoinRoomWithAnotherPlayer();
        // The other player is already loaded and dead, so the local death leaves nobody alive.
        PhotonNetwork.PlayerListOthers[0].SetCustomProperties(new Hashtable { { "loaded", true }, { "dead", true } });
        BuildScene();
        var key = Key();
        GameObject player = StartGame();
        items.PickItem(key);

        player.GetComponent<PlayerStatusHandler>().Kill();

        Assert.Empty(items.Inventory);
        Assert.Null(key.transform.parent);
        Assert.Single(Object.FindObjectsOfType<RandomAppearance>(), a => a.GetComponent<PlayerStatusHandler>() == null);
        Assert.Equal(ghost.transform.position, player.transform.position);
        // The body and move happen at once, but the scene change only lands on the next step.
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        EngineLoop.Step();
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.True(controller == null);
    }

    Item Key()
    {
        var key = Add<Item>("RustyKey");
        key.fakeItemName = "fakeRustyKey";
        // A fixed view ID of 900 gives the key a network identity without spawning it through
        // Photon.
        key.gameObject.AddComponent<PhotonView>().ViewID = 900;
        key.gameObject.AddComponent<NoAction>();
        key.gameObject.AddComponent<Rigidbody>();
        key.gameObject.AddComponent<BoxCollider>();
        key.gameObject.AddComponent<MyPUNTransformView>();
        return key;
    }

    // ---- the in-game menu ----

    [Fact]
    public void JournalKeyOpensAndClosesTheJournalAndEscapeOpensTheMenu()
    {
        BuildScene();
        StartGame();
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

        Tap(KeyCode.J);
        // J opens the journal, hides the menu and frees the cursor.
        Assert.True(menus.JournalShowing);
        Assert.True(journal.activeSelf);
        Assert.True(Cursor.visible);
        Assert.False(menu.activeSelf);
        // While the journal is open, neither Escape nor ShowExitDialog is expected to open a
        // window.
        Tap(KeyCode.Escape);
        menus.ShowExitDialog();
        Assert.False(escapeMenu.isOn || exitDialog.isOn);

        Tap(KeyCode.J);
        Assert.False(menus.JournalShowing);
        Assert.False(journal.activeSelf);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.True(menu.activeSelf);

        // With the escape menu open, J is expected not to open the journal.
        Tap(KeyCode.Escape);
        Assert.True(escapeMenu.isOn);
        Tap(KeyCode.J);
        Assert.False(menus.JournalShowing);
        menus.CloseEscapeWindow();

        menus.ShowExitDialog();
        Assert.True(exitDialog.isOn);
        menus.CloseExitDialog();
        menus.ShowDeathDialog();
        Assert.True(deathDialog.isOn);
        Assert.True(Cursor.visible);
    }

    // ---- the tutorial ----

    [Fact]
    public void TutorialShowsItsWindowsInTurnAndTriggersAfterTheirPrerequisites()
    {
        // The property is set before the scene is built, so the tutorial is active from the start.
        PhotonNetwork.LocalPlayer.SetCustomProperties(new Hashtable { { "tutorialActive", true } });
        BuildScene();
        GameObject player = StartGame();
        Assert.True(welcome.isOn);
        Assert.False(startingArea.isOn);
        // Movement stays disabled while the welcome window is up.
        Assert.True(player.GetComponent<Move>().IsMoveDisabled());
        tutorial.TutorialWindowClosed();
        // The next window only appears after a step.
        EngineLoop.Step();
        Assert.True(startingArea.isOn);
        tutorial.TutorialWindowClosed();

        var status = player.GetComponent<PlayerStatusHandler>();
        player.transform.position = new Vector3(20, 0, 20);
        // During the tutorial a demon hit does not kill: the player goes back to spawn, the hour
        // is reset to 9 and health stays full. The death tutorial stays closed because Pickup is
        // not done yet.
        status.HitByDemon();
        Assert.False(deathTutorialDialog.isOn);
        Assert.Equal(spawn.transform.position, player.transform.position);
        Assert.Equal(9, sky.Hour);
        Assert.Equal(1f, health.HealthSlider.value);

        pickupTrigger.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        Assert.True(pickupDialog.isOn);
        tutorial.TutorialWindowClosed();
        // A completed tutorial does not open again on a second entry.
        pickupTrigger.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        Assert.False(tutorial.TutorialWindowShowing);

        // With Pickup done, the next hit opens the death tutorial, and completions are kept in
        // that order.
        status.HitByDemon();
        Assert.True(deathTutorialDialog.isOn);
        Assert.Equal(new[] { "Pickup", "Death" }, tutorial.CompletedTutorials);
        tutorial.TutorialWindowClosed();

        // Setting the time to 16:30 opens the night tutorial on the next step.
        sky.SetTime(16, 30);
        EngineLoop.Step();
        Assert.True(night.isOn);
    }
}
