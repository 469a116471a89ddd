/*
 * Tests the in-mission side of a monster: which monster is spawned and how each clue spawner
 * reacts to it and to the room's difficulty. Each test opens an offline room at a difficulty with
 * StartRoom, registers the prefabs it needs under their resource paths with Prefab, places
 * hideable clue objects with Placed, and assigns MonsterSpawner.currentMonster directly before
 * calling a spawner. Results are counted with Shown, which relies on FindObjectsOfType and so
 * counts only active objects; a hidden clue therefore drops out of the count. Fake clues reach the
 * room's properties only after the loop runs long enough for the game to start.
 */
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Photon.Pun;
using TMPro;
using UnityEngine;
using Xunit;

public class MonstersTests : GameTest
{
    [Fact]
    public void SpawnerPicksACatalogueMonsterAndPublishesItsName()
    {
        StartRoom(0);
        var spawner = Make<MonsterSpawner>();
        // The chosen monster must come from MonsterList and its name is written to the room; its
        // localized name and description resolve to the name and the name plus "_description".
        spawner.SpawnMonster();

        IMonster monster = MonsterSpawner.currentMonster;
        Assert.Contains(monster, MonsterList.Monsters);
        Assert.Equal(monster.GetName(), PhotonNetwork.CurrentRoom.CustomProperties["monster"]);
        Assert.Equal(monster.GetName(), monster.GetLocalizedName().GetLocalizedString());
        Assert.Equal(monster.GetName() + "_description", monster.GetDescription().GetLocalizedString());

        // The tutorial's monster is always the Orc.
        PhotonNetwork.LocalPlayer.SetCustomProperties(new Hashtable { { "tutorialActive", true } });
        // The tutorial controller must exist for the tutorial flag to count, but it is disabled so
        // it does not run.
        Make<TutorialController>().enabled = false;
        spawner.SpawnMonster();
        Assert.Equal("Orc", PhotonNetwork.CurrentRoom.CustomProperties["monster"]);
    }

    [Theory]
    [InlineData(0, 0, 4, 4)]
    [InlineData(1, 2, 2, 2)]
    [InlineData(2, 1, 1, 1)]
    public void CluesOfTheBlackDogFollowTheDifficulty(int difficulty, int bottles, int scratches, int bones)
    {
        GameController controller = StartRoom(difficulty);
        var puzzles = BuildClueScene();
        MonsterSpawner.currentMonster = Monster("Black Dog");

        puzzles.GetComponent<BehaviourPuzzle>().GenerateAppropriateClue();
        puzzles.GetComponent<LeavesBehindPuzzle>().GenerateAppropriateClue();

        Assert.Equal(bottles, Shown<AlchoholItem>());
        // A door counts as scratched when its first material has been replaced by the material
        // named Scratches that BuildClueScene gives BehaviourPuzzle.
        Assert.Equal(scratches, Object.FindObjectsOfType<ScratchesSpawn>().Count(s => s.Renderer.materials[0].name == "Scratches"));
        Assert.Equal(0, puzzles.GetComponent<ActingStrangeClueSpawner>().Clues.Count(c => c.gameObject.activeSelf));
        Assert.Equal(bones, Shown<Bone>());
        Assert.Equal(4, Shown<Dirt>());

        // The fake alcohol clue is published for the report once every player has loaded.
        Assert.Null(PhotonNetwork.CurrentRoom.CustomProperties["fakeClues"]);
        // After 5.5 seconds the controller has started; difficulty 0 publishes an empty fake-clue
        // list, and higher difficulties publish the fake alcohol clue.
        EngineLoop.RunFor(5.5f);
        Assert.True(controller.Started);
        Assert.Equal(difficulty == 0 ? new string[0] : new[] { "fake_alcohol_clue" }, PhotonNetwork.CurrentRoom.CustomProperties["fakeClues"]);
    }

    [Fact]
    public void MonsterWithNoBehaviourShowsNoTrueBehaviourClue()
    {
        StartRoom(0);
        var puzzles = BuildClueScene();
        AddScreams(puzzles);
        MonsterSpawner.currentMonster = Monster("Skeleton");

        puzzles.GetComponent<BehaviourPuzzle>().GenerateAppropriateClue();

        // Side 6 is the front of leaf Page03: 6 / 2 = 3 and 6 % 2 = 0. A Skeleton gets the fake
        // diary text and no screamer, bottle, scratch or acting-strange clue.
        Assert.Equal("screams_diary_page_3_fake", PageText(Object.FindObjectOfType<BookTextHandler>().transform, 6));
        Assert.Equal(0, Shown<ScreamPlayer>());
        Assert.Equal(0, Shown<AlchoholItem>());
        Assert.Equal(0, Object.FindObjectsOfType<ScratchesSpawn>().Count(s => s.Renderer.materials[0].name == "Scratches"));
        Assert.Equal(0, puzzles.GetComponent<ActingStrangeClueSpawner>().Clues.Count(c => c.gameObject.activeSelf));
    }

    [Fact]
    public void MonsterThatLeavesNothingHasEveryTraceHidden()
    {
        StartRoom(2);
        var puzzles = BuildClueScene();
        MonsterSpawner.currentMonster = Monster("Roc");

        // As the town does: generate the monster's trace, then hide the traces not used.
        var leaves = puzzles.GetComponent<LeavesBehindPuzzle>();
        leaves.GenerateAppropriateClue();
        // Passing only the monster's own trace to HideOthers still leaves no bone, dirt pile or
        // horn visible for the Roc.
        leaves.HideOthers(new List<LeaveBehindEnum> { MonsterSpawner.currentMonster.GetLeavesBehind() });

        Assert.Equal(0, Shown<Bone>() + Shown<Dirt>() + Shown<Horn>());
    }

    [Fact]
    public void ScreamingMonsterGetsScreamersAndTheTrueDiary()
    {
        StartRoom(1);
        var puzzles = BuildClueScene();
        AddScreams(puzzles);
        MonsterSpawner.currentMonster = Monster("Spirit");

        puzzles.GetComponent<BehaviourPuzzle>().GenerateAppropriateClue();

        // The Spirit puts screamers on 2 of the 3 locations, hides all three placeholder diaries
        // and writes the true text to the book's side 6.
        Assert.Equal(2, Shown<ScreamPlayer>());
        Assert.Equal(0, Shown<ScreamDiary>());
        Assert.Equal("screams_diary_page_3", PageText(Object.FindObjectOfType<BookTextHandler>().transform, 6));
    }

    [Theory]
    [InlineData("Troll", 0, 5)]
    [InlineData("Troll", 1, 3)]
    [InlineData("Troll", 2, 1)]
    [InlineData("Sasquatch", 1, 0)]
    public void MazeAlcoholRoomEmptiesBottlesOnlyForADrinker(string monster, int difficulty, int empty)
    {
        StartRoom(difficulty);
        // Full bottles come from the Examinable prefab and empty ones from the AlchoholItem
        // prefab, so the two counts together must equal the five spawns.
        Prefab<Examinable>("prefabs/puzzles/FullAlchohol");
        Prefab<AlchoholItem>("prefabs/puzzles/EmptyAlchohol");
        var room = Make<AlchoholRoom>();
        for (int i = 0; i < 5; i++) Make<AlchoholSpawn>("Spawn" + i, room.transform);
        MonsterSpawner.currentMonster = Monster(monster);

        room.Spawn();

        Assert.Equal(empty, Shown<AlchoholItem>());
        Assert.Equal(5, Shown<AlchoholItem>() + Shown<Examinable>());
    }

    [Fact]
    public void FarmBookCountsTheEatenAndTheDecoyAnimalsAndTheDecoyGetsAFakeFood()
    {
        StartRoom(0);
        Make<TextMeshProUGUI>("HelpText").gameObject.AddComponent<HelpText>();
        BookPrefab();
        Prefab<FoodClue>("prefabs/puzzles/BoilerA").AddComponent<Examinable>();
        Prefab<Examinable>("prefabs/puzzles/Chest1");
        foreach (string animal in new[] { "Chicken1", "Sheep_PBR", "Pig_PBR", "Cow1_PBR" }) Prefab<AnimalMove>("prefabs/animals/" + animal);
        Make<Lockpicking.Cipher>();
        var farm = new GameObject("Farm");
        // The farm object stays inactive while the chest spawner's location and textures are set,
        // so the spawner starts with them in place; the animal and eats components are added after
        // activation.
        farm.SetActive(false);
        farm.AddComponent<PhotonView>();
        var chests = farm.AddComponent<ChestPuzzleSpawner>();
        chests.ChestSpawnLocation = new GameObject("ChestSpot");
        // One texture per key, so each chest symbol has a texture.
        chests.SymbolTextures = chests.keys.ConvertAll(key => new Texture());
        farm.SetActive(true);
        var animals = farm.AddComponent<AnimalSpawner>();
        var eats = farm.AddComponent<EatsAnimalPuzzle>();
        eats.FakeClueString = "fake_eats";
        eats.FoodClueSpawnLocation = new GameObject("Boiler");
        // Every animal type shares the same two spawn points.
        animals.ChickenSpawns = animals.SheepSpawns = animals.PigSpawns = animals.CowSpawns = new[] { new GameObject(), new GameObject() };
        MonsterSpawner.currentMonster = Monster("Troll");

        animals.SpawnAnimals();
        eats.GenerateRandomClue(chests, animals);

        // The decoy animal is read from the spawned food clue; the Troll eats pigs, so the decoy
        // must be some other animal.
        AnimalEnum decoy = Object.FindObjectOfType<FoodClue>().AnimalInFood;
        Assert.NotEqual(AnimalEnum.PIG, decoy);
        Assert.Equal(animals.SpawnedChickens + animals.SpawnedSheep + animals.SpawnedPigs + animals.SpawnedCows, Shown<AnimalMove>());
        var book = GameObject.Find("ChestClue").GetComponent<BookTextHandler>();
        // The book's page values hold the ten side texts followed by an array of parameter
        // dictionaries, so index 10 is that array and entry 2 fills side 2.
        var counts = ((Dictionary<string, string>[])book.PageValues[10])[2];
        // The book counts one more than was spawned for both the eaten animal and the decoy: with
        // 2 pigs spawned the book says 3.
        int Expected(AnimalEnum animal, int spawned) => animal == AnimalEnum.PIG || animal == decoy ? spawned + 1 : spawned;
        Assert.Equal(Expected(AnimalEnum.PIG, animals.SpawnedPigs).ToString(), counts["pigs"]);
        Assert.Equal(Expected(AnimalEnum.COW, animals.SpawnedCows).ToString(), counts["cows"]);
        Assert.Equal(Expected(AnimalEnum.CHICKEN, animals.SpawnedChickens).ToString(), counts["chickens"]);
        Assert.Equal(Expected(AnimalEnum.SHEEP, animals.SpawnedSheep).ToString(), counts["sheep"]);
        Assert.Equal("farmer_book_page1", PageText(book.transform, 2));
        EngineLoop.RunFor(5.5f);
        Assert.Equal(new[] { "fake_eats" }, PhotonNetwork.CurrentRoom.CustomProperties["fakeClues"]);
        var fakeDics = (Dictionary<string, string>[])PhotonNetwork.CurrentRoom.CustomProperties["fakeClueDics"];
        // The published fake clue names the decoy through its animal name key.
        Assert.Equal(AnimalEnumToStringMapper.GetAnimalNameKey(decoy), fakeDics[0]["animal"]);

        // The crater village hides the eaten animal's pens instead, as its puzzle spawner does.
        var pens = farm.AddComponent<AnimalSpawnerV2>();
        pens.Pigs = new List<HideableItem> { Placed<HideableItem>("Pig") };
        pens.Cows = new List<HideableItem> { Placed<HideableItem>("Cow") };
        pens.HideAnimal(MonsterSpawner.currentMonster.GetEats());
        Assert.False(pens.Pigs[0].gameObject.activeSelf);
        Assert.True(pens.Cows[0].gameObject.activeSelf);
    }

    [Fact]
    public void FarmBookDecoyIsAlwaysAnotherAnimal()
    {
        // A fixed seed makes the twenty draws below repeat across runs; none may give NONE or the
        // eaten pig.
        RandomNumberGenerator.RandomGenerator = new System.Random(1);
        MonsterSpawner.currentMonster = Monster("Troll");
        var animals = Make<AnimalSpawner>();
        for (int i = 0; i < 20; i++)
            Assert.DoesNotContain(((BookClue)new EatsBookClue().Generate(animals, false)).FakeAnimal, new[] { AnimalEnum.NONE, AnimalEnum.PIG });
    }

    [Theory]
    [InlineData(0, 4)]
    [InlineData(1, 6)]
    [InlineData(2, 8)]
    public void TownFoodNeverHoldsTheEatenAnimalAndThePotionShowsItsColour(int difficulty, int foods)
    {
        StartRoom(difficulty);
        MonsterSpawner.currentMonster = Monster("Troll");
        // The input dictionary is built so the use key press below is recognised.
        GameInputManager.InitializeDictionary();
        Make<TextMeshProUGUI>("HelpText").gameObject.AddComponent<HelpText>();
        var score = Make<GameScoreManager>();
        score.ScorePerPuzzle = 100;
        Make<ItemHolder>().enabled = false;
        var town = Make<FoodClueSpawner>();
        List<NoPotionUseFoodClue> Foods(int n) => Enumerable.Range(0, n).Select(i =>
        {
            var food = Placed<NoPotionUseFoodClue>("Food");
            food.FoodRenderer = food.gameObject.AddComponent<MeshRenderer>();
            food.gameObject.AddComponent<Examinable>();
            return food;
        }).ToList();
        town.EasyClues = Foods(4);
        town.NormalClues = Foods(2);
        town.HardClues = Foods(2);

        town.SpawnFoodClues(MonsterSpawner.currentMonster.GetEats());

        var shown = Object.FindObjectsOfType<NoPotionUseFoodClue>();
        Assert.Equal(foods, shown.Length);
        Assert.DoesNotContain(shown, f => f.AnimalInFood == AnimalEnum.PIG);
        // The easy foods hold only chicken, cow or sheep, never the pig the Troll eats.
        Assert.Superset(new HashSet<AnimalEnum> { AnimalEnum.CHICKEN, AnimalEnum.COW, AnimalEnum.SHEEP }, town.EasyClues.Select(f => f.AnimalInFood).ToHashSet());

        // A player looks at a food holding a potion and presses use: the food takes its animal's colour.
        var potion = new GameObject("Potion");
        potion.SetActive(false);
        potion.AddComponent<PhotonView>();
        // The potion is set as the held item, and its object stays inactive while its components
        // are added.
        Object.FindObjectOfType<ItemHolder>().heldItem = potion.AddComponent<Item>();
        potion.AddComponent<AnimalIDPotionAction>();
        NoPotionUseFoodClue looked = town.EasyClues.First(f => f.AnimalInFood == AnimalEnum.COW);
        looked.GetComponent<Examinable>().IsLooking = true;
        EngineLoop.Step();
        // With the cow food looked at, pressing E uses the potion; after 1.1 seconds the food is
        // black, the help text reports use, and the room score is the 100 per puzzle plus 2000.
        Input.Press(KeyCode.E);
        EngineLoop.RunFor(1.1f);
        Assert.Equal(Color.black, looked.FoodRenderer.material.GetColor("_Color"));
        Assert.Equal("food_clue_used", Object.FindObjectOfType<HelpText>().GetComponent<TextMeshProUGUI>().text);
        Assert.Equal(100 + 2000, PhotonNetwork.CurrentRoom.CustomProperties["score"]);
    }

    [Fact]
    public void FoodStartedBeforeAnyHelpTextShowsItsHintOnceOneTurnsUp()
    {
        StartRoom(0);
        Make<ItemHolder>().enabled = false;
        // The food is created and stepped before any help text exists; the hint must still appear
        // once a text object turns up.
        var look = Placed<FoodClue>("Food").gameObject.AddComponent<Examinable>();
        EngineLoop.Step();
        var help = Make<TextMeshProUGUI>("HelpText");
        look.IsLooking = true;
        EngineLoop.Step();
        Assert.Equal("food_clue_unused", help.text);
    }

    [Fact]
    public void BookFillsItsPagesFromTheSpawnDataAndTurnsThem()
    {
        StartRoom(0);
        BookPrefab();
        var sides = new object[] { "title", "", "eats {animal}", "", "", "", "", "", "", "" };
        var parameters = new Dictionary<string, string>[10];
        parameters[2] = new Dictionary<string, string> { { "animal", "cow" } };
        // The book's instantiation data is its ten side texts followed by the parameter
        // dictionaries, and each {animal} placeholder is filled from its side's dictionary.
        GameObject book = PhotonNetwork.InstantiateRoomObject("prefabs/items/books/Book", Vector3.zero, Quaternion.identity, 0, sides.Append(parameters).ToArray());

        Assert.Equal("title", PageText(book.transform, 0));
        Assert.Equal("", PageText(book.transform, 1));
        Assert.Equal("eats cow", PageText(book.transform, 2));

        // Clicking the page corners and the contents.
        Make<PageTurn>("Next", book.transform).direction = 1;
        Make<PageTurn>("Previous", book.transform).direction = -1;
        Make<PageTurn>("toc03", book.transform).direction = 0;
        book.transform.Find("Next").SendMessage("OnMouseDown");
        Assert.Equal(0, book.GetComponent<Book>().page);
        // The contents entry toc03 followed by one Previous leaves the book on page 2.
        book.transform.Find("toc03").SendMessage("OnMouseDown");
        book.transform.Find("Previous").SendMessage("OnMouseDown");
        Assert.Equal(2, book.GetComponent<Book>().page);

        // The held book turns with the item keys and sits open while a page is turned.
        GameInputManager.InitializeDictionary();
        // These components are disabled so they exist for the book controls to find but do not run
        // their own updates.
        Make<GameMenuManager>().enabled = false;
        Make<LookingAtItem>().enabled = false;
        var puzzleHolder = Make<PuzzleHolder>();
        puzzleHolder.enabled = false;
        puzzleHolder.Cipher = Inactive<Lockpicking.Cipher>();
        puzzleHolder.Keyhole = Inactive<Lockpicking.Keyhole>();
        var fake = new GameObject("FakeBook");
        fake.AddComponent<Book>().totalPages = 5;
        fake.AddComponent<FakeBookLocationSetter>().OpenPosition = Vector3.up;
        fake.AddComponent<FakeBookControl>();
        EngineLoop.Step();
        // Pressing the right mouse button moves the held fake book to its open position while it
        // stays on page 0.
        Input.Press(KeyCode.Mouse1);
        EngineLoop.Step();
        Assert.Equal(0, fake.GetComponent<Book>().page);
        Assert.Equal(Vector3.up, fake.transform.localPosition);
    }

    [Fact]
    public void NotesSignsAndReadingPanelsShowTheirText()
    {
        StartRoom(0);
        var helpText = Make<TextMeshProUGUI>("HelpText");
        helpText.gameObject.AddComponent<HelpText>();
        new GameObject("FakeNote");
        Make<ItemHolder>().enabled = false;
        GameObject notePrefab = Prefab<NoteTextHandler>("prefabs/puzzles/Note");
        Make<TextMeshPro>("Text", notePrefab.transform);
        // The note's data is a text and its parameter dictionary, so the placeholder becomes
        // "found pig".
        GameObject note = PhotonNetwork.InstantiateRoomObject("prefabs/puzzles/Note", Vector3.zero, Quaternion.identity, 0,
            new object[] { "found {animal}", new Dictionary<string, string> { { "animal", "pig" } } });
        Assert.Equal("found pig", note.GetComponentInChildren<TextMeshPro>().text);

        var sign = Make<Examinable>("Sign");
        sign.gameObject.AddComponent<LookToRead>().TextString = new UnityEngine.Localization.LocalizedString("Game", "sign_text");
        sign.IsLooking = true;
        EngineLoop.Step();
        Assert.Equal("sign_text", helpText.text);
        // Looking away after looking clears the help text.
        sign.IsLooking = false;
        sign.WasLooking = true;
        EngineLoop.Step();
        Assert.Equal("", helpText.text);

        var reader = Make<ReadBook>();
        reader.textGUI = new GameObject("Panel");
        reader.textGUI.SetActive(false);
        reader.sourceText = Make<TextMeshPro>("Source");
        reader.sourceText.text = "diary";
        reader.targetText = Make<TextMeshProUGUI>("Target");
        // With F held, a trigger stay from a collider opens the reading panel and copies the
        // source text into it.
        Input.Press(KeyCode.F);
        reader.SendMessage("OnTriggerStay", Make<BoxCollider>("Player"));
        Assert.True(reader.textGUI.activeSelf);
        Assert.Equal("diary", reader.targetText.text);
    }

    /// <summary>
    /// Finds a catalogue monster by name; null if no monster has that name.
    /// </summary>
    static IMonster Monster(string name) => System.Array.Find(MonsterList.Monsters, m => m.GetName() == name);

    /// <summary>
    /// Counts only active objects, so hidden clues are left out.
    /// </summary>
    static int Shown<T>() where T : Object => Object.FindObjectsOfType<T>().Length;

    /// <summary>An offline room at a difficulty with a map's game controller and fake clue appender.</summary>
    static GameController StartRoom(int difficulty)
    {
        // Offline mode lets the room be created locally, and the difficulty is set before the
        // controller and fake clue appender are made.
        PhotonNetwork.OfflineMode = true;
        PhotonNetwork.CreateRoom("offline");
        PhotonNetwork.CurrentRoom.SetCustomProperties(new Hashtable { { "difficulty", difficulty } });
        var controller = Make<GameController>();
        controller.AlwaysNight = true;
        Make<FakeClueAppender>();
        return controller;
    }

    /// <summary>A networked object that can be hidden, as the clues placed in a scene are.</summary>
    static T Placed<T>(string name) where T : Component
    {
        var go = new GameObject(name);
        // Each placed clue carries a PhotonView and HideableItem, which the spawners use to show
        // or hide it.
        go.AddComponent<PhotonView>();
        go.AddComponent<HideableItem>();
        return go.AddComponent<T>();
    }

    static T Inactive<T>() where T : Component
    {
        // The object is inactive before the component is added, so the component's start-up does
        // not run.
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    /// <summary>Screams on the map: three places for a screamer and three placeholder diaries.</summary>
    static void AddScreams(GameObject puzzles)
    {
        BookPrefab();
        Prefab<ScreamPlayer>("prefabs/puzzles/Screamer");
        puzzles.AddComponent<ScreamClueSpawner>().ScreamLocations = new List<GameObject> { new GameObject(), new GameObject(), new GameObject() };
        puzzles.AddComponent<ScreamBookSpawner>();
        for (int i = 0; i < 3; i++) Placed<ScreamDiary>("Diary" + i);
    }

    /// <summary>
    /// Side 2n is the front of leaf n and side 2n + 1 its back; the leaf names have one digit, so
    /// sides 0 to 9 are reachable.
    /// </summary>
    static string PageText(Transform book, int side) =>
        book.Find("Page0" + side / 2).Find(side % 2 == 0 ? "TextFront" : "TextRear").GetComponent<TextMeshPro>().text;

    /// <summary>The book prefab: five leaves with a text on each side.</summary>
    static GameObject BookPrefab()
    {
        GameObject book = Prefab<BookTextHandler>("prefabs/items/books/Book");
        book.AddComponent<NameSetter>();
        book.AddComponent<Book>().totalPages = 5;
        for (int i = 0; i < 5; i++)
        {
            var leaf = new GameObject("Page0" + i);
            leaf.transform.SetParent(book.transform);
            Make<TextMeshPro>("TextFront", leaf.transform);
            Make<TextMeshPro>("TextRear", leaf.transform);
        }
        return book;
    }

    static GameObject Prefab<T>(string path) where T : Component
    {
        var go = new GameObject(path);
        go.AddComponent<PhotonView>();
        go.AddComponent<T>();
        Resources.Register(path, go);
        return go;
    }

    /// <summary>
    /// The clue spawners of a map on one object, with four of each clue placed in the scene: bottles,
    /// doors that can be scratched, acting-strange clues, bones, dirt piles and horns.
    /// </summary>
    static GameObject BuildClueScene()
    {
        var puzzles = new GameObject("Puzzles");
        // ScratchesMaterial gets its own name so scratched doors can be told apart from doors
        // still on their "Door" material.
        puzzles.AddComponent<BehaviourPuzzle>().ScratchesMaterial = new Material { name = "Scratches" };
        puzzles.AddComponent<AlchoholClueSpawner>();
        puzzles.AddComponent<ScratchesClueSpawner>();
        var strange = puzzles.AddComponent<ActingStrangeClueSpawner>();
        puzzles.AddComponent<LeavesBehindPuzzle>();
        puzzles.AddComponent<BoneClueSpawner>().BoneSpawnLocations = new List<GameObject>();
        puzzles.AddComponent<DirtClueSpawner>().DirtSpawnLocations = new List<GameObject>();
        puzzles.AddComponent<HornClueSpawner>().HornSpawnLocations = new List<GameObject>();
        strange.Clues = new List<HideableItem>();
        // Four of each clue are placed, matching the counts of 4 in the difficulty theory.
        for (int i = 0; i < 4; i++)
        {
            Placed<AlchoholItem>("Bottle" + i);
            var door = new GameObject("Door" + i);
            door.AddComponent<MeshRenderer>().materials = new[] { new Material { name = "Door" } };
            door.AddComponent<PhotonView>();
            door.AddComponent<ScratchesSpawn>();
            strange.Clues.Add(Placed<HideableItem>("Strange" + i));
            Placed<Bone>("Bone" + i);
            Placed<Dirt>("Dirt" + i);
            Placed<Horn>("Horn" + i);
        }
        return puzzles;
    }
}
