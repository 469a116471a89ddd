/*
 * Builds the wizard's maze by hand and plays its puzzles through the test player. BuildMaze
 * registers each room prefab in Resources under the name the spawner is given. It creates fourteen
 * MazeRoom objects with room 0 as the hub and start and room 1 as the exit, then adds the spawners
 * to an inactive map object and switches it on, so they run with every field in place. The tests
 * find what the spawners made with FindObjectsOfType and drive the riddle, weight and drops
 * puzzles with Use, Look, Pickup and EngineLoop time. They check doors, floors, shown items and
 * the voice-line text from Events, and only the setup test fixes the random seeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using Xunit;
using Object = UnityEngine.Object;

public class MazeTests : PlayerSceneTest
{
    public MazeTests() : base(1) { }

    /// <summary>
    /// Both fields are set by BuildMaze and read by the tests after it.
    /// </summary>
    List<MazeRoom> rooms;
    WizardMazePuzzleSpawner maze;

    /// <summary>A prefab: built inactive so that its parts wake up in each copy, registered at the end.</summary>
    GameObject Prefab(string path, Action<GameObject> build = null)
    {
        var root = View(Go(path));
        root.SetActive(false);
        // Parts are added while the root is inactive, and registration comes last so a lookup
        // never finds a half-built prefab.
        build?.Invoke(root);
        Resources.Register(path, root);
        return root;
    }

    /// <summary>
    /// Each voice-line list holds a single entry keyed by key, so Events.GetText can be compared
    /// with that key.
    /// </summary>
    static List<LocalizedString> Line(string key) => new List<LocalizedString> { new LocalizedString("Game", key) };

    /// <summary>The wizard's maze: fourteen rooms, the room prefabs and the spawner on its map object.</summary>
    void BuildMaze(int riddles = 1, int weights = 1)
    {
        // These prefabs have no parts of their own and are registered only so lookups by these
        // paths find an object.
        foreach (string path in new[] { "prefabs/items/books/Book", "prefabs/puzzles/FullAlchohol", "prefabs/puzzles/EmptyAlchohol", "Start", "Exit" }) Prefab(path);
        // Each of the four animal rooms holds one hideable Animal; the setup test expects all four
        // to be made.
        foreach (string animal in new[] { "Chickens", "Pigs", "Sheep", "Cows" })
            Prefab(animal, r => r.AddComponent<AnimalRoom>().Animals = Hideables(1, "Animal", r.transform));
        Prefab("Kitchen", r => r.AddComponent<KitchenRoom>().FoodClue = Thing("Food", r.transform).AddComponent<FoodClue>());
        Prefab("Scratches", r =>
        {
            r.AddComponent<ScratchesRoom>();
            // Two doors each carry a renderer with its own material and a ScratchesSpawn with a
            // scratches material.
            for (int i = 0; i < 2; i++)
            {
                var door = Go("Door", r.transform, typeof(PhotonView), typeof(Renderer));
                door.GetComponent<Renderer>().material = new Material();
                door.AddComponent<ScratchesSpawn>().ScratchesMaterial = new Material();
            }
        });
        Prefab("Screams", r =>
        {
            var screams = r.AddComponent<ScreamsRoom>();
            screams.EasyBooks = Hideables(1, "Easy book", r.transform);
            screams.HiddenBooks = Hideables(1, "Hidden book", r.transform);
        });
        Prefab("Alcohol", r =>
        {
            r.AddComponent<AlchoholRoom>();
            for (int i = 0; i < 3; i++) Go("Bottle", r.transform, typeof(AlchoholSpawn));
        });
        Prefab("Library", r => r.AddComponent<LibraryRoom>().Clues = Hideables(1, "Clue", r.transform));
        Prefab("Drops", r =>
        {
            var drops = r.AddComponent<DropsRoom>();
            drops.Chest = Thing("Chest", r.transform, typeof(Animator)).AddComponent<DescriptionOnlyChest>();
            drops.Bone = Hideable("Bone", r.transform);
            drops.Dirt = Hideable("Dirt", r.transform);
            drops.Horn = Hideable("Horn", r.transform);
            // Nine symbols, one for each of the nine textures the chest spawner is given below.
            drops.Symbols = Enumerable.Range(0, 9).Select(i =>
            {
                var symbol = Go("Symbol " + i, r.transform, typeof(Renderer)).AddComponent<CipherSymbol>();
                symbol.SymbolRenderer = symbol.GetComponent<Renderer>();
                return symbol;
            }).ToList();
            // Six books, one for each cipher wheel the drops test turns.
            drops.Books = Enumerable.Range(0, 6).Select(i => Thing("Book " + i, r.transform).AddComponent<LookToRead>()).ToList();
            // Each PictureEnum value gets one clue whose text is "book_" and the picture's name,
            // so a book's help text leads back to exactly one picture.
            drops.BookClues = Enum.GetValues(typeof(PictureEnum)).Cast<PictureEnum>()
                .Select(p => new DropsRoom.BookClue { picture = p, Clues = new List<string> { "book_" + p } }).ToList();
        });
        // One prefab holds both riddle and weight parts, and each spawned copy is set up as one
        // kind or the other through isWeightPuzzle.
        Prefab("Puzzle room", r =>
        {
            var room = r.AddComponent<RoomPrefab>();
            room.RoomItems = Go("Items", r.transform);
            room.noteClue = Hideable("Note", r.transform).gameObject.AddComponent<NoteTextHandler>();
            room.noteClue.gameObject.AddComponent<NoAction>();
            Go("Text", room.noteClue.transform, typeof(TextMeshPro));
            // Four answers match the riddle's four strings: one right and three wrong.
            room.Answers = Enumerable.Range(0, 4).Select(i =>
            {
                var answer = Thing("Answer " + i, room.RoomItems.transform, typeof(HideableItem), typeof(Animator)).AddComponent<Answer>();
                answer.gameObject.AddComponent<AnswerTriggerButton>().Answer = answer;
                answer.Word = Go("Word", answer.transform, typeof(TextMeshPro));
                answer.RoomPrefab = room;
                return answer;
            }).ToList();
            room.WeightPuzzleObjects = Hideable("Scale", r.transform);
            // Weights 3, 4 and 5 are made, and only 3 plus 4 reaches the clue's answer of 7.
            room.Weights = new[] { 3, 4, 5 }.Select(w =>
            {
                var weight = Thing("Weight " + w, r.transform, typeof(Rigidbody), typeof(MyPUNTransformView), typeof(NoAction), typeof(HideableItem), typeof(Weight));
                weight.GetComponent<Weight>().weight = w;
                var item = weight.AddComponent<Item>();
                item.fakeItemName = "fakeWeightType" + w;
                item.itemNameString = new LocalizedString("Game", "weight");
                return weight.GetComponent<HideableItem>();
            }).ToList();
            room.WeightButton = Thing("Weight button", r.transform, typeof(HideableItem), typeof(WeightButton)).AddComponent<PressWeightButton>();
            room.WeightButton.RoomPrefab = room;
            // The button gets one spot for each weight, holding that weight's value.
            room.WeightButton.GetComponent<WeightButton>().WeightLocations = room.Weights.Select(w =>
            {
                var spot = Go("Spot", room.WeightButton.transform).AddComponent<Weight>();
                spot.weight = w.GetComponent<Weight>().weight;
                return spot;
            }).ToList();
            Thing("Start button", r.transform, typeof(Animator)).AddComponent<PuzzleTriggerButton>().RoomPrefab = room;
            // With 60 seconds the timeout test expects the warning by 31 seconds, the floor
            // dropped by 60.5 and restored by 64.
            room.NormalRiddleTimeLimit = room.NormalWeightTimeLimit = 60;
            room.PuzzleStartVoiceLines = Line("puzzle_start");
            room.TimeWarningVoiceLines = Line("puzzle_warning");
            room.CompeleteVoiceLines = Line("puzzle_complete");
            room.FailVoiceLines = Line("puzzle_fail");
        });

        // Fourteen rooms with drop points ten units apart along x; room 3's is at (30, 0, 5).
        rooms = Enumerable.Range(0, 14).Select(i =>
        {
            var room = View(Go("Room " + i)).AddComponent<MazeRoom>();
            room.RoomPrefabSpawnLocation = Go("Centre", room.transform);
            room.DropPoint = Go("Drop point", room.transform);
            room.DropPoint.transform.position = new Vector3(i * 10, 0, 5);
            room.Floor = Go("Floor", room.transform);
            // The exit wall sits in a Walls parent next to a TorchHolder, and the exit room is
            // expected to lose this wall.
            room.ExitWallToRemove = Go("Wall", Go("Walls", room.transform).transform);
            Go("TorchHolder", room.ExitWallToRemove.transform.parent);
            room.AdjoiningDoors = new List<OpenDoor>();
            // Each room gets its own door, which Locked reads.
            Door("Door", room.transform);
            return room;
        }).ToList();
        // The start room is a hub: every room's door opens onto it.
        rooms[0].AdjoiningDoors = rooms.Skip(1).Select(r => r.GetComponentInChildren<OpenDoor>()).ToList();
        // Room 0 is the only possible start and room 1 the only possible exit, so StartingRoom
        // must be rooms[0].
        rooms[0].PotentialStartingRoom = true;
        rooms[1].PotentialExitRoom = true;
        Thing("Teleporter").AddComponent<MazeTeleporter>();
        Make<FakeClueAppender>().enabled = false;

        var map = View(Go("Maze"));
        // The map stays inactive while its spawners are set up, so none of them runs on half-set
        // fields.
        map.SetActive(false);
        map.AddComponent<MonsterSpawner>();
        var riddleSpawner = map.AddComponent<RiddlePuzzleSpawner>();
        var weightSpawner = map.AddComponent<WeightRoomPuzzleSpawner>();
        // Both lists get Max(riddles, weights) entries, so either count finds enough entries; for
        // (2, 0) that is two riddles and two weight clues.
        for (int i = 0; i < Math.Max(riddles, weights); i++)
        {
            riddleSpawner.Riddles.Add(new RiddlePuzzleSpawner.Riddle
            {
                ClueString = "riddle", AnswerString = "right", WrongAnswerStrings = new List<string> { "wrong_1", "wrong_2", "wrong_3" }
            });
            weightSpawner.NormalWeightClues.Add(new WeightRoomPuzzleSpawner.WeightClue { ClueString = "weigh_seven", Answer = 7 });
        }
        // SymbolsDictionary is static, so it is emptied to drop any entries from an earlier test
        // before the chest spawner fills it.
        ChestPuzzleSpawner.SymbolsDictionary.Clear();
        map.AddComponent<ChestPuzzleSpawner>().SymbolTextures = Enumerable.Range(0, 9).Select(i => new Texture()).ToList();
        var drops = map.AddComponent<DropsPuzzleSpawner>();
        drops.DropsRoomPrefab = "Drops";
        drops.Cipher = Puzzles.Cipher;
        maze = map.AddComponent<WizardMazePuzzleSpawner>();
        maze.StartingAreaPrefab = "Start";
        maze.ExitAreaPrefab = "Exit";
        maze.ChickenRoomPrefab = "Chickens";
        maze.PigRoomPrefab = "Pigs";
        maze.SheepRoomPrefab = "Sheep";
        maze.CowRoomPrefab = "Cows";
        maze.KitchenRoomPrefab = "Kitchen";
        maze.ScratchesRoomPrefab = "Scratches";
        maze.ScreamsRoomPrefab = "Screams";
        maze.AlchoholRoomPrefab = "Alcohol";
        maze.LibraryRoomPrefab = "Library";
        maze.MazeRoomType1 = "Puzzle room";
        maze.NumberOfRiddles = riddles;
        maze.NumberOfWeightPuzzles = weights;
        maze.RoomPrefabs = new List<GameObject>();
        EngineLoop.Step();
        map.SetActive(true);
        // Two frames after activation let the spawners lay out every room before BuildMaze
        // returns.
        EngineLoop.Run(2);
    }

    /// <summary>
    /// FindObjectsOfType skips inactive objects, so the inactive prefab roots are not counted.
    /// </summary>
    static List<T> Made<T>() where T : Component => Object.FindObjectsOfType<T>().ToList();

    /// <summary>
    /// Single throws unless exactly one room matches; a spawned puzzle room is told apart by its
    /// kind and by having note text set.
    /// </summary>
    RoomPrefab PuzzleRoom(bool weights) => Made<RoomPrefab>().Single(r => r.isWeightPuzzle == weights && r.noteClue.TextValue != null);

    static bool Locked(MazeRoom room) => room.GetComponentInChildren<OpenDoor>().isLocked;

    [Fact]
    public void MazeSetupGivesEveryRoomItsPart()
    {
        // A monster that eats an animal, and the first decoy pick: the first value left.
        UnityEngine.Random.InitState(1);
        // The game's own generator is seeded too, so the decoy pick below is repeatable.
        RandomNumberGenerator.RandomGenerator = new System.Random(1);
        BuildMaze();
        // The chosen monster's name is shared through the room's "monster" property.
        Assert.Equal(MonsterSpawner.currentMonster.GetName(), PhotonNetwork.CurrentRoom.CustomProperties["monster"]);
        Assert.Same(rooms[0], maze.StartingRoom);
        // The exit room's wall is removed, which opens the way out.
        Assert.False(rooms[1].ExitWallToRemove.activeSelf);
        Assert.Equal(4, Made<AnimalRoom>().Count);
        // The kitchen's food holds the decoy: another animal, never none.
        Assert.DoesNotContain(Made<KitchenRoom>().Single().FoodClue.AnimalInFood, new[] { AnimalEnum.NONE, MonsterSpawner.currentMonster.GetEats() });
        Assert.Single(Made<ScratchesRoom>());
        Assert.Single(Made<ScreamsRoom>());
        Assert.Single(Made<AlchoholRoom>());
        Assert.Single(Made<LibraryRoom>());
        Assert.Single(Made<DropsRoom>());
        // Two rooms are left for puzzles: one riddle and one weight room, both behind locked doors.
        Assert.Equal(2, Made<RoomPrefab>().Count);
        Assert.Equal("riddle", PuzzleRoom(false).noteClue.TextValue);
        Assert.Equal(7, PuzzleRoom(true).WeightButton.GetComponent<WeightButton>().TargetWeight);
        Assert.Equal(new[] { "right", "wrong_1", "wrong_2", "wrong_3" },
            PuzzleRoom(false).Answers.Select(a => a.Word.GetComponent<TextMeshPro>().text).OrderBy(w => w));
        // Nothing of a puzzle shows before it is started, the real answer included.
        Assert.All(Made<RoomPrefab>(), r => Assert.DoesNotContain(r.GetComponentsInChildren<HideableItem>(true), Shown));
        // No door is locked before a puzzle starts.
        Assert.DoesNotContain(rooms, Locked);
    }

    [Theory]
    [InlineData(2, 0)]
    [InlineData(0, 2)]
    public void EveryRoomLeftCanHoldAPuzzleAndAllDoorsStillUnlock(int riddles, int weights)
    {
        // Two rooms are left after the special rooms: both take a riddle, or both a weight puzzle.
        BuildMaze(riddles, weights);
        // Riddle rooms are counted by having note text set, weight rooms by isWeightPuzzle.
        Assert.Equal(riddles, Made<RoomPrefab>().Count(r => !r.isWeightPuzzle && r.noteClue.TextValue != null));
        Assert.Equal(weights, Made<RoomPrefab>().Count(r => r.isWeightPuzzle));
        Assert.DoesNotContain(rooms, Locked);
    }

    /// <summary>
    /// Gives the first answer whose word is "right" when right is true, and otherwise the first
    /// whose word is anything else.
    /// </summary>
    Answer Answer(RoomPrefab room, bool right) => room.Answers.First(a => (a.Word.GetComponent<TextMeshPro>().text == "right") == right);

    void Begin(RoomPrefab room)
    {
        // Starting a puzzle locks its door, shows the note and plays the start line.
        Use(room.GetComponentInChildren<PuzzleTriggerButton>());
        Assert.True(Locked(room.MazeRoom));
        Assert.True(Shown(room.noteClue));
        Assert.Equal("puzzle_start", Events.GetText());
    }

    [Fact]
    public void RightAnswerUnlocksTheRiddleRoom()
    {
        BuildMaze();
        RoomPrefab room = PuzzleRoom(false);
        Begin(room);
        // Once started, all four answers are shown.
        Assert.All(room.Answers, a => Assert.True(Shown(a)));
        Use(Answer(room, true));
        Assert.True(room.complete);
        // The right answer completes the room and unlocks its door.
        Assert.False(Locked(room.MazeRoom));
        Assert.Equal("puzzle_complete", Events.GetText());
    }

    [Fact]
    public void WrongAnswerDropsTheFloorAndTheRoomCanBeTriedAgain()
    {
        BuildMaze();
        RoomPrefab room = PuzzleRoom(false);
        Begin(room);
        Use(Answer(room, false));
        // A wrong answer drops the floor, hides the room's items and plays the fail line.
        Assert.False(room.MazeRoom.Floor.activeSelf);
        Assert.False(room.RoomItems.activeSelf);
        Assert.Equal("puzzle_fail", Events.GetText());
        // The door the player came in by opens again, and the teleporter takes them back to the start.
        Assert.False(Locked(room.MazeRoom));
        Use(Object.FindObjectOfType<MazeTeleporter>());
        // The teleporter puts the player at the start room's drop point.
        Assert.Equal(maze.StartingRoom.DropPoint.transform.position, Player.transform.position);
        // After a little over three seconds the floor is back and the note is shown again.
        EngineLoop.RunFor(3.1f, 0.1f);
        Assert.True(room.MazeRoom.Floor.activeSelf);
        Assert.True(Shown(room.noteClue));

        // The retry is made from inside the room.
        Player.transform.position = room.transform.position;
        Use(Answer(room, true));
        Assert.True(room.complete);
    }

    [Fact]
    public void TimeoutDropsTheFloorAfterAWarning()
    {
        BuildMaze();
        RoomPrefab room = PuzzleRoom(false);
        Begin(room);
        // At 31 seconds the warning has played and the floor is still there.
        EngineLoop.RunFor(31, 0.5f);
        Assert.Equal("puzzle_warning", Events.GetText());
        Assert.True(room.MazeRoom.Floor.activeSelf);
        // By 60.5 seconds the floor has dropped and the fail line has played.
        EngineLoop.RunFor(29.5f, 0.5f);
        Assert.False(room.MazeRoom.Floor.activeSelf);
        Assert.Equal("puzzle_fail", Events.GetText());
        // By 64 seconds the floor is back, and the room stays incomplete.
        EngineLoop.RunFor(3.5f, 0.5f);
        Assert.True(room.MazeRoom.Floor.activeSelf);
        Assert.False(room.complete);
    }

    [Fact]
    public void AnswerWatchedThroughTheDropShowsItsHintAsSoonAsItIsBack()
    {
        BuildMaze();
        RoomPrefab room = PuzzleRoom(false);
        Begin(room);
        // The right answer is looked at before the time runs out and is kept in view through the
        // drop.
        Look(Answer(room, true));
        EngineLoop.RunFor(61, 0.5f);
        Assert.False(room.RoomItems.activeSelf);
        while (!room.RoomItems.activeSelf) EngineLoop.Step(0.5f);
        EngineLoop.Step();
        Assert.Equal("Press [E] to press button", Help.text);
    }

    [Fact]
    public void WeightRoomOpensForWeightsAddingUpToItsAnswer()
    {
        Make<ProceduralWorlds.WaterSystem.PWS_WaterSystem>().transform.position = Vector3.down * 10; // below the floor, so items can be dropped
        BuildMaze();
        RoomPrefab room = PuzzleRoom(true);
        Begin(room);
        // Weights are keyed by value, so Put(3) picks up the 3 weight.
        Dictionary<float, Item> weights = room.Weights.ToDictionary(w => w.GetComponent<Weight>().weight, w => w.GetComponent<Item>());
        // Picking up a weight and then using the button places it on the scale.
        void Put(float weight) { Pickup(weights[weight]); Use(room.WeightButton); }
        Put(5);
        // A second press checks the scale: 5 alone is not 7, so the floor drops.
        Use(room.WeightButton);
        Assert.False(room.MazeRoom.Floor.activeSelf);
        EngineLoop.RunFor(3.1f, 0.1f);
        // After the failure the weights not placed, 3 and 4, are shown again.
        Assert.True(Shown(weights[3]) && Shown(weights[4]));

        // The 5 is taken back off, and 3 and 4 are placed, making 7.
        Pickup(weights[5]);
        Put(3);
        Put(4);
        Use(room.WeightButton);
        Assert.True(room.complete);
        Assert.False(Locked(room.MazeRoom));

        // Once complete, a press with a weight taken off and dropped is no answer at all.
        Pickup(weights[4]);
        Tap(KeyCode.G);
        Use(room.WeightButton);
        // Nothing fails: the floor stays and the last line is still the complete line.
        Assert.True(room.MazeRoom.Floor.activeSelf);
        Assert.Equal("puzzle_complete", Events.GetText());
    }

    [Fact]
    public void DropsRoomCodeReadFromItsBooksOpensItsChest()
    {
        BuildMaze();
        DropsRoom drops = Made<DropsRoom>().Single();
        List<PictureEnum> pictures = Enum.GetValues(typeof(PictureEnum)).Cast<PictureEnum>().ToList();
        // Using the chest opens the shared cipher puzzle.
        Use(drops.Chest);
        Assert.True(Shown(Puzzles.Cipher));
        for (int wheel = 0; wheel < 6; wheel++)
        {
            // Each book tells a picture; the symbol beside that picture is the wheel's.
            Look(drops.Books[wheel]);
            // The help text is the book's clue, which names its picture.
            PictureEnum picture = drops.BookClues.Single(c => c.Clues.Contains(Help.text)).picture;
            // Symbols are indexed in PictureEnum order, so the picture's position gives its
            // symbol.
            Texture symbol = drops.Symbols[pictures.IndexOf(picture)].SymbolTexture;
            // The symbol's key in SymbolsDictionary is the angle its wheel must reach.
            int angle = ChestPuzzleSpawner.SymbolsDictionary.Single(kv => kv.Value == symbol).Key;
            Puzzles.Cipher.SelectWheel(wheel);
            // The wheel is moved Abs(angle)/40 times in the direction of the angle's sign; an
            // angle of -120 gives three moves of -1.
            for (int step = 0; step < Math.Abs(angle) / 40; step++)
            {
                Puzzles.Cipher.MoveActiveWheel(Math.Sign(angle));
                // Each move gets a quarter second of engine time before the next one.
                EngineLoop.RunFor(0.25f, 0.05f);
            }
        }
        Puzzles.Cipher.TryOpen();
        Assert.True(Puzzles.Cipher.isOpen);
        // After two looks at the open chest it is Opened.
        Look(drops.Chest);
        Look(drops.Chest);
        Assert.True(drops.Chest.Opened);
        // Each leave-behind kind has its own chest text, and the no-leave-behind case has its own
        // as well.
        var loot = new Dictionary<LeaveBehindEnum, string> { { LeaveBehindEnum.BONE, "chest_bones" }, { LeaveBehindEnum.DIRT, "chest_dirt" }, { LeaveBehindEnum.HORN, "chest_horn" }, { LeaveBehindEnum.NONE, "chest_empty" } };
        // The help text must match what the current monster leaves behind.
        Assert.Equal(loot[MonsterSpawner.currentMonster.GetLeavesBehind()], Help.text);
    }
}
