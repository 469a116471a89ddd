/*
 * Builds a playable scene and drives it as a player would. PlayerSceneTest creates the shared UI,
 * the fake held-item objects and a networked player whose camera carries LookingAtItem and
 * ItemHolder. It also offers builders for networked props, and input helpers that place a single
 * physics hit and step the engine loop. IslandTests uses them to run the island spawners, the
 * lighthouse symbol door with its golem and clue puzzles, and the rising water with its lever.
 * Spawner setups are wired while their parent is inactive, then activated and stepped once so
 * every spawner runs with all its fields set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lockpicking;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ProceduralWorlds.WaterSystem;
using UnityEngine.Localization;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// A game scene's shared parts (help and event text, hold slider, reticle, puzzle holder, menu,
/// score, exit) and a local player who looks with LookingAtItem and holds items with ItemHolder.
/// </summary>
public abstract class PlayerSceneTest : GameTest
{
    /// <summary>
    /// Each name becomes a root object with a Torchelight; the clue and note children added below
    /// are parented by finding these objects by name, so this loop must run first.
    /// </summary>
    static readonly string[] Fakes = { "FakeDemonStaff", "FakeRustyKey", "FakeWoodKey", "FakeGlassKey", "FakeBook", "FakeTorch",
        "FakeBlazingTorch", "FakeAnimalIDPotion", "FakeRuneBook", "FakeMushroom1", "FakeMushroom2", "FakeMushroom3", "FakeBarricade",
        "FakeNote", "FakeCandle", "FakeButtonClue", "FakeHealthPotion", "FakeDyeContainer", "FakePaintingItem", "FakeCoin", "FakeLockpick",
        "FakeWeightType1", "FakeWeightType2", "FakeWeightType3", "FakeWeightType4", "FakeWeightType5", "FakeWeightType6" };
    /// <summary>
    /// Each View call takes the next ID, so every networked object a test builds gets its own
    /// PhotonView ID.
    /// </summary>
    int nextViewId = 900;
    protected readonly GameObject Player, SpawnPoint;
    protected readonly EventTextHandler Events;
    protected readonly PuzzleHolder Puzzles;
    protected readonly TextMeshProUGUI Help;

    protected PlayerSceneTest(int difficulty)
    {
        // Offline mode with a joined room gives the spawners a current room whose custom
        // properties they write, as the island test reads back its "monster" entry.
        PhotonNetwork.OfflineMode = true;
        PhotonNetwork.CreateRoom("test");
        // Set before any spawner or puzzle component exists; the hard water test overrides it
        // before building its own objects.
        GameController.Difficulty = difficulty;
        GameInputManager.InitializeDictionary();
        Help = Go("Help", null, typeof(TextMeshProUGUI), typeof(HelpText)).GetComponent<TextMeshProUGUI>();
        Events = Make<EventTextHandler>();
        Events.TextComponent = Events.gameObject.AddComponent<TextMeshProUGUI>();
        // A long display time so the last event text is still there when a test reads it after
        // running the loop for many seconds.
        Events.TimeToShow = 1000;
        Go("Value", Go("Hold", null, typeof(Slider), typeof(HoldForActionSlider)).transform, typeof(TextMeshProUGUI));
        var reticle = Make<RecticleController>();
        reticle.RegularRecticle = Go("Regular");
        reticle.MoveItemRecticle = Go("Move");
        Puzzles = Make<PuzzleHolder>();
        Puzzles.Cipher = Make<Cipher>();
        Puzzles.Keyhole = Make<Keyhole>();
        // Menu, score and exit components exist in the scene but are disabled, so their own
        // updates do not run on each step.
        Make<GameMenuManager>().enabled = false;
        Make<GameScoreManager>().enabled = false;
        Make<ExitGame>().enabled = false;
        foreach (string fake in Fakes) Go(fake, null, typeof(Torchelight));
        Go("CipherPaperClue", GameObject.Find("FakeButtonClue").transform, typeof(Renderer));
        Go("Text", GameObject.Find("FakeNote").transform, typeof(TextMeshPro));
        SpawnPoint = Go("Spawn point");
        // Placed away from the origin, where the player starts, so the golem test can tell a
        // respawn from the starting position.
        SpawnPoint.transform.position = new Vector3(50, 0, 0);

        // The player is networked through View; the golem test places a physics hit on this
        // CapsuleCollider.
        Player = View(Go("Player", null, typeof(CapsuleCollider), typeof(CharacterController), typeof(Animator)));
        Player.AddComponent<PhotonPlayerManager>();
        Player.AddComponent<PlayerStatusHandler>();
        Go("GroundCheck", Player.transform);
        Go("LOSTarget", Go("Base HumanPelvis", Go("BoneRoot", Player.transform).transform).transform);
        Make<OtherPlayerItemHolder>(null, Player.transform);
        Make<OtherPlayerLightHolder>(null, Player.transform);
        var eyes = Go("Camera", Player.transform, typeof(Camera), typeof(MoveWithMouse), typeof(LookingAtItem));
        eyes.tag = "MainCamera";
        var holder = eyes.AddComponent<ItemHolder>();
        holder.LeftArm = Go("LeftArm", eyes.transform, typeof(Animator));
        holder.RightArm = Go("RightArm", eyes.transform, typeof(Animator));
        Go("fp_female_hand", holder.LeftArm.transform, typeof(Renderer));
        Go("fp_female_hand", holder.RightArm.transform, typeof(Renderer));
    }

    /// <summary>
    /// Creates a named object, parents it if a parent is given and adds the components in the given
    /// order; with no components it is an empty marker such as the spawn point.
    /// </summary>
    protected static GameObject Go(string name, Transform parent = null, params Type[] components)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    protected GameObject View(GameObject go)
    {
        // Increments after use: the first object gets 900, the next 901, and so on for the life of
        // this test instance.
        go.AddComponent<PhotonView>().ViewID = nextViewId++;
        return go;
    }

    /// <summary>A networked scene object the player can look at, with the given components.</summary>
    protected GameObject Thing(string name, Transform parent = null, params Type[] components) =>
        View(Go(name, parent, new[] { typeof(BoxCollider), typeof(Examinable), typeof(AudioSource) }.Concat(components).ToArray()));

    /// <summary>
    /// Builds a door on a networked Thing, wiring its audio source, an examinable barricade outline
    /// child and one leaf child used as both door object and pivot.
    /// </summary>
    protected OpenDoor Door(string name, Transform parent = null)
    {
        var door = Thing(name, parent).AddComponent<OpenDoor>();
        door.audioSource = door.GetComponent<AudioSource>();
        door.BarricadeOutline = Go("Outline", door.transform, typeof(Examinable)).GetComponent<Examinable>();
        door.doorObj = door.pivot = Go("Leaf", door.transform);
        return door;
    }

    protected HideableItem Hideable(string name, Transform parent = null) => View(Go(name, parent)).AddComponent<HideableItem>();

    /// <summary>
    /// Names get the index appended, so Hideables(2, "Note") makes Note0 and Note1; a count of 0
    /// gives an empty list.
    /// </summary>
    protected List<HideableItem> Hideables(int count, string name, Transform parent = null) =>
        Enumerable.Range(0, count).Select(i => Hideable(name + i, parent)).ToList();

    /// <summary>An item that can be picked up, held as the named fake item.</summary>
    protected Item MakeItem(string name, string fakeItemName, params Type[] components)
    {
        // Every item is networked and carries a box collider, rigidbody, MyPUNTransformView and
        // NoAction, followed by any extra components the caller names.
        var go = View(Go(name, null, new[] { typeof(BoxCollider), typeof(Rigidbody), typeof(MyPUNTransformView), typeof(NoAction) }.Concat(components).ToArray()));
        var item = go.AddComponent<Item>();
        item.fakeItemName = fakeItemName;
        // The object's name doubles as the key into the Game localization table.
        item.itemNameString = new LocalizedString("Game", name);
        return item;
    }

    /// <summary>A chest holding a door symbol clue.</summary>
    protected T ClueChest<T>(string name) where T : Component
    {
        // The chest is an examinable Thing with an animator; its clue is a pickable item with a
        // ButtonClue whose renderer sits on the clue itself.
        var chest = Thing(name, null, typeof(Animator)).AddComponent<T>();
        var clue = MakeItem(name + " clue", "fakeButtonClue", typeof(ButtonClue));
        clue.GetComponent<ButtonClue>().ClueRenderer = clue.gameObject.AddComponent<Renderer>();
        // Set by reflection, so T must declare a public field named Contains that accepts an Item;
        // otherwise GetField returns null and this line throws.
        typeof(T).GetField("Contains").SetValue(chest, clue);
        return chest;
    }

    /// <summary>The player turns to the object: the view ray now hits its collider.</summary>
    protected static void Look(Component target)
    {
        // Clearing first means only the target's collider is hit; a null target leaves no hit, so
        // the player looks at nothing. The step lets the scene react to the new view.
        Physics.ClearHits();
        if (target != null) Physics.PlaceHit(target.GetComponent<Collider>());
        EngineLoop.Step();
    }

    /// <summary>
    /// Presses for one step and releases for the next, so the press and the release each land in a
    /// separate frame; a held key is driven by hand instead, as in the candle test.
    /// </summary>
    protected static void Tap(KeyCode key)
    {
        Input.Press(key);
        EngineLoop.Step();
        Input.Release(key);
        EngineLoop.Step();
    }

    protected static void Use(Component target)
    {
        Look(target);
        Tap(KeyCode.E);
    }

    /// <summary>
    /// Differs from Use only by the key: F instead of E.
    /// </summary>
    protected static void Pickup(Item item)
    {
        Look(item);
        Tap(KeyCode.F);
    }

    /// <summary>
    /// Reads activeSelf, the object's own flag, so an object counts as shown even under an inactive
    /// parent.
    /// </summary>
    protected static bool Shown(Component c) => c.gameObject.activeSelf;
}

public class IslandTests : PlayerSceneTest
{
    /// <summary>
    /// Difficulty 0; the comments below call this Easy, and the hard water test switches to 2.
    /// </summary>
    public IslandTests() : base(0) { }

    [Fact]
    public void IslandSetupRunsEverySpawnerOnce()
    {
        // Registered as a prefab so spawners can instantiate it; each copy is named Book(Clone),
        // which the test counts.
        Resources.Register("prefabs/items/books/Book", View(Go("Book")));
        var map = View(Go("Island map"));
        // Kept inactive while every spawner's fields are wired, so none of them runs on a
        // half-built map; activation and one step below run them all together.
        map.SetActive(false);
        var keys = map.AddComponent<HiddenKeyPuzzleSpawner>();
        keys.EasyKeys = Hideables(2, "Easy key");
        keys.NormalKeys = Hideables(1, "Normal key");
        keys.HardKeys = Hideables(1, "Hard key");
        keys.BookClue = Hideable("Key book");
        var animals = map.AddComponent<TowerAnimalSpawner>();
        animals.Pig = Hideable("Pig"); animals.Sheep = Hideable("Sheep"); animals.Cow = Hideable("Cow"); animals.Chicken = Hideable("Chicken");
        animals.EscapedPig = Hideable("Escaped pig"); animals.EscapedSheep = Hideable("Escaped sheep");
        animals.EscapedCow = Hideable("Escaped cow"); animals.EscapedChicken = Hideable("Escaped chicken");
        animals.Meat = Hideable("Meat");
        animals.BookClue = Hideable("Animal book");
        animals.Keys = Hideables(2, "Tower key");
        var mimics = map.AddComponent<MimicPuzzleSpawner>();
        // Each mimic pair is a hideable with its own mimic and chest hideable children, so a pair
        // can be hidden whole or show only one of the two.
        MimicAndChest Mimic(string name, MimicStyle style)
        {
            var pair = Hideable(name).gameObject.AddComponent<MimicAndChest>();
            pair.Mimic = Hideable("Mimic", pair.transform);
            pair.Chest = Hideable("Chest", pair.transform);
            pair.MimicStyle = style;
            return pair;
        }
        mimics.PlainMimics = new List<MimicAndChest> { Mimic("Plain 1", MimicStyle.PLAIN), Mimic("Plain 2", MimicStyle.PLAIN) };
        mimics.OrnateMimics = new List<MimicAndChest> { Mimic("Ornate", MimicStyle.ORNATE) };
        // Two plain pairs and one ornate pair, three in all, for the Single checks below.
        var allMimics = mimics.PlainMimics.Concat(mimics.OrnateMimics).ToList();
        mimics.BookClue = Hideable("Mimic book");
        mimics.NotesContainer = Go("Notes");
        Hideables(2, "Note", mimics.NotesContainer.transform);
        var drops = map.AddComponent<MonsterDropChestPuzzleSpawner>();
        drops.Chest = Thing("Drop chest", null, typeof(Animator)).AddComponent<DescriptionOnlyChest>();
        drops.Book = Hideable("Drop book");
        drops.Bone = Hideable("Bone"); drops.Dirt = Hideable("Dirt"); drops.Horn = Hideable("Horn");
        map.AddComponent<AlchoholClueSpawner>();
        map.AddComponent<ScratchesClueSpawner>();
        map.AddComponent<ActingStrangeClueSpawner>().Clues = Hideables(2, "Strange");
        map.AddComponent<BehaviourPuzzle>();
        map.AddComponent<MonsterSpawner>();
        map.AddComponent<IslandMapPuzzleSpawner>();
        // Four hideable keys across the three levels, and two tower keys; exactly one of each set
        // is expected to stay shown.
        var allKeys = keys.EasyKeys.Concat(keys.NormalKeys).Concat(keys.HardKeys).ToList();
        var towerKeys = animals.Keys.ToList();
        map.SetActive(true);
        EngineLoop.Step();

        // The monster the spawner chose decides the rest: its name is stored in the room, the
        // animal it eats is the one figure hidden, and its leave-behind is the only evidence
        // shown.
        IMonster monster = MonsterSpawner.currentMonster;
        Assert.Equal(monster.GetName(), PhotonNetwork.CurrentRoom.CustomProperties["monster"]);
        Assert.Single(allKeys, Shown);
        Assert.Single(towerKeys, Shown);
        var figures = new Dictionary<AnimalEnum, HideableItem> { { AnimalEnum.PIG, animals.Pig }, { AnimalEnum.SHEEP, animals.Sheep }, { AnimalEnum.COW, animals.Cow }, { AnimalEnum.CHICKEN, animals.Chicken } };
        Assert.Equal(figures.Keys.Where(a => a != monster.GetEats()), figures.Keys.Where(a => Shown(figures[a])));
        Assert.False(Shown(animals.Meat));
        // Easy: one plain chest is real, the other plain pair is gone and the ornate one is a mimic.
        Assert.Single(allMimics, m => Shown(m) && Shown(m.Chest) && !Shown(m.Mimic));
        Assert.Single(allMimics, m => !Shown(m));
        Assert.True(Shown(mimics.OrnateMimics[0].Mimic) && !Shown(mimics.OrnateMimics[0].Chest));
        var evidence = new Dictionary<LeaveBehindEnum, HideableItem> { { LeaveBehindEnum.BONE, drops.Bone }, { LeaveBehindEnum.DIRT, drops.Dirt }, { LeaveBehindEnum.HORN, drops.Horn } };
        Assert.Equal(evidence.Keys.Where(e => e == monster.GetLeavesBehind()), evidence.Keys.Where(e => Shown(evidence[e])));
        // Four Book copies after the first run; the same count after the second run shows nothing
        // more was spawned.
        Assert.Equal(4, Object.FindObjectsOfType<PhotonView>().Count(v => v.name == "Book(Clone)"));

        // A second start in a room that already has its monster makes nothing more.
        allKeys.ForEach(k => k.ShowRPC());
        // All keys were just shown, so a second run that hid keys again would fail the check
        // below. Destroying and stepping before re-adding lets the removal finish, and the new
        // component then runs in a room that already holds a monster.
        Object.Destroy(map.GetComponent<IslandMapPuzzleSpawner>());
        EngineLoop.Step();
        map.AddComponent<IslandMapPuzzleSpawner>();
        EngineLoop.Step();
        Assert.Same(monster, MonsterSpawner.currentMonster);
        Assert.All(allKeys, k => Assert.True(Shown(k)));
        Assert.Equal(4, Object.FindObjectsOfType<PhotonView>().Count(v => v.name == "Book(Clone)"));
    }

    /// <summary>
    /// The nine door symbols; each is both a button's object name and its ClueName, and is the key
    /// looked up in LighthouseDoorPuzzleSpawner.CluesDictionary.
    /// </summary>
    static readonly string[] Symbols = { "Cross", "Flower", "LongLeaf", "Moon", "Person", "Star", "Triangle", "BigLeaf", "Sun" };
    /// <summary>
    /// Filled by BuildLighthouse for the test that calls it; xUnit builds a new class instance per
    /// test, so these do not carry over between tests.
    /// </summary>
    LighthouseDoorControls controls;
    Dictionary<string, LightHouseDoorButton> buttons;
    LighthouseDoorConfirmButton confirm;
    OpenDoor door;
    RockMonster golem;
    RockMonsterOffButton offButton;
    List<BurnCandlePuzzle> candlePuzzles;
    WeightPuzzle weights;
    List<ButtonClue> clues;

    /// <summary>The lighthouse: the symbol door with its golem, and the four puzzles that hold its clues.</summary>
    void BuildLighthouse()
    {
        // Every button gets a ButtonInner renderer child; the spawner is handed these renderers,
        // found again by that name.
        Renderer Inner(GameObject button) => Go("ButtonInner", button.transform, typeof(Renderer)).GetComponent<Renderer>();
        // The dictionary is static, so it is cleared first or entries from an earlier test's
        // spawner would remain and break the Single lookups in ClueSymbols.
        LighthouseDoorPuzzleSpawner.CluesDictionary.Clear();
        var panel = View(Go("Door panel", null, typeof(AudioSource)));
        // Inactive until the door and golem are assigned below, so the controls do not start
        // without them.
        panel.SetActive(false);
        buttons = Symbols.ToDictionary(s => s, s =>
        {
            var button = Thing(s, panel.transform, typeof(Animator));
            Inner(button);
            var b = button.AddComponent<LightHouseDoorButton>();
            b.ClueName = s;
            return b;
        });
        var confirmObject = Thing("Confirm", panel.transform, typeof(Animator));
        Inner(confirmObject);
        confirm = confirmObject.AddComponent<LighthouseDoorConfirmButton>();
        controls = panel.AddComponent<LighthouseDoorControls>();
        // Starts disabled; the wrong-code test expects it enabled after a wrong entry and disabled
        // again after the golem's attack.
        controls.BlockingCollider = Go("Blocker", null, typeof(BoxCollider)).GetComponent<BoxCollider>();
        controls.BlockingCollider.enabled = false;
        door = Door("Lighthouse door");
        door.isLocked = true;
        var golemObject = View(Go("Golem", null, typeof(Animator), typeof(AudioSource), typeof(UnityEngine.AI.NavMeshAgent), typeof(RFX4_CameraShake)));
        golemObject.GetComponent<RFX4_CameraShake>().enabled = false;
        golem = golemObject.AddComponent<RockMonster>();
        golem.Animator = golem.GetComponent<Animator>();
        golem.AudioSource = golem.GetComponent<AudioSource>();
        golem.NavMeshAgent = golem.GetComponent<UnityEngine.AI.NavMeshAgent>();
        golem.LaserStartPoint = Go("Eye", golem.transform);
        // The eye sits ten units from the origin, away from where the player stands.
        golem.LaserStartPoint.transform.position = new Vector3(0, 0, 10);
        golem.LaserEffect = Go("Laser");
        golem.LaserEffect.SetActive(false);
        golem.LaserEffect.AddComponent<RockMonsterPlayerHit>();
        Go("Ray", golem.LaserEffect.transform, typeof(RFX4_RaycastCollision));
        Resources.Register("laser", golem.LaserEffect);
        // Attack after 10 seconds, self-destruct after 120 on this difficulty: the golem tests run
        // 130 seconds to pass the self-destruct and 10 seconds to see an attack.
        golem.TimeToAttack = 10;
        golem.EasySelfDestructTime = 120;
        controls.Door = door;
        controls.RockMonster = golem;
        panel.SetActive(true);
        var off = Thing("Golem off", null, typeof(Animator));
        Inner(off);
        offButton = off.AddComponent<RockMonsterOffButton>();
        offButton.RockMonster = golem;

        // The weight puzzle's cheese, jar and sack props are registered as prefabs; the weights
        // test counts Cheese(Clone) copies.
        foreach (string prop in new[] { "Cheese", "HalfCheese", "FullJar", "HalfJar", "FullSack", "HalfSack", "QuarterSack" })
            Resources.Register("prefabs/puzzles/" + prop, View(Go(prop)));
        var lighthouse = View(Go("Lighthouse"));
        // Every lighthouse spawner is added while this object is inactive and runs on the single
        // step after activation.
        lighthouse.SetActive(false);
        var spawner = lighthouse.AddComponent<LighthouseDoorPuzzleSpawner>();
        spawner.ButtonRenderers = buttons.Values.Select(b => b.transform.Find("ButtonInner").GetComponent<Renderer>()).ToArray();
        spawner.ConfirmButtonRenderer = confirm.transform.Find("ButtonInner").GetComponent<Renderer>();
        // Every public Texture field gets its own new Texture, so each symbol's texture is a
        // distinct object and a clue's texture matches one dictionary entry.
        foreach (var field in typeof(LighthouseDoorPuzzleSpawner).GetFields().Where(f => f.FieldType == typeof(Texture)))
            field.SetValue(spawner, new Texture());

        candlePuzzles = new List<BurnCandlePuzzle>();
        // Two candle puzzles of three holders each; the candle test expects exactly one of the two
        // to be shown after spawning, and only the shown one adds a clue.
        for (int p = 0; p < 2; p++)
        {
            var puzzle = View(Go("Candles " + p)).AddComponent<BurnCandlePuzzle>();
            puzzle.Chest = ClueChest<AutoOpenChest>("Candle chest " + p);
            puzzle.Candles = Enumerable.Range(0, 3).Select(i =>
            {
                var holder = Thing("Holder " + i, puzzle.transform, typeof(HoldToActivate)).AddComponent<TorchLitCandles>();
                // Half a second of holding lights a candle; the candle test holds E for 0.6
                // seconds to pass it.
                holder.GetComponent<HoldToActivate>().TimeToHold = 0.5f;
                holder.candleFire = Go("Fire", holder.transform);
                holder.candleFlame = Go("Flame", holder.transform);
                holder.Light = Go("Light", holder.transform);
                holder.candleShaft = Go("Shaft", holder.transform);
                // Holders start empty, so the test must place a candle in each before lighting.
                holder.HasCandle = false;
                return holder;
            }).ToList();
            candlePuzzles.Add(puzzle);
        }
        lighthouse.AddComponent<CandlePuzzleSpawner>().Puzzles = candlePuzzles.ToList();

        weights = Go("Scales").AddComponent<WeightPuzzle>();
        weights.Chest = ClueChest<AutoOpenChest>("Weight chest");
        weights.WeightButtons = Enumerable.Range(0, 3).Select(i =>
        {
            var button = Thing("Scale " + i).AddComponent<WeightButton>();
            // Each scale has six spots, for weights 1 to 6.
            button.WeightLocations = Enumerable.Range(1, 6).Select(w =>
            {
                var spot = Go("Spot " + w, button.transform).AddComponent<Weight>();
                spot.weight = w;
                return spot;
            }).ToList();
            return button;
        }).ToList();
        var weightSpawner = lighthouse.AddComponent<WeightPuzzleSpawner>();
        weightSpawner.Chest = weights.Chest;
        weightSpawner.EasyWeightPuzzle = weights;
        // Nine whole-cheese spots cover the largest possible target: light weight 3 plus heavy 6
        // makes 9, and the weights test expects targets[0] cheeses.
        weightSpawner.WholeCheeseSpawns = Hideables(9, "Cheese spot");
        weightSpawner.HalfCheeseSpawns = Hideables(1, "Half cheese spot");
        weightSpawner.JarSpawns = Hideables(5, "Jar spot");
        weightSpawner.SackSpawns = Hideables(3, "Sack spot");
        weightSpawner.NormalWeights = Enumerable.Range(1, 6).Select(w =>
        {
            var item = MakeItem("Weight " + w, "fakeWeightType" + w, typeof(HideableItem), typeof(Weight));
            item.GetComponent<Weight>().weight = w;
            return item.GetComponent<HideableItem>();
        }).ToList();
        // Hard weights and single notes are left empty; only the easy weight note is given.
        weightSpawner.HardWeights = new List<HideableItem>();
        weightSpawner.EasyNote = Note("Weight note");
        weightSpawner.SingleNotes = new List<NoteTextHandler>();

        var chestSpawner = lighthouse.AddComponent<SimpleChestSpawner>();
        chestSpawner.Chest = ClueChest<ChestInteraction>("Key chest");
        Go("Container", chestSpawner.Chest.transform, typeof(ChestItemContainer));
        // Two networked keys per level, each with a Key component.
        List<HideableItem> Keys(string name) => Enumerable.Range(0, 2).Select(i => View(Go(name + i, null, typeof(Key))).AddComponent<HideableItem>()).ToList();
        chestSpawner.EasyKeys = Keys("Easy key");
        chestSpawner.NormalKeys = Keys("Normal key");
        chestSpawner.HardKeys = Keys("Hard key");
        chestSpawner.EasyClue = Note("Easy clue").GetComponent<HideableItem>();
        chestSpawner.NormalClue = Note("Normal clue").GetComponent<HideableItem>();
        chestSpawner.HardClue = Note("Hard clue").GetComponent<HideableItem>();
        var paper = MakeItem("Paper clue", "fakeButtonClue", typeof(ButtonClue)).GetComponent<ButtonClue>();
        paper.ClueRenderer = paper.gameObject.AddComponent<Renderer>();
        lighthouse.AddComponent<SimpleButtonClueSpawner>().ButtonClue = paper;
        lighthouse.SetActive(true);
        // One step runs all the lighthouse spawners.
        EngineLoop.Step();

        // Paper, weight chest and key chest clues always count; only the shown candle puzzle's
        // chest adds a fourth, giving the four symbols of the code.
        clues = new List<ButtonClue> { paper, weights.Chest.Contains.GetComponent<ButtonClue>(), chestSpawner.Chest.Contains.GetComponent<ButtonClue>() };
        clues.AddRange(candlePuzzles.Where(Shown).Select(p => p.Chest.Contains.GetComponent<ButtonClue>()));
    }

    NoteTextHandler Note(string name)
    {
        // A hideable note with a TextMeshPro child named Text to hold its wording.
        var note = Hideable(name).gameObject.AddComponent<NoteTextHandler>();
        Go("Text", note.transform, typeof(TextMeshPro));
        return note;
    }

    /// <summary>The symbols the four clues show, read as a player would match them to the buttons.</summary>
    List<string> ClueSymbols() =>
        clues.Select(c => LighthouseDoorPuzzleSpawner.CluesDictionary.Single(kv => kv.Value == c.ClueTexture).Key).ToList();

    /// <summary>
    /// Presses each symbol button in turn by looking at it and tapping E, then the confirm button;
    /// the buttons' own state decides whether the code was right.
    /// </summary>
    void EnterCode(IEnumerable<string> symbols)
    {
        foreach (string symbol in symbols) Use(buttons[symbol]);
        Use(confirm);
    }

    [Fact]
    public void RightSymbolsOpenTheDoorAndTheOffButtonStopsTheGolem()
    {
        BuildLighthouse();
        // ClueSymbols maps each clue's texture back to the one symbol whose dictionary texture is
        // the same; Single throws if a clue matches no symbol or more than one.
        List<string> code = ClueSymbols();
        Assert.Equal(4, code.Distinct().Count());
        // The buttons flagged correct must be exactly the clue symbols, compared sorted since the
        // flags carry no order.
        Assert.Equal(code.OrderBy(s => s), buttons.Values.Where(b => b.isCorrect).Select(b => b.ClueName).OrderBy(s => s));

        EnterCode(code);
        Assert.False(door.isLocked);
        Assert.True(door.isOpen);
        Assert.Equal("golem_activated", Events.GetText());
        Use(offButton);
        Assert.Equal("golem_deactivated", Events.GetText());
        // 130 seconds in 0.5-second steps, 260 steps, runs past the 120-second self-destruct; the
        // shake stays off and the player lives.
        EngineLoop.RunFor(130, 0.5f);
        Assert.False(golem.GetComponent<RFX4_CameraShake>().enabled);
        Assert.True(Player.GetComponent<PlayerStatusHandler>().Alive);
    }

    [Fact]
    public void TheGolemsCountdownSendsItsKillOnceWhenItEnds()
    {
        BuildLighthouse();
        // Move is added disabled so it does not run, yet its isBlocked flag can still be checked
        // after the countdown.
        Player.AddComponent<Move>().enabled = false;
        var kills = Player.AddComponent<KillsReceived>();
        EnterCode(ClueSymbols());
        // The player then dies and plays on as a ghost; the countdown still runs on their client.
        Player.GetComponent<PlayerStatusHandler>().Alive = false;
        EngineLoop.RunFor(130, 0.5f);
        Assert.True(Player.GetComponent<Move>().isBlocked);
        // Exactly one kill even though the player was already dead.
        Assert.Equal(1, kills.Count);
    }

    /// <summary>Counts the kill RPCs that reach the player.</summary>
    class KillsReceived : MonoBehaviour
    {
        /// <summary>
        /// Counts KillRPC calls; PUN finds the method by name through the PunRPC attribute.
        /// </summary>
        public int Count;
        [PunRPC] void KillRPC() => Count++;
    }

    [Fact]
    public void WrongSymbolsSetTheGolemOnThePresserThenTheButtonsReset()
    {
        BuildLighthouse();
        List<string> code = ClueSymbols();
        // Three symbols not in the code, then one right one: four presses that cannot match the
        // code. With a code of Moon, Star, Sun, Cross, this enters Flower, LongLeaf, Person, Moon.
        EnterCode(Symbols.Where(s => !code.Contains(s)).Take(3).Append(code[0]));
        Assert.True(door.isLocked);
        Assert.Equal("deploy_golem", Events.GetText());
        Assert.True(controls.BlockingCollider.enabled);

        // The golem rises, chases and fires at the player who pressed confirm; its hit sends them
        // back to the spawn point on this difficulty.
        Look(Player.transform);
        // Ten seconds in 0.1-second steps, matching TimeToAttack.
        EngineLoop.RunFor(10, 0.1f);
        Assert.Equal(SpawnPoint.transform.position, Player.transform.position);
        // After the attack every button is released and the blocker is off again, so the right
        // code can still be entered.
        Assert.All(buttons.Values, b => Assert.False(b.pressed));
        Assert.False(controls.BlockingCollider.enabled);

        EnterCode(code);
        Assert.False(door.isLocked);
    }

    [Fact]
    public void CandlesBurnedToDecreasingHeightsOpenTheChest()
    {
        BuildLighthouse();
        // Spawning leaves exactly one of the two candle puzzles shown; Order holds its three
        // holder indices, all distinct.
        BurnCandlePuzzle puzzle = candlePuzzles.Single(Shown);
        Assert.Equal(3, puzzle.Order.Distinct().Count());
        foreach (TorchLitCandles holder in puzzle.Candles)
        {
            // Each candle is picked up with F and put in its holder with E; the placed candle item
            // is then hidden.
            Item candle = MakeItem("Candle", "fakeCandle", typeof(Candle));
            Pickup(candle);
            Use(holder);
            Assert.True(holder.HasCandle);
            Assert.False(Shown(candle));
        }
        Item torch = MakeItem("Torch", "fakeTorch", typeof(LightControls));
        Go("Flame", torch.transform, typeof(Light));
        var lightControls = torch.GetComponent<LightControls>();
        // The torch gets its Torchelight and fake torch key by hand, then is picked up so it is
        // held while lighting.
        lightControls.Torchlight = torch.gameObject.AddComponent<Torchelight>();
        lightControls.FakeTorchKey = "fakeTorch";
        Pickup(torch);

        // The last candle of the order is lit first, so it burns longest and ends up shortest.
        foreach (int candle in puzzle.Order.AsEnumerable().Reverse())
        {
            // Each candle is lit by holding E for 0.6 seconds, then left 10 seconds to burn. The
            // chest stays shut after the first candle and is open after the second and third: with
            // Order {1, 0, 2}, lighting 2 leaves it shut, then 0 and 1 find it open.
            Look(puzzle.Candles[candle]);
            Input.Press(KeyCode.E);
            EngineLoop.RunFor(0.6f, 0.1f);
            Input.Release(KeyCode.E);
            Assert.True(puzzle.Candles[candle].on);
            EngineLoop.RunFor(10, 0.1f);
            Assert.Equal(candle != puzzle.Order[2], puzzle.Chest.opened);
        }
    }

    /// <summary>Puts a weight on a scale: the player picks it up, looks at the scale and presses use.</summary>
    void Place(Weight weight, WeightButton scale)
    {
        // Picking the weight up first also takes it off any scale it sat on, which the
        // wrong-weight test relies on.
        Pickup(weight.GetComponent<Item>());
        Use(scale);
    }

    /// <summary>The light (1-3) weight of each target; its heavy (4-6) weight makes up the rest.</summary>
    (Dictionary<int, Weight> items, List<int> targets, int[] light) ReadScales()
    {
        // The six weights that are items, keyed by weight 1 to 6; ToDictionary throws if two share
        // a weight.
        var items = Object.FindObjectsOfType<Weight>().Where(w => w.GetComponent<Item>() != null).ToDictionary(w => (int)w.weight);
        var targets = weights.WeightButtons.Select(b => (int)b.TargetWeight).ToList();
        int[][] orders = { new[] { 1, 2, 3 }, new[] { 1, 3, 2 }, new[] { 2, 1, 3 }, new[] { 2, 3, 1 }, new[] { 3, 1, 2 }, new[] { 3, 2, 1 } };
        // Tries each order of the light weights 1, 2 and 3 and keeps the first that leaves heavy
        // parts 4, 5 and 6 in some order. For targets 5, 9, 7: order 1, 2, 3 leaves 4, 7, 4 and
        // fails; 1, 3, 2 leaves 4, 6, 5 and is chosen. First throws if no order fits.
        int[] light = orders.First(o => o.Select((w, i) => targets[i] - w).OrderBy(w => w).SequenceEqual(new[] { 4, 5, 6 }));
        return (items, targets, light);
    }

    [Fact]
    public void WeightsAddingUpToEveryTargetOpenTheChest()
    {
        BuildLighthouse();
        var (items, targets, light) = ReadScales();
        // Easy: the first scale's target is shown as that many whole cheeses.
        Assert.Equal(targets[0], Object.FindObjectsOfType<PhotonView>().Count(v => v.name == "Cheese(Clone)"));
        // Each scale gets its light weight, then its heavy one, targets[i] minus light[i]; the
        // chest must stay shut until the third scale is done.
        for (int i = 0; i < 3; i++)
        {
            Assert.False(weights.Chest.opened);
            Place(items[light[i]], weights.WeightButtons[i]);
            Place(items[targets[i] - light[i]], weights.WeightButtons[i]);
        }
        Assert.True(weights.Chest.opened);
    }

    [Fact]
    public void WrongWeightKeepsTheChestShutUntilItIsTakenOff()
    {
        BuildLighthouse();
        var (items, targets, light) = ReadScales();
        // Heavy weights go on their right scales, then the light weights of scales 0 and 1 are
        // swapped; only scale 2 is right, so the chest stays shut.
        for (int i = 0; i < 3; i++) Place(items[targets[i] - light[i]], weights.WeightButtons[i]);
        Place(items[light[1]], weights.WeightButtons[0]);
        Place(items[light[0]], weights.WeightButtons[1]);
        Place(items[light[2]], weights.WeightButtons[2]);
        // The loop runs on before checking, so a late opening would still be caught.
        EngineLoop.Run(5);
        Assert.False(weights.Chest.opened);

        // Picking a weight up takes it off its scale.
        Place(items[light[1]], weights.WeightButtons[1]);
        // Moving light[1] to scale 1 leaves scale 0 short and scale 1 over; moving light[0] back
        // to scale 0 then makes all three right.
        Assert.False(weights.Chest.opened);
        Place(items[light[0]], weights.WeightButtons[0]);
        Assert.True(weights.Chest.opened);
    }

    (PWS_WaterSystem, LowerWater) WaterAndLever()
    {
        // RisingWater raises the water every EasyFrequency seconds on difficulty 0 and every
        // HardFrequency seconds on difficulty 2; the lever lowers it.
        var water = Make<PWS_WaterSystem>();
        var rising = Make<RisingWater>();
        rising.EasyFrequency = 10;
        rising.HardFrequency = 2;
        rising.RisingWaterString = new LocalizedString("Game", "water_rising");
        var lever = Thing("Lever").AddComponent<LowerWater>();
        lever.PressString = new LocalizedString("Game", "press");
        lever.WaterLowering = new LocalizedString("Game", "water_lowering");
        return (water, lever);
    }

    [Fact]
    public void WaterRisesEveryIntervalAndTheSwitchLowersIt()
    {
        var (water, lever) = WaterAndLever();
        // 25 seconds at one rise per 10 seconds gives rises at 10 and 20: sea level 2.
        EngineLoop.RunFor(25, 0.5f);
        Assert.Equal(2, water.SeaLevel);
        Assert.Equal("water_rising", Events.GetText());

        Use(lever);
        Assert.Equal(0, water.SeaLevel);
        Assert.Equal("water_lowering", Events.GetText());
        // Eleven more seconds, past another interval, and the switch still works on this
        // difficulty.
        EngineLoop.RunFor(11, 0.5f);
        Use(lever);
        Assert.Equal(0, water.SeaLevel);
    }

    [Fact]
    public void OnHardTheWaterRisesFasterAndTheSwitchWorksOnce()
    {
        // Set before the water and lever are built, so they start on the hard setting.
        GameController.Difficulty = 2;
        var (water, lever) = WaterAndLever();
        lever.BrokenString = new LocalizedString("Game", "switch_broken");
        // 5 seconds at one rise per 2 seconds gives rises at 2 and 4: sea level 2.
        EngineLoop.RunFor(5, 0.5f);
        Assert.Equal(2, water.SeaLevel);
        Use(lever);
        Assert.Equal(0, water.SeaLevel);
        EngineLoop.RunFor(11, 0.5f);
        // Whatever level the water reached, the second pull leaves it unchanged and reports the
        // broken switch.
        float risen = water.SeaLevel;
        Use(lever);
        Assert.Equal(risen, water.SeaLevel);
        Assert.Equal("switch_broken", Events.GetText());
    }
}
