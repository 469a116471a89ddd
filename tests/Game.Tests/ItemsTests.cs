/*
 * Tests for picking up, switching, dropping and using items in a game scene. Each test builds an
 * ItemScene and drives it the way a player would: it places the camera ray's hit with LookAt,
 * holds keys with Press and advances frames through EngineLoop. It then checks the ItemHolder's
 * inventory and held slots, the items' own state and the HUD texts. Pickup acts on whatever the
 * ray hits, so LookAt must come before pressing F. Tests that depend on the save file or on the
 * player's custom properties set them before building the scene or before the step that reads
 * them.
 */
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Lockpicking;
using Photon.Pun;
using ProceduralWorlds.WaterSystem;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;
using Xunit;

public class ItemsTests : GameTest
{
    [Fact]
    public void PickupPutsTheLookedAtItemInHandAndShowsItsHeldModel()
    {
        var s = new ItemScene();
        // The second argument is the key that the holder's fakeItems map uses for the in-hand
        // model checked at the end of the test.
        Key key = s.Item<Key>("Rusty key", "fakeRustyKey");
        s.LookAt(key);
        // The HUD shows the localization key itself, so the assertions compare against keys rather
        // than translated text.
        Assert.Equal("pickup_item", s.Help.text);

        s.Press(KeyCode.F);
        Item item = key.GetComponent<Item>();
        Assert.Equal(new[] { item }, s.Holder.Inventory);
        Assert.Same(item, s.Holder.heldItem);
        Assert.True(key.isInHand);
        Assert.True(s.Holder.fakeItems["fakeRustyKey"].Go.activeSelf);
        // The world item is parented to the player's OtherPlayerItemHolder, not to the camera's
        // hands, where only the fake model shows.
        Assert.Same(s.Player.GetComponentInChildren<OtherPlayerItemHolder>().transform, key.transform.parent);
    }

    [Fact]
    public void AFullInventorySaysSoAndLeavesTheItem()
    {
        // The tool belt upgrade is written to the save file before the scene exists, so the holder
        // sees it from its first frame. With it, the assertions expect a limit of three carried
        // items.
        SaveLoad.SaveFile = new SaveFile { ToolBeltUpgrade = true };
        var s = new ItemScene();
        // There are four books, one more than the limit. The first three pickups fill the
        // inventory and the fourth is refused.
        NoAction[] books = Enumerable.Range(0, 4).Select(i => s.Item<NoAction>("Book " + i, "fakeBook")).ToArray();
        foreach (NoAction book in books)
        {
            s.PickUp(book);
        }

        Assert.Equal(3, s.Holder.Inventory.Count);
        Assert.False(books[3].isInHand);
        Assert.Equal("hands_full", s.Event.text);
    }

    [Fact]
    public void SlotKeysAndScrollSwitchTheHeldItemAndDropThrowsItOut()
    {
        var s = new ItemScene();
        NoAction book = s.Item<NoAction>("Book", "fakeBook"), note = s.Item<NoAction>("Note", "fakeNote");
        s.PickUp(book);
        s.PickUp(note);

        // Alpha1 selects the first slot, which holds the book because it was picked up first. The
        // note and its fake model are then hidden.
        s.Press(KeyCode.Alpha1);
        Assert.Same(book.GetComponent<Item>(), s.Holder.heldItem);
        Assert.True(book.gameObject.activeSelf);
        Assert.False(note.gameObject.activeSelf);
        Assert.False(s.Holder.fakeItems["fakeNote"].Go.activeSelf);

        // Scrolling up by one notch moves the selection from the book to the next slot, the note.
        // One frame step is enough for the holder to read it.
        Input.mouseScrollDelta = new Vector2(0, 1);
        EngineLoop.Step();
        Assert.Same(note.GetComponent<Item>(), s.Holder.heldItem);

        // G throws the held note out. It leaves the inventory, loses its parent and becomes a
        // non-kinematic body moving at three times the camera's forward vector.
        s.Press(KeyCode.G);
        Assert.Equal(new[] { book.GetComponent<Item>() }, s.Holder.Inventory);
        Assert.Null(s.Holder.heldItem);
        Assert.Null(note.transform.parent);
        Assert.False(note.isInHand);
        Assert.False(note.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(s.Camera.forward * 3f, note.GetComponent<Rigidbody>().velocity);
    }

    [Fact]
    public void DeathDropsEveryCarriedItemEvenWithNothingInHand()
    {
        var s = new ItemScene();
        NoAction book = s.Item<NoAction>("Book", "fakeBook"), note = s.Item<NoAction>("Note", "fakeNote");
        s.PickUp(book);
        s.PickUp(note);
        // The note is dropped first, so the hands are empty when death comes. This checks that
        // items still in the inventory are dropped too.
        s.Press(KeyCode.G);

        s.Holder.DropAllFromDeath();
        Assert.Empty(s.Holder.Inventory);
        Assert.Null(book.transform.parent);
        Assert.True(book.gameObject.activeSelf);
        // Death drops put the item at the scene's spawn point, (5, 0, -20).
        Assert.Equal(s.SpawnPoint.position, book.transform.position);
    }

    [Fact]
    public void AHealthPotionRefillsHealthAndCountsAgainstItsOwner()
    {
        var s = new ItemScene();
        HealthPotion potion = s.Item<HealthPotion>("Health potion", "fakeHealthPotion");
        // The fill renderer and the cork are assigned before pickup because using the potion
        // changes them. The test expects the cork object to be hidden afterwards.
        potion.FillMaterial = ItemScene.Add<MeshRenderer>("Fill", potion.transform);
        potion.Cork = new GameObject("Cork");
        // The local player starts with one potion counted, and the potion's owner is this player's
        // actor number. Using it takes the count from 1 to 0.
        PhotonNetwork.SetPlayerCustomProperties(new Hashtable { { "healthPotion", 1 } });
        potion.SetOwner(PhotonNetwork.LocalPlayer.ActorNumber);
        // Health starts at 0.25 so that the refill to 1 is visible in the assertion.
        s.Health.value = 0.25f;
        s.PickUp(potion);

        s.Press(KeyCode.Mouse1);
        Assert.Equal(1f, s.Health.value);
        Assert.True(potion.Used);
        Assert.False(potion.Cork.activeSelf);
        Assert.False(potion.FakeCork.activeSelf);
        Assert.Equal(0, PhotonNetwork.LocalPlayer.CustomProperties["healthPotion"]);
    }

    [Fact]
    public void ATorchIsLitAtAFireAndGoesOutUnderWater()
    {
        var s = new ItemScene();
        NoAction torch = s.Item<NoAction>("Torch", "fakeTorch");
        // The torch gets its light controls before pickup, pointed at the fakeTorch in-hand model,
        // with the flame at zero intensity so it starts unlit.
        var lights = torch.gameObject.AddComponent<LightControls>();
        lights.FakeTorchKey = "fakeTorch";
        lights.Torchlight = ItemScene.Add<Torchelight>("Flame", torch.transform);
        lights.Torchlight.IntensityLight = 0;
        Light light = ItemScene.Add<Light>("Light", torch.transform);
        // A point half a unit above the torch is what the water test compares against the sea
        // level.
        ItemScene.Add<Transform>("ExtinguishPoint", torch.transform).localPosition = new Vector3(0, 0.5f, 0);
        torch.gameObject.AddComponent<Extinguish>();
        // The fire is a collider with Examinable and TorchLighter. Looking at it while holding a
        // torch shows light_torch, and E lights both the torch and the fake model's flame, which
        // goes to intensity 1.
        var fire = ItemScene.Add<BoxCollider>("Fire");
        fire.gameObject.AddComponent<Examinable>();
        fire.gameObject.AddComponent<TorchLighter>();
        s.PickUp(torch);
        // A torch goes into the holder's heldTorch slot.
        Assert.Same(torch.GetComponent<Item>(), s.Holder.heldTorch);
        Assert.False(light.enabled);
        Torchelight fake = s.Holder.fakeItems["fakeTorch"].Go.GetComponent<Torchelight>();
        Assert.True(fake.gameObject.activeSelf);

        s.LookAt(fire);
        Assert.Equal("light_torch", s.Help.text);
        s.Press(KeyCode.E);
        Assert.True(lights.turnedOn);
        Assert.Equal(1f, fake.IntensityLight);

        // A second at the starting sea level of -10 leaves the torch lit. Raising the sea level to
        // 5 puts the water above every height placed in this scene, and within 0.6 seconds the
        // torch and its fake flame go out.
        EngineLoop.RunFor(1f);
        Assert.True(lights.turnedOn);
        s.Water.SeaLevel = 5;
        EngineLoop.RunFor(0.6f);
        Assert.False(lights.turnedOn);
        Assert.Equal(0f, fake.IntensityLight);
    }

    [Fact]
    public void TheOutlineShowsNearAndBrightensWhenLookedAtButNotInHand()
    {
        var s = new ItemScene();
        NoAction book = s.Item<NoAction>("Book", "fakeBook");
        Outline outline = book.GetComponent<Outline>();
        // With the player outside the item's trigger, the outline is 1 wide after a frame.
        EngineLoop.Step();
        Assert.Equal(1f, outline.OutlineWidth);

        // Sending OnTriggerEnter with the player's collider stands for the player walking up to
        // the item. The outline widens to 3 with an alpha of 0.1.
        book.SendMessage("OnTriggerEnter", s.Player.GetComponent<Collider>());
        EngineLoop.Step();
        Assert.Equal(3f, outline.OutlineWidth);
        Assert.Equal(new Color(1f, 1f, 1f, 0.1f), outline.OutlineColor);

        // Looking at the item raises the outline alpha from 0.1 to 0.4.
        s.LookAt(book);
        Assert.Equal(new Color(1f, 1f, 1f, 0.4f), outline.OutlineColor);

        // Once the item is in hand, the outline width drops to 0.
        s.Press(KeyCode.F);
        EngineLoop.Step();
        Assert.Equal(0f, outline.OutlineWidth);
    }

    [Fact]
    public void BoughtItemsAreShownAndTakenFromTheSaveUpToThePoolAndSceneItemsFollowDifficulty()
    {
        // The save holds five bought potions and difficulty 1 is set before the scene. Both are
        // read when the spawner wakes.
        SaveLoad.SaveFile = new SaveFile { HealthPotions = 5 };
        GameController.Difficulty = 1;
        var s = new ItemScene();
        PhotonNetwork.SetPlayerCustomProperties(new Hashtable { { "healthPotion", 4 } });
        // View ID 99 lies below the first ID ItemScene hands out (100), so it cannot clash with
        // the scene's own views.
        var spawner = ItemScene.Add<PhotonView>("Item spawner");
        spawner.ViewID = 99;
        ItemSpawner items = spawner.gameObject.AddComponent<ItemSpawner>();
        items.HealthPotions = Enumerable.Range(0, 3).Select(i => s.Item<HealthPotion>("Potion " + i, "fakeHealthPotion").gameObject.AddComponent<HideableItem>()).ToList();
        items.Torches = ItemScene.Hideables(3);
        items.FreeBarricades = ItemScene.Hideables(3);
        // The three unused pools share one empty list.
        items.DemonStaffs = items.Barricades = items.UpgradedTorches = new List<HideableItem>();
        items.DiscoveryPotion = ItemScene.Hideables(1)[0];
        // ToList copies the pools, so the checks below see the same objects whatever the spawner
        // later does to its own lists.
        List<HideableItem> potions = items.HealthPotions.ToList(), torches = items.Torches.ToList(), barricades = items.FreeBarricades.ToList();
        EngineLoop.Step();

        Assert.Equal(new[] { true, true, true }, potions.Select(p => p.gameObject.activeSelf));
        // Three of the five saved potions fill the three-potion pool, leaving 2 in the save.
        // Reloading at 189 shows the 2 was written out, not only held in memory.
        Assert.Equal(2, SaveLoad.SaveFile.HealthPotions);
        SaveLoad.LoadGame();
        Assert.Equal(2, SaveLoad.SaveFile.HealthPotions);
        Assert.Equal(3, PhotonNetwork.LocalPlayer.CustomProperties["healthPotion"]);
        Assert.Equal(true, PhotonNetwork.LocalPlayer.CustomProperties["itemsSpawned"]);
        // At difficulty 1, one of the three torches and two of the three free barricades stay
        // active, and the discovery potion is hidden.
        Assert.Equal(new[] { true, false, false }, torches.Select(t => t.gameObject.activeSelf));
        Assert.Equal(2, barricades.Count(b => b.gameObject.activeSelf));
        Assert.False(items.DiscoveryPotion.gameObject.activeSelf);
    }
}

/// <summary>
/// The part of a game scene that items, doors and chests need, built with the game's own
/// components: the local player with its camera, hands and item holder, the HUD texts, the menu
/// manager, the puzzle overlays, the hold slider, the health bar, the water and the spawn point.
/// Everything stands on the camera's line of sight; LookAt places the ray's hit.
/// </summary>
public class ItemScene
{
    /// <summary>
    /// These are the in-hand model names. Each becomes a child of the camera named "Fake" plus the
    /// name, with three mesh parts. Names ending in Torch, here Torch and BlazingTorch, also get a
    /// Torchelight.
    /// </summary>
    static readonly string[] FakeItems = ("DemonStaff RustyKey WoodKey GlassKey Book Torch BlazingTorch AnimalIDPotion RuneBook Mushroom1 "
        + "Mushroom2 Mushroom3 Barricade Note Candle ButtonClue HealthPotion DyeContainer PaintingItem Coin Lockpick WeightType1 "
        + "WeightType2 WeightType3 WeightType4 WeightType5 WeightType6").Split(' ');
    /// <summary>
    /// This counter is static, so view IDs stay unique across every scene and helper in one run.
    /// </summary>
    static int nextViewId = 100;

    public readonly GameObject Player;
    public readonly Transform Camera, SpawnPoint;
    public readonly ItemHolder Holder;
    public readonly PuzzleHolder Puzzles;
    public readonly TextMeshProUGUI Help, Event;
    public readonly Slider Health;
    public readonly PWS_WaterSystem Water;

    public ItemScene()
    {
        // An offline room is created before any PhotonView or networked component is added.
        PhotonNetwork.OfflineMode = true;
        PhotonNetwork.CreateRoom("test");
        // The input dictionary is filled before any component that reads key bindings wakes.
        GameInputManager.InitializeDictionary();
        Help = Add<TextMeshProUGUI>("Help text");
        Help.gameObject.AddComponent<HelpText>();
        Event = Add<TextMeshProUGUI>("Event text");
        Event.gameObject.AddComponent<EventTextHandler>().TextComponent = Event;
        var menu = Add<GameMenuManager>("MenuManager");
        menu.JournalLayoutGroup = Add<HorizontalLayoutGroup>("Journal layout");
        menu.Journal = new GameObject("Journal");
        menu.Settings = new GameObject("Settings");
        menu.Menu = new GameObject("Menu");
        var reticle = Add<RecticleController>("Reticle");
        reticle.RegularRecticle = new GameObject("Regular");
        reticle.MoveItemRecticle = new GameObject("Move item");
        Slider hold = Add<Slider>("Hold slider");
        hold.gameObject.AddComponent<HoldForActionSlider>();
        Add<TextMeshProUGUI>("Value", hold.transform);
        Health = Add<Slider>("Health bar");
        Health.gameObject.AddComponent<HealthBar>().HealthSlider = Health;
        Water = Add<PWS_WaterSystem>("Water");
        // The sea level starts at -10, below everything, until a test raises it.
        Water.SeaLevel = -10;
        SpawnPoint = new GameObject("Spawn point").transform;
        SpawnPoint.position = new Vector3(5, 0, -20);

        Puzzles = Add<PuzzleHolder>("Puzzles");
        Puzzles.Cipher = Overlay<Cipher>("Cipher");
        var cipherControls = Puzzles.Cipher.gameObject.AddComponent<CipherKeyControls>();
        cipherControls.Cipher = Puzzles.Cipher;
        cipherControls.ControlHelpText = Add<TextMeshProUGUI>("Cipher help", Puzzles.Cipher.transform);
        Puzzles.Keyhole = Overlay<Keyhole>("Keyhole");
        var lockpickControls = Puzzles.Keyhole.gameObject.AddComponent<LockpickKeyControls>();
        lockpickControls.Keyhole = Puzzles.Keyhole;
        lockpickControls.ControlHelpText = Add<TextMeshProUGUI>("Keyhole help", Puzzles.Keyhole.transform);

        Player = new GameObject("Player");
        Player.AddComponent<PhotonView>().ViewID = nextViewId++;
        Player.AddComponent<CapsuleCollider>();
        Player.AddComponent<Animator>();
        Player.AddComponent<PlayerStatusHandler>();
        Player.AddComponent<PhotonPlayerManager>();
        Add<Transform>("GroundCheck", Player.transform);
        Add<OtherPlayerItemHolder>("Item holder", Player.transform);
        Add<OtherPlayerLightHolder>("Light holder", Player.transform);
        // The camera sits one unit above the player's origin and is tagged MainCamera.
        Camera = Add<Camera>("Main Camera", Player.transform).transform;
        Camera.tag = "MainCamera";
        Camera.localPosition = new Vector3(0, 1, 0);
        Camera.gameObject.AddComponent<MoveWithMouse>();
        Camera.gameObject.AddComponent<LookingAtItem>();
        foreach (string name in FakeItems)
        {
            Transform fake = Add<Transform>("Fake" + name, Camera);
            for (int i = 0; i < 3; i++)
            {
                Add<MeshRenderer>("Part " + i, fake);
            }
            if (name.EndsWith("Torch"))
            {
                fake.gameObject.AddComponent<Torchelight>();
            }
        }
        // The fake models are created first, so they already exist under the camera when the
        // holder component wakes.
        Holder = Add<ItemHolder>("Hands", Camera);
        Holder.LeftArm = Arm("Left arm");
        Holder.RightArm = Arm("Right arm");
    }

    /// <summary>
    /// The new object is active, so the component wakes as it is added. SetParent with false keeps
    /// a zero local position under the parent. GetComponent returns a component the object already
    /// has, such as its Transform, so Add&lt;Transform&gt; yields a bare named object.
    /// </summary>
    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    /// <summary>
    /// A networked item on the line of sight, with its outline and the given action, woken as a
    /// whole like a scene object.
    /// </summary>
    public T Item<T>(string name, string fakeItemName) where T : BaseAction
    {
        var go = new GameObject(name);
        // The object stays inactive while its components are added and fakeItemName and the name
        // string are set. Activating it at the end wakes every component together with those
        // fields already in place.
        go.SetActive(false);
        // The item is placed at (0, 1, 2), two units straight ahead of the camera at (0, 1, 0).
        go.transform.position = new Vector3(0, 1, 2);
        go.AddComponent<PhotonView>().ViewID = nextViewId++;
        go.AddComponent<Rigidbody>();
        go.AddComponent<BoxCollider>();
        go.AddComponent<MyPUNTransformView>();
        go.AddComponent<ItemOutline>();
        var item = go.AddComponent<Item>();
        item.fakeItemName = fakeItemName;
        item.itemNameString = new LocalizedString("Items", name);
        T action = go.AddComponent<T>();
        go.SetActive(true);
        return action;
    }

    /// <summary>
    /// Each hideable gets its own object and a fresh view ID from the shared counter.
    /// </summary>
    public static List<HideableItem> Hideables(int count) =>
        Enumerable.Range(0, count).Select(i =>
        {
            var view = Add<PhotonView>("Hideable");
            view.ViewID = nextViewId++;
            return view.gameObject.AddComponent<HideableItem>();
        }).ToList();

    public static PhotonView View(GameObject go)
    {
        var view = go.AddComponent<PhotonView>();
        view.ViewID = nextViewId++;
        return view;
    }

    /// <summary>
    /// Aims the camera's ray at the object and runs a frame.
    /// </summary>
    public void LookAt(Component target)
    {
        // Earlier hits are cleared so the ray reports only this target's collider.
        Physics.ClearHits();
        Physics.PlaceHit(target.GetComponent<Collider>());
        EngineLoop.Step();
    }

    public void PickUp(Component item)
    {
        LookAt(item);
        Press(KeyCode.F);
    }

    /// <summary>
    /// Holds a key for one frame, or for the given time, then lets it go.
    /// </summary>
    public void Press(KeyCode key, float seconds = 0f)
    {
        // With no time given, the key is down for exactly one frame. Otherwise it is held through
        // RunFor and then released.
        Input.Press(key);
        if (seconds > 0f)
        {
            EngineLoop.RunFor(seconds);
        }
        else
        {
            EngineLoop.Step();
        }
        Input.Release(key);
    }

    /// <summary>
    /// This must run after Puzzles is assigned. The overlay starts hidden under the puzzle holder.
    /// </summary>
    T Overlay<T>(string name) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        go.transform.SetParent(Puzzles.transform);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Each arm carries an Animator and a child mesh named fp_female_hand.
    /// </summary>
    GameObject Arm(string name)
    {
        Transform arm = Add<Animator>(name, Camera).transform;
        Add<MeshRenderer>("fp_female_hand", arm);
        return arm.gameObject;
    }
}
