/*
 * Scenario tests for doors, chests, locks and the spawners that lock houses and hide keys. Most
 * tests build an ItemScene, which supplies the player, the item holder, the help text and the
 * puzzles, and place the object under test at (0, 1, 2). They then drive the object with key
 * presses and engine time and check its state, the help text's localisation key and the inventory.
 * The helpers at the end build a door, a generic examinable thing, a chest with its lid and
 * container, a numbered key and a house. Each test then sets only the fields that matter to it.
 * Tests that read GameController.Difficulty set it before anything else is built.
 */
using System.Collections.Generic;
using System.Linq;
using Lockpicking;
using Photon.Pun;
using UnityEngine;
using UnityEngine.Localization;
using Xunit;

public class DoorsTests : GameTest
{
    [Fact]
    public void UseOpensAndClosesADoor()
    {
        var s = new ItemScene();
        OpenDoor door = Door();
        s.LookAt(door);
        // Looking at a closed, unlocked door shows the open_door key.
        Assert.Equal("open_door", s.Help.text);

        // After 1.5 seconds the swing has finished and the leaf sits at 90 degrees about its local
        // y. A second press of E turns it back to 0.
        s.Press(KeyCode.E);
        EngineLoop.RunFor(1.5f);
        Assert.True(door.isOpen);
        Assert.Equal(90f, door.doorObj.transform.localEulerAngles.y, 3);

        s.Press(KeyCode.E);
        EngineLoop.RunFor(1.5f);
        Assert.False(door.isOpen);
        Assert.Equal(0f, door.doorObj.transform.localEulerAngles.y, 3);
    }

    /// <summary>
    /// A Z mode leaf turned on its own z axis, and a Y mode leaf in a house lying on its side so
    /// that the swing round the world's left axis turns the leaf's local y.
    /// </summary>
    [Theory]
    [InlineData(DoorOpenMethod.Z_Mode, 0f, 30f)]
    [InlineData(DoorOpenMethod.Y_Mode, 90f, 0f)]
    public void ADoorOpensToItsAngleAndClosesBackToItsClosedPose(DoorOpenMethod mode, float houseZ, float leafZ)
    {
        var s = new ItemScene();
        var house = new GameObject("House");
        OpenDoor door = Door(house.transform, mode, new Vector3(0, 0, leafZ));
        // The house is turned only after the door has been built and woken. For Y mode that turn
        // puts the world's swing axis onto the leaf's local y.
        house.transform.eulerAngles = new Vector3(0, 0, houseZ);
        // The closed pose is kept as a quaternion. Closing is then checked with Quaternion ==,
        // which allows a small rounding difference that Euler angles read back from a rotation
        // would not.
        Quaternion closed = door.doorObj.transform.localRotation;
        s.LookAt(door);

        s.Press(KeyCode.E);
        EngineLoop.RunFor(1.5f);
        // Opening should reach local (0, 90, leafZ): (0, 90, 30) for the Z mode case and (0, 90,
        // 0) for the Y mode case. The read angles are printed if the check fails.
        Assert.True(Vector3.Distance(new Vector3(0, 90, leafZ), door.doorObj.transform.localEulerAngles) < 0.01f, door.doorObj.transform.localEulerAngles.ToString());
        s.Press(KeyCode.E);
        EngineLoop.RunFor(1.5f);
        Assert.True(closed == door.doorObj.transform.localRotation, door.doorObj.transform.localEulerAngles.ToString());
    }

    [Fact]
    public void ALockedDoorOpensOnlyWithAHeldKeyOfItsId()
    {
        var s = new ItemScene();
        OpenDoor door = Door();
        // The door is locked with id 7. Keys 3 and 7 are made, and the wrong one is held first.
        door.LockDoor(7);
        Key wrong = Key(s, 3), right = Key(s, 7);
        s.PickUp(wrong);
        s.LookAt(door);
        // With key 3 held, the hint is wrong_key_door, and a one-second Mouse0 hold followed by E
        // leaves the door locked and shut.
        Assert.Equal("wrong_key_door", s.Help.text);
        s.Press(KeyCode.Mouse0, 1f);
        s.Press(KeyCode.E);
        Assert.True(door.isLocked);
        Assert.False(door.isOpen);

        // Once key 7 is picked up the hint becomes unlock_door. A one-second hold unlocks the
        // door, and isOpen is already true right after the following E.
        s.PickUp(right);
        s.LookAt(door);
        Assert.Equal("unlock_door", s.Help.text);
        s.Press(KeyCode.Mouse0, 1f);
        Assert.False(door.isLocked);
        s.Press(KeyCode.E);
        Assert.True(door.isOpen);
    }

    [Fact]
    public void ABarricadeIsPlacedFromInsideAndKeepsTheDoorShut()
    {
        var s = new ItemScene();
        OpenDoor door = Door();
        // A plain item of the fakeBarricade kind gets a Barricade component, wired to the item's
        // Examinable and a new HoldToActivate.
        NoAction plank = s.Item<NoAction>("Barricade", "fakeBarricade");
        var barricade = plank.gameObject.AddComponent<Barricade>();
        barricade.Examinable = plank.GetComponent<Examinable>();
        barricade.HoldToActivate = plank.gameObject.AddComponent<HoldToActivate>();
        s.PickUp(plank);
        // The player is put into the trigger on the door's inside and then looks at the outline,
        // not the door. One step updates the hint to barricade_door.
        door.InsideOfDoor.SendMessage("OnTriggerEnter", s.Player.GetComponent<Collider>());
        s.LookAt(door.BarricadeOutline);
        EngineLoop.Step();
        Assert.Equal("barricade_door", s.Help.text);

        // A one-second hold places the plank. It leaves the inventory, becomes a child of the
        // door, and the outline hides. After that, E on the door no longer opens it.
        s.Press(KeyCode.Mouse0, 1f);
        Assert.True(door.isBarricaded);
        Assert.Same(door, barricade.attachedTo);
        Assert.Same(door.transform, plank.transform.parent);
        Assert.Empty(s.Holder.Inventory);
        Assert.False(door.BarricadeOutline.gameObject.activeSelf);
        s.LookAt(door);
        s.Press(KeyCode.E);
        Assert.False(door.isOpen);
    }

    [Fact]
    public void ATimeButtonOpensTheDoorForTheTimeOfTheDifficulty()
    {
        // Difficulty 1 selects TotalTimeNormal, so the button holds the door open for 2 seconds,
        // not the easy 5.
        GameController.Difficulty = 1;
        var s = new ItemScene();
        OpenDoor door = Door();
        var button = Thing<OpenDoorTimeButton>("Button");
        button.gameObject.AddComponent<AudioSource>();
        button.gameObject.AddComponent<Animator>();
        button.Door = door;
        button.DoorOpenedSomewhereString = new LocalizedString();
        button.TotalTimeEasy = 5;
        button.TotalTimeNormal = 2;
        s.LookAt(button);
        s.Press(KeyCode.E);
        Assert.True(button.pressed);
        Assert.True(door.isOpen);

        // At 1.8 seconds the door is still open. By 2.2 seconds it has shut and the button has
        // reset, which brackets the 2-second time.
        EngineLoop.RunFor(1.8f);
        Assert.True(door.isOpen);
        EngineLoop.RunFor(0.4f);
        Assert.False(door.isOpen);
        Assert.False(button.pressed);

        // Called directly, ToggleButton opens and shuts the door on each call, with no timer
        // involved.
        button.ToggleButton();
        Assert.True(door.isOpen);
        button.ToggleButton();
        Assert.False(door.isOpen);
    }

    [Fact]
    public void TheDoorTriggersKeepWhoIsInsideTheHouse()
    {
        var s = new ItemScene();
        var house = new GameObject("House");
        OpenDoor door = Door(house.transform);
        var entered = ItemScene.Add<PlayerEntered>("Entered", door.transform);
        var left = ItemScene.Add<PlayerLeft>("Left", door.transform);
        House inside = house.AddComponent<House>();
        OpenDoor enteredBy = null;
        entered.PlayerEnteredEvent.AddListener(d => enteredBy = d);
        // One step starts the new triggers and the House before the player is pushed through them.
        EngineLoop.Step();
        var status = s.Player.GetComponent<PlayerStatusHandler>();

        // The PlayerEntered trigger sets the player's InHouse to the door's house and raises
        // PlayerEnteredEvent with that door. The PlayerLeft trigger clears InHouse again.
        entered.SendMessage("OnTriggerEnter", s.Player.GetComponent<Collider>());
        Assert.Same(inside, status.InHouse);
        Assert.Same(door, enteredBy);
        left.SendMessage("OnTriggerEnter", s.Player.GetComponent<Collider>());
        Assert.Null(status.InHouse);
    }

    [Fact]
    public void PickingEveryLockAtItsAngleUnlocksThePuzzleDoor()
    {
        var s = new ItemScene();
        OpenDoor door = Door();
        // The door locked with id 5 is the lockpick puzzle's door. Two locks are placed before the
        // step, so both exist when SetupLocks runs.
        door.LockDoor(5);
        ItemScene.Add<LockpickPuzzle>("Lockpick puzzle").Door = door;
        Lock[] locks = { Thing<Lock>("Lock 1"), Thing<Lock>("Lock 2") };
        EngineLoop.Step();
        ItemScene.Add<LockSpawner>("Lock spawner").SetupLocks();
        Keyhole keyhole = s.Puzzles.Keyhole;
        var angles = new List<float>();

        foreach (Lock aLock in locks)
        {
            // A new lockpick is picked up for each lock, because a successful pick uses it up and
            // the inventory is empty afterwards.
            s.PickUp(s.Item<NoAction>("Lockpick", "fakeLockpick").gameObject.AddComponent<Lockpick>());
            s.LookAt(aLock);
            // E then Escape opens and closes the puzzle again. A second E opens the keyhole for
            // this lock.
            s.Press(KeyCode.E);
            s.Press(KeyCode.Escape);
            Assert.False(s.Puzzles.IsPuzzleOpen());
            s.Press(KeyCode.E);
            Assert.True(keyhole.gameObject.activeSelf);
            Assert.Same(aLock, keyhole.OpeningLock);
            float angle = keyhole.LockAngle;
            angles.Add(angle);
            // The test takes D as turning toward a positive angle and A toward a negative one.
            KeyCode toward = angle > 0 ? KeyCode.D : KeyCode.A, away = angle > 0 ? KeyCode.A : KeyCode.D;

            // Half a second the wrong way, then a 1.2-second E, must fail. Turning toward the
            // angle for (|angle| + 30) / 60 seconds, for example 1.5 s for an angle of 60, first
            // undoes the 30 degrees turned away and then reaches the angle at 60 degrees a second.
            s.Press(away, 0.5f);
            s.Press(KeyCode.E, 1.2f);
            Assert.False(aLock.Opened);
            s.Press(toward, (Mathf.Abs(angle) + 30f) / 60f);
            s.Press(KeyCode.E, 1.2f);
            Assert.True(aLock.Opened);
            Assert.Empty(s.Holder.Inventory);
            // A second later the puzzle has closed. The door unlocks only once the second lock is
            // open, so the check expects it unlocked only for locks[1].
            EngineLoop.RunFor(1f);
            Assert.False(s.Puzzles.IsPuzzleOpen());
            Assert.Equal(aLock == locks[1], !door.isLocked);
        }
        // Each lock's angle lies within -90 to 90 degrees, and the two locks have different
        // angles.
        Assert.All(angles, a => Assert.InRange(a, -90f, 90f));
        Assert.NotEqual(angles[0], angles[1]);
    }

    [Fact]
    public void TheRightCipherCodeOpensTheChestWhichGivesItsItem()
    {
        var s = new ItemScene();
        Item book = s.Item<NoAction>("Clue book", "fakeBook").GetComponent<Item>();
        var chest = Chest<ChestInteraction>();
        chest.Contains = book;
        chest.isCipher = true;
        Cipher cipher = s.Puzzles.Cipher;
        // The cipher's target angles are 40 and -40 for the first two dials and 0 for the other
        // four.
        cipher.unlockAngle = new float[] { 40, -40, 0, 0, 0, 0 };
        s.LookAt(chest);
        Assert.Equal("examine_lock", s.Help.text);
        // The book stays inactive until the chest has opened.
        Assert.False(book.gameObject.activeSelf);
        s.Press(KeyCode.E);
        Assert.True(cipher.gameObject.activeSelf);

        // After the first presses and 15 engine steps, E leaves the cipher and the chest closed.
        // Adding D and W, then 15 more steps, makes E open both and shows the book.
        s.Press(KeyCode.E);
        s.Press(KeyCode.S);
        EngineLoop.Run(15);
        s.Press(KeyCode.E);
        Assert.False(cipher.isOpen);
        Assert.False(chest.opened);

        s.Press(KeyCode.D);
        s.Press(KeyCode.W);
        EngineLoop.Run(15);
        s.Press(KeyCode.E);
        EngineLoop.Step();
        Assert.True(cipher.isOpen);
        Assert.True(chest.opened);
        Assert.True(book.gameObject.activeSelf);

        // Escape leaves the cipher view. F then takes the book into the inventory and marks the
        // chest looted.
        s.Press(KeyCode.Escape);
        s.Press(KeyCode.F);
        Assert.Equal(new[] { book }, s.Holder.Inventory);
        Assert.True(chest.looted);
    }

    [Fact]
    public void AChestWithAKeyIdOpensWithThatKeyOnly()
    {
        var s = new ItemScene();
        Item book = s.Item<NoAction>("Clue book", "fakeBook").GetComponent<Item>();
        var chest = Chest<ChestInteraction>();
        // SetContains gives the chest its book and key id 5.
        chest.SetContains(book, 5);
        Key wrong = Key(s, 4), right = Key(s, 5);
        s.PickUp(wrong);
        s.LookAt(chest);
        Assert.Equal("open_with_key", s.Help.text);
        // With key 4 held, E leaves the chest shut. With key 5 held, it opens and the used key's
        // object is switched off. F then adds the book after key 4, which is still in the
        // inventory.
        s.Press(KeyCode.E);
        Assert.False(chest.opened);

        s.PickUp(right);
        s.LookAt(chest);
        s.Press(KeyCode.E);
        Assert.True(chest.opened);
        Assert.False(right.gameObject.activeSelf);
        s.Press(KeyCode.F);
        Assert.Equal(new[] { wrong.GetComponent<Item>(), book }, s.Holder.Inventory);
    }

    [Fact]
    public void AnAutoOpenChestOpensOnlyWhenItsPuzzleOpensIt()
    {
        var s = new ItemScene();
        Item coin = s.Item<NoAction>("Coin", "fakeRareCoin").GetComponent<Item>();
        var chest = Chest<AutoOpenChest>();
        chest.Contains = coin;
        s.LookAt(chest);
        Assert.Equal("locked_chest", s.Help.text);
        // While locked, neither E nor F does anything. Only Open, called directly, sets the lid's
        // openLid flag, after which F loots the coin.
        s.Press(KeyCode.E);
        s.Press(KeyCode.F);
        Assert.False(chest.opened);
        Assert.Empty(s.Holder.Inventory);

        chest.Open();
        Assert.True(chest.GetComponentInChildren<Animator>().GetBool("openLid"));
        s.Press(KeyCode.F);
        Assert.Equal(new[] { coin }, s.Holder.Inventory);
        Assert.True(chest.looted);
    }

    [Fact]
    public void ADescriptionOnlyChestOpensWithUseAndShowsItsDescription()
    {
        var s = new ItemScene();
        var chest = Chest<DescriptionOnlyChest>();
        chest.SetDescription("drops_chest_note");
        s.LookAt(chest);
        Assert.Equal("press_to_open", s.Help.text);

        // E opens the chest, and one step later the help text shows its description key in place
        // of press_to_open.
        s.Press(KeyCode.E);
        EngineLoop.Step();
        Assert.True(chest.Opened);
        Assert.Equal("drops_chest_note", s.Help.text);
    }

    [Fact]
    public void HiddenKeysLeaveOneKeyForTheDifficultyAndPlaceTheBook()
    {
        // Difficulty 1 selects NormalKeys, the set of 3 hideables.
        GameController.Difficulty = 1;
        new ItemScene();
        var prefab = new GameObject("Book");
        prefab.AddComponent<PhotonView>();
        Resources.Register("prefabs/items/books/Book", prefab);
        var spawner = ItemScene.Add<HiddenKeyPuzzleSpawner>("Hidden keys");
        spawner.EasyKeys = ItemScene.Hideables(2);
        spawner.NormalKeys = ItemScene.Hideables(3);
        spawner.HardKeys = ItemScene.Hideables(2);
        spawner.BookClue = ItemScene.Hideables(1)[0];
        spawner.BookClue.transform.position = new Vector3(3, 0, 4);
        // Easy, normal and hard hold 2, 3 and 2 keys, 7 in all. After SpawnKeyPuzzle exactly one
        // of the 7 stays active, and it is one of the normal three.
        List<HideableItem> normal = spawner.NormalKeys.ToList(), all = normal.Concat(spawner.EasyKeys).Concat(spawner.HardKeys).ToList();

        spawner.SpawnKeyPuzzle();
        Assert.Single(all, k => k.gameObject.activeSelf);
        Assert.Single(normal, k => k.gameObject.activeSelf);
        // The book spot itself is switched off. A Book copy is made at its position (3, 0, 4). It
        // is the only PhotonView with instantiation data, and the first entry of that data is
        // tower_book_0.
        Assert.False(spawner.BookClue.gameObject.activeSelf);
        PhotonView book = Object.FindObjectsOfType<PhotonView>().Single(v => v.InstantiationData != null);
        Assert.Equal("tower_book_0", book.InstantiationData[0]);
        Assert.Equal(spawner.BookClue.transform.position, book.transform.position);
    }

    [Fact]
    public void HiddenHouseKeysLockOneHouseForEachKey()
    {
        new ItemScene();
        // Two houses have two hidden keys each. The two houses meant to be locked have none.
        List<House> open = new[] { House(keys: 2), House(keys: 2) }.ToList(), locked = new[] { House(), House() }.ToList();
        // This copy is taken before SetupPuzzle, so the final check covers the two houses first
        // passed whatever the call does to that list.
        List<House> lockedHouses = locked.ToList();

        ItemScene.Add<HiddenHouseKeysPuzzleSpawner>("House keys").SetupPuzzle(open, locked);
        // Each open house is left with one Key among its children: id 1 in the first and id 2 in
        // the second. The locked houses' doors carry ids 1 and 2 between them.
        for (int i = 0; i < 2; i++)
        {
            Assert.Equal(i + 1, open[i].GetComponentsInChildren<Key>().Single().Id);
        }
        Assert.Equal(new[] { 1, 2 }, lockedHouses.Select(h => h.Doors.Single()).Where(d => d.isLocked).Select(d => d.KeyId).OrderBy(id => id));
    }

    [Fact]
    public void ALockedHouseGetsItsKeyAndMapInTheOtherHouse()
    {
        GameController.Difficulty = 1;
        new ItemScene();
        var key = new GameObject("Rusty key");
        key.AddComponent<PhotonView>();
        key.AddComponent<Key>();
        Resources.Register("prefabs/items/RustyKey", key);
        var map = new GameObject("Map");
        map.AddComponent<PhotonView>();
        Resources.Register("prefabs/items/Map", map);
        // Both houses have a map-and-key place. One step lets the LockDoorPuzzleSpawner run.
        House[] houses = { House(maps: true), House(maps: true) };
        var spawner = Thing<LockDoorPuzzleSpawner>("Lock door puzzle");
        spawner.AvailableKeyPrefabs = new List<string> { "prefabs/items/RustyKey" };
        EngineLoop.Step();

        // Exactly one door is locked, with key id 10. The locked house's LockedBy is the other
        // house, whose MapAndKey gets the id 10 key at KeySpawn and a Map copy at MapSpawn.
        House lockedHouse = houses.Single(h => h.Doors.Single().isLocked);
        Assert.Equal(10, lockedHouse.Doors.Single().KeyId);
        MapAndKey clues = houses.Single(h => h != lockedHouse).GetComponentInChildren<MapAndKey>();
        Assert.Same(clues.GetComponentInParent<House>(), lockedHouse.LockedBy);
        Key placed = Object.FindObjectOfType<Key>();
        Assert.Equal(10, placed.Id);
        Assert.Equal(clues.KeySpawn.transform.position, placed.transform.position);
        Assert.Single(Object.FindObjectsOfType<PhotonView>(), v => v.name.StartsWith("Map") && v.transform.position == clues.MapSpawn.transform.position);
    }

    /// <summary>
    /// A door on the line of sight that swings round its pivot, with its barricade outline, the
    /// barricade's place and the trigger on its inside, woken as a whole like a scene object.
    /// </summary>
    static OpenDoor Door(Transform parent = null, DoorOpenMethod mode = DoorOpenMethod.Z_Mode, Vector3 leafAngles = default)
    {
        var go = new GameObject("Door");
        // The door stays inactive until every field is set, so OpenDoor wakes with its pivot,
        // leaf, outline and inside trigger in place.
        go.SetActive(false);
        go.transform.SetParent(parent);
        go.transform.position = new Vector3(0, 1, 2);
        ItemScene.View(go);
        go.AddComponent<BoxCollider>();
        go.AddComponent<Examinable>();
        // A hold of half a second is enough, so the tests' one-second presses always complete it.
        go.AddComponent<HoldToActivate>().TimeToHold = 0.5f;
        var door = go.AddComponent<OpenDoor>();
        door.audioSource = go.AddComponent<AudioSource>();
        door.doorOpenType = mode;
        door.pivot = ItemScene.Add<Transform>("Pivot", go.transform).gameObject;
        door.doorObj = ItemScene.Add<Transform>("Leaf", go.transform).gameObject;
        // The leaf sits half a unit to the side of the pivot, which is at the door's local origin.
        door.doorObj.transform.localPosition = new Vector3(0.5f, 0, 0);
        door.doorObj.transform.localEulerAngles = leafAngles;
        door.BarricadeOutlineCollider = ItemScene.Add<MeshCollider>("Barricade outline", go.transform);
        door.BarricadeOutline = door.BarricadeOutlineCollider.gameObject.AddComponent<Examinable>();
        door.BarricadeOutlineOutline = door.BarricadeOutline.gameObject.AddComponent<Outline>();
        door.BarricadeOutlineMeshRenderer = door.BarricadeOutline.gameObject.AddComponent<MeshRenderer>();
        door.Barricade = ItemScene.Add<Transform>("Barricade place", go.transform).gameObject;
        door.InsideOfDoor = ItemScene.Add<InsideOfDoor>("Inside", go.transform);
        go.SetActive(true);
        return door;
    }

    /// <summary>
    /// A networked, examinable object on the line of sight.
    /// </summary>
    static T Thing<T>(string name) where T : Component
    {
        var collider = ItemScene.Add<BoxCollider>(name);
        // The thing is given a collider, a PhotonView through ItemScene.View and an Examinable
        // before T is added last, so those exist when T's Awake runs.
        collider.transform.position = new Vector3(0, 1, 2);
        ItemScene.View(collider.gameObject);
        collider.gameObject.AddComponent<Examinable>();
        return collider.gameObject.AddComponent<T>();
    }

    /// <summary>
    /// A chest with its lid and item container, in a scene with the exit and the score manager
    /// that opening it reaches (present, not run).
    /// </summary>
    static T Chest<T>() where T : Component
    {
        ItemScene.Add<ExitGame>("Exit").enabled = false;
        ItemScene.Add<GameScoreManager>("Score").enabled = false;
        T chest = Thing<T>("Chest");
        // The lid's Animator is where AutoOpenChest's openLid flag is read from.
        ItemScene.Add<Animator>("Lid", chest.transform);
        ItemScene.Add<ChestItemContainer>("Container", chest.transform);
        return chest;
    }

    static Key Key(ItemScene s, int id)
    {
        Key key = s.Item<Key>("Key " + id, "fakeRustyKey");
        // The key is made as an item and then given its id. Tests compare this id with a door's or
        // a chest's id.
        key.SetupKey(id);
        return key;
    }

    /// <summary>
    /// A house with one door and, as asked, hidden keys or a place for a map and a key.
    /// </summary>
    static House House(int keys = 0, bool maps = false)
    {
        var go = new GameObject("House");
        // The door and the optional keys and map place are built as children first, and House is
        // added last with them already in place.
        Door(go.transform);
        for (int i = 0; i < keys; i++)
        {
            // Each hidden key is a networked, hideable Key with no id set.
            // HiddenHouseKeysPuzzleSpawner gives them ids 1 and 2.
            var key = ItemScene.Add<Key>("Hidden key", go.transform);
            ItemScene.View(key.gameObject);
            key.gameObject.AddComponent<HideableItem>();
        }
        if (maps)
        {
            var place = ItemScene.Add<MapAndKey>("Map and key", go.transform);
            place.MapPrefabName = "prefabs/items/Map";
            place.MapSpawn = ItemScene.Add<Transform>("Map spawn", place.transform).gameObject;
            place.KeySpawn = ItemScene.Add<Transform>("Key spawn", place.transform).gameObject;
            place.KeySpawn.transform.localPosition = new Vector3(1, 0, 0);
        }
        return go.AddComponent<House>();
    }
}
