/*
 * Builds small scenes from the game's components and drives the farm and town puzzles through them
 * as a player would, asserting what each puzzle spawns and when its chest opens. Each test first
 * calls Level for the shared objects, then adds a map and the spawners under test, and only then
 * calls Load, which activates the scene root and runs one engine step. Some tests then call a
 * spawner's SetupPuzzle and step again. Player actions go through Look, Use, Tap and EnterCode,
 * which set the Examinable look flags, press keys and step the engine, while held items are put
 * straight into the shared ItemHolder. Add, With and Prefab build objects and fill null public
 * list, array, string and localized string fields with empty values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Lockpicking;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The farm and town maps and their puzzles, in scenes built from the game's components.
/// The player's look (Examinable.IsLooking) and held item (ItemHolder.heldItem) are set as the
/// player's own scripts would set them.
/// </summary>
public class FarmTownTests : GameTest
{
    // The digit each cipher wheel angle shows, as the count and map plotting puzzles number them.
    static readonly Dictionary<int, float> Wheel = new() { { 3, -160 }, { 2, -120 }, { 1, -80 }, { 9, -40 }, { 8, 0 }, { 7, 40 }, { 6, 80 }, { 5, 120 }, { 4, 160 } };

    /// <summary>
    /// Root under which Add and Node place objects by default; it stays inactive from construction
    /// until Load.
    /// </summary>
    readonly Transform S;
    /// <summary>
    /// Help text component set by Level; Look reads its text while an object is looked at.
    /// </summary>
    TextMeshProUGUI Help;
    /// <summary>
    /// Event text handler set by Level; GhostColours and the dye test read the ghost's lines from
    /// it after waiting.
    /// </summary>
    EventTextHandler Events;
    /// <summary>
    /// Holder whose heldItem the tests set directly, since Level disables its script.
    /// </summary>
    ItemHolder Holder;
    /// <summary>
    /// Set in Level and handed to CipherKeyControls and, in Counting, to
    /// CountItemsLockPuzzleSpawner, so both use the same cipher.
    /// </summary>
    Cipher Cipher;
    /// <summary>
    /// Counter for the photon view ids House gives its painting pieces; it is pre-incremented, so
    /// the first piece gets 901 and each later piece the next number.
    /// </summary>
    int ViewIds = 900;

    public FarmTownTests()
    {
        // The root is deactivated before any object is built under it, so everything is wired
        // before Load activates it.
        S = new GameObject("Scene").transform;
        S.gameObject.SetActive(false);
    }

    [Fact]
    public void FarmSpawnsMonsterThenAnimalsThenTheUnlockedChestBookCountingThem()
    {
        Level(0);
        var farm = With<Map1PuzzleSpawner>(Map());
        var animals = With<AnimalSpawner>(farm);
        // A fresh pair of empty spots on each call, so no two animal kinds share a spot.
        GameObject[] Spots() => new[] { Node("Spot").gameObject, Node("Spot").gameObject };
        (animals.ChickenSpawns, animals.SheepSpawns, animals.PigSpawns, animals.CowSpawns) = (Spots(), Spots(), Spots(), Spots());
        // The animal prefabs get no components; only their paths are registered.
        foreach (string animal in new[] { "Chicken1", "Sheep_PBR", "Pig_PBR", "Cow1_PBR" }) Prefab("prefabs/animals/" + animal, null);
        // The boiler prefab carries the FoodClue read after Load to find the animal in the food.
        Prefab("prefabs/puzzles/BoilerA", null, typeof(FoodClue), typeof(Examinable));
        var chests = With<ChestPuzzleSpawner>(farm);
        // One texture per key of the chest spawner, so the symbol list is as long as the key list.
        chests.SymbolTextures = chests.keys.Select(k => new Texture()).ToList();
        chests.ChestSpawnLocation = Node("ChestSpot").gameObject;
        With<EatsAnimalPuzzle>(farm).FoodClueSpawnLocation = Node("BoilerSpot").gameObject;
        With<MonsterSpawner>(farm);
        With<LockDoorPuzzleSpawner>(farm);
        // All farm spawners are added before Load, so they run together when the root becomes
        // active.
        Load();

        // The spawned monster's name must match the one in the room's custom properties.
        var monster = MonsterSpawner.currentMonster;
        Assert.Equal(monster.GetName(), PhotonNetwork.CurrentRoom.CustomProperties["monster"]);
        var chest = Object.FindObjectOfType<ChestInteraction>();
        // Six wheel angles set on the cipher before a single Use; the chest is then expected to be
        // open without EnterCode.
        Cipher.unlockAngle = new float[] { 40, -80, 120, 0, 160, -40 };
        Use(chest);
        Assert.True(chest.opened && chests.ChestPuzzleSpawned);
        Assert.True(chest.Contains.gameObject.activeSelf);
        // The book inside the chest holds the counts: page entry 10 is an array of dictionaries
        // whose element 2 maps each animal key to a count string.
        var pages = chest.Contains.GetComponent<BookTextHandler>().PageValues;
        var counts = ((Dictionary<string, string>[])pages[10])[2];
        var fake = Object.FindObjectOfType<FoodClue>().AnimalInFood;
        // Each count is the kind's spawned number plus one if it is the monster's food or the
        // animal in the boiler clue; e.g. 2 chickens spawned that the monster eats must read 3,
        // and if both point at one kind it still adds only one.
        foreach (var (animal, key, spawned) in new[] { (AnimalEnum.CHICKEN, "chickens", animals.SpawnedChickens), (AnimalEnum.SHEEP, "sheep", animals.SpawnedSheep), (AnimalEnum.PIG, "pigs", animals.SpawnedPigs), (AnimalEnum.COW, "cows", animals.SpawnedCows) })
            Assert.Equal(spawned + (animal == monster.GetEats() || animal == fake ? 1 : 0), int.Parse(counts[key]));
    }

    [Fact]
    public void TownPutsTheMapAndTheSlidingPuzzleInTwoLockedHousesAndHidesTheRest()
    {
        // Difficulty 0 for the town, where the asserts below expect the place-only painting puzzle
        // instead of any sliding puzzle.
        Level(0);
        var town = With<TownPuzzleSpawner>(Map());
        Town(town);
        With<MonsterSpawner>(town);
        With<LockSpawner>(town);
        With<HiddenHouseKeysPuzzleSpawner>(town);
        var food = With<FoodClueSpawner>(town);
        // Four easy food clues, each examinable; after Load none may show the animal the monster
        // eats.
        for (int i = 0; i < 4; i++) food.EasyClues.Add(With<Examinable>(Add<NoPotionUseFoodClue>("Food")).GetComponent<NoPotionUseFoodClue>());
        town.LockedHouses = new List<House> { House(), House() };
        Load();

        // Single throws unless exactly one house holds a map plotting puzzle, so this also checks
        // how the two puzzles are split.
        var mapHouse = town.LockedHouses.Single(h => h.GetComponentInChildren<MapPlottingPuzzle>() != null);
        var slideHouse = town.LockedHouses.Single(h => h != mapHouse);
        Assert.NotNull(slideHouse.GetComponentInChildren<PlaceOnlyPuzzle>());
        // Both sliding forms must be gone from both houses at this difficulty, and the place-only
        // puzzle gone from the map house.
        Assert.Null(slideHouse.GetComponentInChildren<SlidingPuzzle>());
        Assert.Null(mapHouse.GetComponentInChildren<PlaceOnlyPuzzle>());
        Assert.Null(mapHouse.GetComponentInChildren<SlidingPuzzle>());
        // The plotting clue is found by name anywhere in the scene.
        Assert.NotNull(GameObject.Find("PlottingClue"));
        Assert.Equal(MonsterSpawner.currentMonster.GetName(), PhotonNetwork.CurrentRoom.CustomProperties["monster"]);
        Assert.DoesNotContain(MonsterSpawner.currentMonster.GetEats(), food.EasyClues.Select(f => f.AnimalInFood));
    }

    [Fact]
    public void SecondTownSetsUpDyesCountsAndBooksAndHidesTheEatenAnimal()
    {
        // Difficulty 1 with the second map's spawner; the dyeing, counting and book puzzles are
        // wired before Load.
        Level(1);
        var town = With<Map2PuzzleSpawner>(Map());
        With<MonsterSpawner>(town);
        var animals = With<AnimalSpawnerV2>(town);
        // One hideable object per animal kind, so hiding a kind shows in its single item.
        List<HideableItem> Herd() => new() { Add<HideableItem>("Animal") };
        (animals.Chickens, animals.Cows, animals.Pigs, animals.Sheep) = (Herd(), Herd(), Herd(), Herd());
        var dyeing = Dyeing(town);
        Counting(town);
        Books(town);
        Load();

        var eats = MonsterSpawner.currentMonster.GetEats();
        var groups = new[] { (AnimalEnum.CHICKEN, animals.Chickens), (AnimalEnum.COW, animals.Cows), (AnimalEnum.PIG, animals.Pigs), (AnimalEnum.SHEEP, animals.Sheep) };
        // Only the kind the monster eats is checked; its lone item must be inactive.
        foreach (var (animal, group) in groups.Where(g => g.Item1 == eats)) Assert.False(group[0].gameObject.activeSelf);
        // The shirt, trousers and dress must get three different target colours.
        Assert.Equal(3, new[] { dyeing.Shirt, dyeing.Trousers, dyeing.Dress }.Select(c => c.TargetColour).Distinct().Count());
        Assert.NotNull(GameObject.Find("NumbersClue"));
        // The five wall paintings must be numbered 1 to 5, each once.
        Assert.Equal(Enumerable.Range(1, 5), Object.FindObjectsOfType<WallPainting>().Select(w => w.Order).OrderBy(o => o));
    }

    [Fact]
    public void SlidingTilesShuffleSolvablyAndSolvingWithUseOpensTheChest()
    {
        // Difficulty 1 keeps the normal sliding puzzle and leaves the hard one inactive.
        var house = SlidingHouse(1);
        var puzzle = house.GetComponentInChildren<SlidingPuzzle>();
        Assert.False(house.GetComponentInChildren<SlidingPuzzleHard>(true).gameObject.activeSelf);
        Assert.Null(house.GetComponentInChildren<PlaceOnlyPuzzle>());
        var textures = Object.FindObjectOfType<SlidingPuzzleSpawner>().PossibleSlidingPuzzlesNormal[0].SlidingTextures.Select(t => t.Texture).ToList();
        // Board for Solve: each active piece reads as the index of its shown texture in the
        // spawner's list, and the inactive piece as -1, the gap.
        var moves = Solve(puzzle.PictureRenderers.Select(r => r.gameObject.activeSelf ? textures.IndexOf(Shown(r)) : -1).ToArray());
        Assert.NotNull(moves);
        // Each move uses the cell whose tile slides into the gap, in the order Solve found.
        foreach (int cell in moves) Use(puzzle.PictureRenderers[cell]);
        Assert.True(puzzle.Done && puzzle.Chest.opened);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void HardDifficultyShowsOnlyTheHardSlidingPuzzleWhereverItSits(bool hardFirst)
    {
        // Difficulty 2; hardFirst swaps the order of the two sliding puzzles under the house, so
        // the result is checked for both child orders.
        var house = SlidingHouse(2, hardFirst);
        // Without the includeInactive flag only active puzzles are returned, so exactly one must
        // remain shown and it must be the hard one.
        Assert.IsType<SlidingPuzzleHard>(Assert.Single(house.GetComponentsInChildren<SlidingPuzzle>()));
        Assert.Null(house.GetComponentInChildren<PlaceOnlyPuzzle>());
    }

    [Fact]
    public void PlacingThePaintingPiecesInOrderOpensTheChest()
    {
        // Difficulty 0 gives the place-only puzzle.
        var puzzle = SlidingHouse(0).GetComponentInChildren<PlaceOnlyPuzzle>();
        foreach (var holder in puzzle.Holders)
        {
            Assert.False(puzzle.Chest.opened);
            // The right piece for a holder is the painting whose id equals that holder's index;
            // the chest must stay shut until the last of the nine is placed.
            Holder.heldItem = puzzle.Paintings.Single(p => p.GetId() == puzzle.Holders.IndexOf(holder)).GetComponent<Item>();
            Use(holder);
        }
        Assert.True(puzzle.Chest.opened);
    }

    [Fact]
    public void MapPlottingTurnsTheAnswersIntoTheCipherCodeThatOpensTheChest()
    {
        Level(1);
        // Town returns the sliding spawner; the plotting spawner sits on the same map object.
        var spawner = Town(Map()).GetComponent<MapPlottingPuzzleSpawner>();
        var house = House();
        Load();
        var puzzle = house.GetComponentInChildren<MapPlottingPuzzle>();
        // Set up by hand on this house after Load, followed by one step.
        spawner.SetupPuzzle(puzzle);
        EngineLoop.Step();

        // Town registered a single map, so it is the one the puzzle must show.
        var map = spawner.PossiblePuzzles[0];
        Assert.Same(map.MapTexture, Shown(puzzle.PaintingRenderer));
        // The notes must show the clue texts, in any order.
        Assert.Equal(map.plotClues.Select(c => c.clueTextString).OrderBy(s => s), puzzle.Notes.Select(n => n.TextValue).OrderBy(s => s));
        // Each clue answer becomes its wheel angle; answers 4, 9, 1, 7, 3, 5 give the code 160,
        // -40, -80, 40, -160, 120.
        EnterCode(puzzle.Chest, map.plotClues.Select(c => Wheel[c.Answer]));
        Assert.True(puzzle.Chest.opened);
        Assert.True(puzzle.Chest.Contains.gameObject.activeSelf);
    }

    [Fact]
    public void CountingTheItemsOfEachBookColourGivesTheCodeThatOpensTheChest()
    {
        Level(1);
        var town = Map();
        // The items are kept by clue name so each count can be taken from what the book's pages
        // name.
        var (spawner, items) = Counting(town);
        Load();
        // SpawnMonster runs after Load and before SetupPuzzle, the same order Library and
        // DyeingRoom use.
        With<MonsterSpawner>(town).SpawnMonster();
        spawner.SetupPuzzle();
        EngineLoop.Step();

        // The map's colour entries, matched by localized name to the colour words in the book.
        var colours = town.GetComponent<Colours>().ColourDictionary.Values;
        var pages = GameObject.Find("NumbersClue").GetComponent<BookTextHandler>().PageValues;
        var code = new List<float>();
        // Pages 2 to 7, one per clue: each page holds a clue name, and that page's dictionary in
        // entry 10 holds its colour.
        for (int page = 2; page < 8; page++)
        {
            var colour = colours.Single(c => c.Name.GetLocalizedString() == ((Dictionary<string, string>[])pages[10])[page]["colour"]).Color;
            var clue = items[(string)pages[page]];
            // Counts the clue's active items whose material colour matches, then turns the count
            // into its wheel angle; a count of 3 gives -160.
            code.Add(Wheel[clue.Count(i => i.gameObject.activeSelf && i.GetComponent<Renderer>().material.GetColor("_Color").Equals(colour))]);
        }
        var chest = Object.FindObjectOfType<ChestInteraction>();
        EnterCode(chest, code);
        Assert.True(chest.opened);
        Assert.Equal("WorkOrder", chest.Contains.name);
    }

    [Fact]
    public void PushingTheBooksOfThePaintingsInTheirOrderOpensTheChest()
    {
        // A difficulty 1 library, its spawner already set up.
        var shelf = Library();
        // Books are pushed in wall painting order 1 to 5, and the chest must stay shut until the
        // last.
        foreach (int order in Enumerable.Range(1, 5))
        {
            Assert.False(shelf.Chest.opened);
            // BookOfPainting picks the book by the help text shown while looking at it.
            Use(BookOfPainting(order));
        }
        Assert.True(shelf.Chest.opened);
    }

    [Fact]
    public void BooksPushedOutOfOrderKeepTheChestShutAndTheNextPushResetsTheShelf()
    {
        var shelf = Library();
        var right = Enumerable.Range(1, 5).Select(BookOfPainting).ToList();
        // The five right books, with the first two swapped.
        foreach (int order in new[] { 2, 1, 3, 4, 5 }) Use(right[order - 1]);
        Assert.False(shelf.Chest.opened);
        // All five stay pushed even though the order was wrong.
        Assert.All(right, b => Assert.True(b.IsPushed));
        // Pushing a book that is not a correct one must then unpush every book.
        Use(Object.FindObjectsOfType<PushableBook>().First(b => !b.IsCorrect));
        Assert.All(Object.FindObjectsOfType<PushableBook>(), b => Assert.False(b.IsPushed));
    }

    [Fact]
    public void AFrameHungByAnotherPlayerTakesNoSecondPainting()
    {
        // A difficulty 2 library.
        Library(2);
        var wall = Object.FindObjectsOfType<WallPainting>()[0];
        var paintings = Object.FindObjectsOfType<PaintingItem>();
        // The other player's hang arrives as its message.
        wall.photonView.RPC("ShowPaintingRPC", RpcTarget.All, paintings[0].PaintingClue.PaintingEnum, paintings[0].Order);
        // The local player then holds the second painting and uses the same frame.
        Holder.heldItem = With<Item>(paintings[1]);
        Use(wall);
        // The frame keeps the first painting's clue, and the second painting stays in hand.
        Assert.Same(paintings[0].PaintingClue, wall.PaintingClue);
        Assert.Same(paintings[1], Holder.heldItem.GetComponent<PaintingItem>());
    }

    [Fact]
    public void DyesMixedInTheBowlColourTheClothesAndTheGhostThenGivesItsAnswer()
    {
        // Difficulty 2: colours are mixed from primaries in the bowl and carried to the garment in
        // the empty pot.
        var dyeing = DyeingRoom(2);
        var bowl = Object.FindObjectOfType<MixingBowl>();
        var empty = dyeing.EmptyDye.GetComponent<DyeContainerAction>();
        // The filled pots; the empty pot is kept apart to carry each mix.
        var pots = Object.FindObjectsOfType<DyeContainerAction>().Where(p => p != empty).ToList();
        var clothes = new[] { dyeing.Shirt, dyeing.Trousers, dyeing.Dress };
        // Target colours read from the ghost's second line, in shirt, trousers, dress order.
        var targets = GhostColours(dyeing);
        for (int i = 0; i < 3; i++)
        {
            // Pours each primary of the target into the bowl, fills the empty pot from it and
            // checks the pot now holds the target colour before dyeing the garment with it.
            foreach (var primary in targets[i].ColoursToMix) Dye(pots.Single(p => p.ColourEnum == primary), bowl);
            Dye(empty, bowl);
            Assert.Equal(targets[i].ColourEnum, empty.ColourEnum);
            Dye(empty, clothes[i]);
        }
        EngineLoop.Step();

        Assert.True(dyeing.Ghost.Complete);
        Use(dyeing.Ghost);
        // The same wait of just over five seconds GhostColours uses before reading the ghost's
        // line, here parsed as a behaviour name.
        EngineLoop.RunFor(5.1f);
        var answer = Enum.Parse<BehaviourEnum>(Events.GetText());
        // The answer must be a real behaviour, and not the monster's.
        Assert.NotEqual(MonsterSpawner.currentMonster.GetBehaviour(), answer);
        Assert.NotEqual(BehaviourEnum.NONE, answer);
    }

    [Fact]
    public void AGarmentDyedTheWrongColourLeavesTheGhostIncompleteUntilRedyed()
    {
        // Difficulty 1: here garments are dyed straight from the pots.
        var dyeing = DyeingRoom(1);
        var pots = Object.FindObjectsOfType<DyeContainerAction>();
        var clothes = new[] { dyeing.Shirt, dyeing.Trousers, dyeing.Dress };
        var targets = GhostColours(dyeing);
        // The shirt gets a pot of a colour other than its target; the other two garments get
        // theirs.
        Dye(pots.First(p => p.ColourEnum != targets[0].ColourEnum), clothes[0]);
        for (int i = 1; i < 3; i++) Dye(pots.Single(p => p.ColourEnum == targets[i].ColourEnum), clothes[i]);
        EngineLoop.Step();
        Assert.False(clothes[0].isCorrect || dyeing.Ghost.Complete);

        // Redyeing the shirt with its target colour must complete the ghost.
        Dye(pots.Single(p => p.ColourEnum == targets[0].ColourEnum), clothes[0]);
        EngineLoop.Step();
        Assert.True(dyeing.Ghost.Complete);
    }

    // ---- the scene: what the level holds for every puzzle ----

    void Level(int difficulty)
    {
        // Shared objects every test builds before its map and spawners, with night always on.
        var game = Add<GameController>("Game");
        (game.DefaultDifficulty, game.AlwaysNight) = (difficulty, true);
        GameInputManager.InitializeDictionary();
        // The HelpText object also gets the text component Look reads.
        Help = With<TextMeshProUGUI>(Add<HelpText>("HelpText"));
        Events = Add<EventTextHandler>("Events");
        Events.TextComponent = With<TextMeshProUGUI>(Events);
        Events.TimeToShow = 100;
        var exit = Add<ExitGame>("Exit");
        exit.enabled = false; // the exit dialog is not under test here
        With<GameScoreManager>(exit);
        Add<FakeClueAppender>("FakeClues");
        Node("FakeNote");
        Add<MeshRenderer>("Painting", Node("FakePaintingItem"));
        var fakeDye = Node("FakeDyeContainer");
        for (int i = 0; i < 3; i++) Add<MeshRenderer>("Part", fakeDye);
        // Tests give items by setting Holder.heldItem directly.
        Holder = Add<ItemHolder>("ItemHolder");
        Holder.enabled = false; // no player: items are handed to heldItem
        // The right arm gets an Animator and a child renderer named fp_female_hand.
        Holder.RightArm = With<Animator>(Node("RightArm")).gameObject;
        Add<MeshRenderer>("fp_female_hand", Holder.RightArm.transform);
        var puzzles = Add<PuzzleHolder>("PuzzleHolder");
        // One Cipher shared by the puzzle holder, its key controls and, through the Cipher field,
        // the count spawner.
        Cipher = puzzles.Cipher = Add<Cipher>("Cipher", puzzles.transform);
        puzzles.Keyhole = Add<Keyhole>("Keyhole", puzzles.transform);
        var keys = With<CipherKeyControls>(puzzles);
        keys.Cipher = Cipher;
        keys.ControlHelpText = With<TextMeshProUGUI>(puzzles);

        // Book prefab with five page children Page00 to Page04, each holding a TextFront and a
        // TextRear text.
        Prefab("prefabs/items/books/Book", book =>
        {
            for (int page = 0; page < 5; page++)
            {
                var leaf = new GameObject("Page0" + page).transform;
                leaf.SetParent(book);
                Make<TextMeshPro>("TextFront", leaf);
                Make<TextMeshPro>("TextRear", leaf);
            }
        }, typeof(Item), typeof(BookTextHandler), typeof(NameSetter));
        Prefab("prefabs/puzzles/Note", null, typeof(Item), typeof(NoteTextHandler), typeof(NameSetter), typeof(TextMeshPro));
        // Chest prefab with an Inside container child.
        Prefab("prefabs/puzzles/Chest1", chest => Make<ChestItemContainer>("Inside", chest), typeof(ChestInteraction), typeof(Examinable), typeof(Animator));
    }

    void Load()
    {
        // Activating the root and stepping once runs every component added so far; puzzles set up
        // later need SetupPuzzle and another step.
        S.gameObject.SetActive(true);
        EngineLoop.Step();
    }

    House SlidingHouse(int difficulty, bool hardFirst = false)
    {
        Level(difficulty);
        var spawner = Town(Map());
        // The hard list also gets the normal picture, so both lists hold the one picture Town
        // made.
        spawner.PossibleSlidingPuzzlesHard.AddRange(spawner.PossibleSlidingPuzzlesNormal);
        var house = House(hardFirst);
        Load();
        // The house was built after Town, so it is set up by hand once Load has run.
        spawner.SetupPuzzle(house);
        EngineLoop.Step();
        return house;
    }

    PushableBookPuzzle Library(int difficulty = 1)
    {
        Level(difficulty);
        var spawner = Books(Map());
        Load();
        With<MonsterSpawner>(spawner).SpawnMonster();
        spawner.SetupPuzzle();
        EngineLoop.Step();
        // Found by type, since Books made the shelf as a separate object.
        return Object.FindObjectOfType<PushableBookPuzzle>();
    }

    DyingClothesPuzzleSpawner DyeingRoom(int difficulty)
    {
        Level(difficulty);
        var dyeing = Dyeing(Map());
        Load();
        With<MonsterSpawner>(dyeing).SpawnMonster();
        dyeing.SetupPuzzle();
        EngineLoop.Step();
        return dyeing;
    }

    // A map object with its colours and its behaviour and leave-behind clue spawners.
    Colours Map()
    {
        // Each map gets the behaviour and leave-behind clue spawners, two scratch spots and two of
        // each leave-behind item.
        var map = Add<Colours>("Map");
        With<AlchoholClueSpawner>(map);
        With<ScratchesClueSpawner>(map);
        // Two acting-strange clue objects.
        With<ActingStrangeClueSpawner>(map).Clues = new() { Add<HideableItem>("Strange"), Add<HideableItem>("Strange") };
        With<BehaviourPuzzle>(map);
        // Two scratch spots, each with a renderer and its own material.
        for (int i = 0; i < 2; i++) Add<ScratchesSpawn>("Door").gameObject.AddComponent<MeshRenderer>().material = new Material();
        With<HornClueSpawner>(map);
        With<BoneClueSpawner>(map);
        With<DirtClueSpawner>(map);
        With<LeavesBehindPuzzle>(map);
        // Two each of horn, bone, dirt and alcohol item.
        for (int i = 0; i < 2; i++)
        {
            Add<Horn>();
            Add<Bone>();
            Add<Dirt>();
            With<HideableItem>(Add<AlchoholItem>());
        }
        return map;
    }

    // The town spawners for the houses' puzzles: one map and one picture cut into nine pieces.
    SlidingPuzzleSpawner Town(Component town)
    {
        var plotting = With<MapPlottingPuzzleSpawner>(town);
        // One map with six clues whose answers are 4, 9, 1, 7, 3, 5; each clue text is plot
        // followed by its answer, e.g. plot4.
        plotting.PossiblePuzzles.Add(new MapPlottingPuzzleSpawner.PlottingPuzzle { MapTexture = new Texture(), plotClues = new[] { 4, 9, 1, 7, 3, 5 }.Select(a => new MapPlottingPuzzleSpawner.PlotClue { Answer = a, clueTextString = "plot" + a, clueDirectionString = "north" }).ToList() });
        var sliding = With<SlidingPuzzleSpawner>(town);
        // One picture cut into nine textures with ids 0 to 8 in order.
        sliding.PossibleSlidingPuzzlesNormal.Add(new SlidingPuzzleSpawner.PossibleSlidingPuzzle { OriginalImage = new Texture(), SlidingTextures = Enumerable.Range(0, 9).Select(i => new SlidingPuzzleSpawner.SlidingTexture { id = i, Texture = new Texture() }).ToList() });
        return sliding;
    }

    // A locked house holding every puzzle form the town may use, the hard sliding puzzle last or first.
    House House(bool hardFirst = false)
    {
        // Every puzzle form is present; the tests check which remain after the spawners run.
        var house = Add<House>("House");
        var plotting = Add<MapPlottingPuzzle>("MapPlotting", house.transform);
        plotting.PaintingRenderer = Add<MeshRenderer>("Map", plotting.transform);
        // The plotting chest is a cipher chest holding a Reward item, with an Inside container
        // child.
        plotting.Chest = Add<ChestInteraction>("Chest", house.transform);
        With<Examinable>(plotting.Chest);
        With<Animator>(plotting.Chest);
        Add<ChestItemContainer>("Inside", plotting.Chest.transform);
        plotting.Chest.isCipher = true;
        plotting.Chest.Contains = Add<Item>("Reward");
        plotting.AnswerBook = Add<HideableItem>("AnswerBook");
        // Six notes, one per plot clue Town makes.
        for (int i = 0; i < 6; i++) plotting.Notes.Add(With<TextMeshPro>(Add<NoteTextHandler>("Note")).GetComponent<NoteTextHandler>());

        var place = Add<PlaceOnlyPuzzle>("PlaceOnly", house.transform);
        place.OriginalRenderer = Add<MeshRenderer>("Original", place.transform);
        place.Chest = Chest(house.transform);
        // Nine holders and nine loose pieces; each piece takes the next photon view id from
        // ViewIds.
        for (int i = 0; i < 9; i++)
        {
            var holder = Add<SlidingPieceHolder>("Holder", place.transform);
            holder.Renderer = With<MeshRenderer>(holder);
            holder.Collider = With<MeshCollider>(holder);
            With<Examinable>(holder);
            place.Holders.Add(holder);
            var painting = Add<SlidingCluePainting>("Piece");
            painting.Renderer = With<MeshRenderer>(painting);
            With<NoAction>(painting);
            With<Rigidbody>(painting);
            With<Item>(painting).fakeItemName = "fakePainting";
            painting.photonView.ViewID = ++ViewIds;
            place.Paintings.Add(painting);
        }
        // hardFirst only changes the child order of the two sliding puzzles.
        if (hardFirst) Sliding<SlidingPuzzleHard>(house.transform);
        Sliding<SlidingPuzzle>(house.transform);
        if (!hardFirst) Sliding<SlidingPuzzleHard>(house.transform);
        return house;
    }

    void Sliding<T>(Transform house) where T : SlidingPuzzle
    {
        // A 3 by 3 puzzle with its own chest; piece i sits at column i % 3, row i / 3, so piece 5
        // is at (2, 1).
        var puzzle = Add<T>(typeof(T).Name, house);
        puzzle.GridSize = 3;
        puzzle.OriginalRenderer = Add<MeshRenderer>("Original", puzzle.transform);
        puzzle.Chest = Chest(house);
        for (int i = 0; i < 9; i++)
        {
            var piece = Add<PuzzlePiece>("Piece", puzzle.transform);
            piece.location = new Vector2(i % 3, i / 3);
            With<Examinable>(piece);
            puzzle.PictureRenderers.Add(With<MeshRenderer>(piece));
        }
    }

    /// <summary>
    /// An auto-open chest with its own Examinable and Animator, under the given parent.
    /// </summary>
    AutoOpenChest Chest(Transform parent)
    {
        var chest = Add<AutoOpenChest>("Chest", parent);
        With<Examinable>(chest);
        With<Animator>(chest);
        return chest;
    }

    // The count puzzle: six clues of nine items each, by clue name.
    (CountItemsLockPuzzleSpawner, Dictionary<string, List<HideableItem>>) Counting(Component map)
    {
        // Uses the level's cipher; the chest and book spots are plain hideable objects.
        var spawner = With<CountItemsLockPuzzleSpawner>(map);
        spawner.Cipher = Cipher;
        spawner.Chest = Add<HideableItem>("ChestSpot");
        spawner.Book = Add<HideableItem>("BookSpot");
        var items = new Dictionary<string, List<HideableItem>>();
        for (int c = 0; c < 6; c++)
        {
            // Nine examinable, rendered ColourItems per clue.
            var objects = Enumerable.Range(0, 9).Select(i => With<ColourItem>(With<Examinable>(With<MeshRenderer>(Add<HideableItem>("Thing")))).GetComponent<HideableItem>()).ToList();
            // The easy list is a new list over the same items and the hard list is empty, so
            // changes the spawner makes to its own list do not touch the test's list.
            spawner.Clues.Add(new CountItemsLockPuzzleSpawner.Clue { nameString = "things" + c, EasyObjects = new(objects), HardObjects = new() });
            items["things" + c] = objects;
        }
        return (spawner, items);
    }

    // The library: six books, each named by one painting's clue, and five paintings on the walls.
    PushingBooksPuzzleSpawner Books(Component map)
    {
        // Six clues with PaintingEnum 0 to 5, each naming book0 to book5, and six pushable books.
        for (int i = 0; i < 6; i++)
        {
            var clue = Add<PaintingClue>("Clue");
            clue.PaintingEnum = (PaintingEnum)i;
            clue.BookClues.Add("book" + i);
            With<Examinable>(Add<PushableBook>("Book"));
        }
        // Five walls and five painting items, each with a renderer and a numeral text.
        for (int i = 0; i < 5; i++)
        {
            var wall = With<Examinable>(Add<WallPainting>("Wall")).GetComponent<WallPainting>();
            wall.Renderer = Add<MeshRenderer>("Canvas", wall.transform);
            wall.OrderField = Add<TextMeshPro>("Numeral", wall.transform);
            var item = Add<PaintingItem>("PaintingItem");
            item.Renderer = With<MeshRenderer>(item);
            item.OrderField = Add<TextMeshPro>("Numeral", item.transform);
        }
        // The shelf's chest sits straight under the scene root.
        Add<PushableBookPuzzle>("Shelf").Chest = Chest(S);
        // Added only when absent, since SecondTown adds its own AnimalSpawnerV2 before calling
        // Books.
        if (map.GetComponent<AnimalSpawnerV2>() == null) With<AnimalSpawnerV2>(map);
        var spawner = With<PushingBooksPuzzleSpawner>(map);
        spawner.Note = With<TextMeshPro>(Add<NoteTextHandler>("BooksNote")).GetComponent<NoteTextHandler>();
        spawner.Book = Add<HideableItem>("BookSpot").gameObject;
        return spawner;
    }

    // The dyeing room: three garments, a ghost, three dye pots, an empty one and the mixing bowl.
    DyingClothesPuzzleSpawner Dyeing(Component map)
    {
        var spawner = With<DyingClothesPuzzleSpawner>(map);
        (spawner.ScratchesString, spawner.ScreamsString, spawner.AlchoholString, spawner.ActingStrangeString) = ("SCRATCHS", "SCREAMS", "ALCHOHOL", "ACTING_STRANGE");
        spawner.Ghost = With<Examinable>(Add<Ghost>("Ghost")).GetComponent<Ghost>();
        // The ghost's second line is three colour placeholders split by spaces, which GhostColours
        // splits back into names.
        spawner.Ghost.GhostLine2String = new LocalizedString("Game", "{colour1} {colour2} {colour3}");
        ClothingItem Garment(string name) => With<Examinable>(Add<ClothingItem>(name)).GetComponent<ClothingItem>();
        (spawner.Shirt, spawner.Trousers, spawner.Dress) = (Garment("Shirt"), Garment("Trousers"), Garment("Dress"));
        foreach (var garment in new[] { spawner.Shirt, spawner.Trousers, spawner.Dress }) garment.ClothingRenderer = With<MeshRenderer>(garment);
        var clothes = Add<ClothesPuzzle>("Clothes");
        clothes.Ghost = spawner.Ghost;
        clothes.Items = new() { spawner.Shirt, spawner.Trousers, spawner.Dress };
        // Easy pots get colours 0, 1 and 2 by cast; the normal pots all start red.
        for (int i = 0; i < 3; i++)
        {
            spawner.EasyDyeLocations.Add(Pot((ColourEnum)i));
            spawner.NormalDyeLocations.Add(Pot(ColourEnum.RED));
        }
        // The empty pot starts red but is flagged empty.
        spawner.EmptyDye = Pot(ColourEnum.RED);
        spawner.EmptyDye.GetComponent<DyeContainerAction>().IsEmpty = true;
        spawner.ColourChart = Add<HideableItem>("Chart");
        var bowl = With<Examinable>(Add<MixingBowl>("Bowl")).GetComponent<MixingBowl>();
        bowl.LiquidRenderer = Add<MeshRenderer>("Liquid", bowl.transform);
        // The bowl's HideableItem, added by Add, is what the spawner gets.
        spawner.DyingBowl = bowl.GetComponent<HideableItem>();
        return spawner;
    }

    HideableItem Pot(ColourEnum colour)
    {
        // A dye pot with a fill renderer, a cork node and an Item named as a fake dye container,
        // returned as its HideableItem for the spawner's lists.
        var pot = Add<DyeContainerAction>("Pot");
        pot.ColourEnum = colour;
        pot.FillMaterial = Add<MeshRenderer>("Fill", pot.transform);
        pot.Cork = Node("Cork", pot.transform).gameObject;
        With<Item>(pot).fakeItemName = "fakeDyeContainer";
        return pot.GetComponent<HideableItem>();
    }

    // ---- the player ----

    static void Tap(KeyCode key)
    {
        // Press and release fall in separate steps, so the key is down in one frame and up in the
        // next.
        Input.Press(key);
        EngineLoop.Step();
        Input.Release(key);
        EngineLoop.Step();
    }

    // Looks at the object for a frame, presses USE if asked, and looks away; returns the help text
    // shown while looking.
    string Look(Component target, bool use = false)
    {
        var look = target.GetComponent<Examinable>();
        look.IsLooking = true;
        EngineLoop.Step();
        // Read while still looked at, before the use and look-away steps change it.
        string text = Help.text;
        if (use) Tap(KeyCode.E);
        (look.IsLooking, look.WasLooking) = (false, true);
        // Clearing IsLooking with WasLooking set, then stepping, lets the object handle the end of
        // the look.
        EngineLoop.Step();
        return text;
    }

    void Use(Component target) => Look(target, true);

    void Dye(DyeContainerAction dye, Component target)
    {
        // The pot goes into the hand first, then the target is used with it.
        Holder.heldItem = dye.GetComponent<Item>();
        Use(target);
    }

    // The book whose title the clue of the wall painting numbered order names.
    PushableBook BookOfPainting(int order)
    {
        // A book's help text starts with its quoted title, e.g. "book3" for the wall painting
        // whose clue names book3.
        string title = "\"" + Object.FindObjectsOfType<WallPainting>().Single(w => w.Order == order).PaintingClue.BookClues[0] + "\"";
        // Look steps the engine for every book tried; Single throws unless exactly one book
        // matches.
        return Object.FindObjectsOfType<PushableBook>().Single(b => Look(b).StartsWith(title));
    }

    // The ghost's second line names the shirt's, trousers' and dress's colours.
    Colour[] GhostColours(DyingClothesPuzzleSpawner dyeing)
    {
        // Using the ghost and waiting just over five seconds brings its second line, which splits
        // into one colour name per garment.
        var colours = dyeing.GetComponent<Colours>();
        Use(dyeing.Ghost);
        EngineLoop.RunFor(5.1f);
        var said = Events.GetText().Split(' ');
        EngineLoop.RunFor(5f);
        // Each name must match exactly one colour entry of the map by localized name.
        return said.Select(name => colours.ColourDictionary.Values.Single(c => c.Name.GetLocalizedString() == name)).ToArray();
    }

    // Opens the chest's cipher, turns each wheel to its angle and tries it.
    static void EnterCode(ChestInteraction chest, IEnumerable<float> code)
    {
        // Tapping E while looking at the chest opens its cipher; the final E tries the code.
        var look = chest.GetComponent<Examinable>();
        look.IsLooking = true;
        Tap(KeyCode.E);
        foreach (float angle in code)
        {
            // One tap per 40 degrees: W for negative angles, S for positive ones and none for 0;
            // e.g. 160 takes four S taps.
            for (int i = 0; i < Math.Abs(angle) / 40; i++)
            {
                Tap(angle < 0 ? KeyCode.W : KeyCode.S);
                // Each turn gets a further 0.2 second step before the next tap.
                EngineLoop.Step(0.2f);
            }
            // D follows each wheel's taps, before the next wheel's.
            Tap(KeyCode.D);
        }
        Tap(KeyCode.E);
    }

    static Texture Shown(Renderer renderer)
    {
        // The shown texture is read from the renderer's property block under _DetailAlbedoMap, not
        // from its material.
        var block = new MaterialPropertyBlock();
        renderer.GetPropertyBlock(block);
        return block.GetTexture("_DetailAlbedoMap");
    }

    // The shortest list of cells whose tiles slide into the gap until the ids read in order; null
    // when no such list exists.
    static List<int> Solve(int[] board)
    {
        // Breadth-first search over boards: each board's key maps to the board it came from and
        // the cell moved, the start having no parent, so the first solved board reached has the
        // fewest moves.
        var from = new Dictionary<string, (string, int)> { [string.Join(",", board)] = (null, -1) };
        var queue = new Queue<int[]>(new[] { board });
        while (queue.Count > 0)
        {
            var b = queue.Dequeue();
            // The gap is ignored: the board counts as solved when the remaining ids run in
            // ascending order, wherever the gap lies.
            var ids = b.Where(i => i >= 0).ToList();
            if (ids.SequenceEqual(ids.OrderBy(i => i)))
            {
                var moves = new List<int>();
                // Walks parents back to the start, inserting each move at the front so the list
                // runs from the start.
                for (var key = string.Join(",", b); from[key].Item1 != null; key = from[key].Item1) moves.Insert(0, from[key].Item2);
                return moves;
            }
            // The gap is the cell holding -1.
            int gap = Array.IndexOf(b, -1);
            // Cells above, below, left and right of the gap; left and right become -1 at row
            // edges, e.g. gap 3 has no left neighbour and gap 5 no right one.
            foreach (int cell in new[] { gap - 3, gap + 3, gap % 3 > 0 ? gap - 1 : -1, gap % 3 < 2 ? gap + 1 : -1 })
            {
                // Drops off-board cells, including those above row 0 and below row 2.
                if (cell < 0 || cell > 8) continue;
                var next = (int[])b.Clone();
                (next[gap], next[cell]) = (b[cell], -1);
                // TryAdd skips boards already seen, so each board is queued once and the search
                // ends.
                if (from.TryAdd(string.Join(",", next), (string.Join(",", b), cell))) queue.Enqueue(next);
            }
        }
        // Reached only when every reachable board has been tried without a sorted one.
        return null;
    }

    // ---- building blocks ----

    // A networked, hideable scene object under the scene root, its fields as the engine
    // deserializes them.
    T Add<T>(string name = null, Transform parent = null) where T : Component
    {
        // Named after the type unless a name is given, and put under the scene root unless a
        // parent is given.
        var go = new GameObject(name ?? typeof(T).Name);
        go.transform.SetParent(parent ?? S);
        go.AddComponent<PhotonView>();
        // Each object gets a PhotonView and a HideableItem; the type check keeps it from getting
        // HideableItem twice when T is HideableItem.
        if (typeof(T) != typeof(HideableItem)) go.AddComponent<HideableItem>();
        return Serialized(go.AddComponent<T>());
    }

    /// <summary>
    /// Adds to an existing object, without the PhotonView or HideableItem that Add puts on new
    /// ones.
    /// </summary>
    static T With<T>(Component on) where T : Component => Serialized(on.gameObject.AddComponent<T>());

    /// <summary>
    /// A bare transform under the root or the given parent, with no components.
    /// </summary>
    Transform Node(string name, Transform parent = null)
    {
        var node = new GameObject(name).transform;
        node.SetParent(parent ?? S);
        return node;
    }

    static void Prefab(string path, Action<Transform> children, params Type[] parts)
    {
        // Named by the last path segment, e.g. Chest1, with a PhotonView, inactive and outside the
        // scene root.
        var go = new GameObject(path.Split('/').Last(), typeof(PhotonView));
        go.SetActive(false);
        foreach (var part in parts) Serialized(go.AddComponent(part));
        children?.Invoke(go.transform);
        // Registered by the full path given.
        Resources.Register(path, go);
    }

    // The engine never leaves a serialized list, array, string or localized string null.
    static T Serialized<T>(T component) where T : Component
    {
        // Only public instance fields are touched, and only those still null.
        foreach (var field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            var type = field.FieldType;
            if (field.GetValue(component) != null) continue;
            if (type == typeof(string)) field.SetValue(component, "");
            else if (type == typeof(LocalizedString)) field.SetValue(component, new LocalizedString());
            else if (type.IsArray) field.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) field.SetValue(component, Activator.CreateInstance(type));
        }
        return component;
    }
}
