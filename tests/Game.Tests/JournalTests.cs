/*
 * Tests for the journal's clue filter, the exit dialog, game-over rewards, leaderboard tables and
 * bonus objectives. Each test builds only the components it needs with Make, inside an offline
 * Photon room whose custom properties hold the match state. It then steps EngineLoop and checks
 * texts, room and player properties, the reloaded save file and SteamStandIn. BuildJournal is
 * shared by the first two tests. Its dropdowns begin with a blank item, so real entries start at
 * index 1 and Listed skips index 0.
 */
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Michsky.UI.Dark;
using Photon.Pun;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using Xunit;

public class JournalTests : GameTest
{
    [Fact]
    public void JournalCluesLeaveTheMatchingMonstersAndShowTheChosenOne()
    {
        DropdownManager journal = BuildJournal();

        journal.EatsDropdown.SelectItem(3); // pig
        journal.BehaviourDropdown.SelectItem(1); // alcohol
        // Pig plus alcohol leaves two monsters, and adding bone narrows the list to one.
        Assert.Equal(new[] { "Orc", "Troll" }, Listed(journal.MonsterSelectDropdown));
        journal.LeavesDropdown.SelectItem(2); // bone
        Assert.Equal(new[] { "Troll" }, Listed(journal.MonsterSelectDropdown));

        // Index 1 is the first real entry after the blank item. With only Troll left, it selects
        // Troll.
        journal.MonsterSelectDropdown.SelectItem(1);
        MonsterListing listing = journal.MonsterListing;
        Assert.True(listing.gameObject.activeSelf);
        // The listing's texts are the localization keys, with the clue values filled into the
        // {animal}, {behaviourClue} and {leavesClue} templates.
        Assert.Equal("Troll_description", listing.Description.text);
        Assert.Equal("eats pig", listing.EatsClue.text);
        Assert.Equal("does behaviour_alcohol", listing.BehaviourClue.text);
        Assert.Equal("leaves leaves_bone", listing.LeavesClue.text);
        journal.LeavesDropdown.SelectItem(0); // any trace: the Troll stays chosen
        Assert.Equal("Troll", journal.MonsterSelectDropdown.shownText);
        Assert.True(listing.gameObject.activeSelf);

        // The monsters page lists the whole catalogue.
        var page = Make<MonstersPage>();
        page.ListParent = new GameObject("List");
        // The page's prefab is a copy of the filled listing. Registering it under "listing" lets
        // the page create one row per monster.
        page.MonsterPrefab = Object.Instantiate(listing.gameObject);
        Resources.Register("listing", page.MonsterPrefab);
        EngineLoop.Step();
        // The page lists every monster, in the same order as MonsterList.Monsters.
        Assert.Equal(MonsterList.Monsters.Select(m => m.GetName()), page.ListParent.GetComponentsInChildren<MonsterListing>().Select(l => l.Title.text));
    }

    [Fact]
    public void ExitAnswerGoesToThePlayerAndShowsTheBonusProgress()
    {
        // A coin objective with 5 items already counted is expected to show the tick, not the
        // cross.
        StartRoom(new Hashtable { { "bonusObjective", BonusObjectiveEnum.COINS }, { "bonusItems", 5 } });
        GameInputManager.InitializeDictionary();
        Make<TextMeshProUGUI>("HelpText").gameObject.AddComponent<HelpText>();
        DropdownManager journal = BuildJournal();
        journal.EatsDropdown.SelectItem(3);
        journal.BehaviourDropdown.SelectItem(1);
        journal.LeavesDropdown.SelectItem(2);
        journal.MonsterSelectDropdown.SelectItem(1);
        var dialog = Make<ExitDialog>();
        dialog.MonsterSelectDropdown = Make<CustomDropdown>("ExitMonsters");
        dialog.JournalMonsterDropdowns = journal;
        dialog.Tick = new GameObject("Tick");
        dialog.Cross = new GameObject("Cross");
        dialog.BonusObjectiveText = Make<TextMeshProUGUI>("BonusText");
        dialog.BonusObjectiveTitle = new GameObject("BonusTitle");
        var menu = Make<GameMenuManager>("MenuManager");
        // The menu manager is switched off before the frame step, and only its exit window and HUD
        // fields are given.
        menu.enabled = false;
        menu.ExitDialogWindowManager = Make<ModalWindowManager>("ExitWindow");
        menu.Menu = new GameObject("HUD");
        var exit = Make<Examinable>("Exit");
        exit.gameObject.AddComponent<PhotonView>();
        exit.gameObject.AddComponent<ExitGame>();
        EngineLoop.Step();

        // IsLooking is set directly instead of aiming a ray, then E is held for one frame.
        exit.IsLooking = true;
        Input.Press(KeyCode.E);
        EngineLoop.Step();

        Assert.True(menu.ExitDialogWindowManager.isOn);
        // The monster chosen in the journal becomes the player's selectedMonster answer.
        Assert.Equal("Troll", PhotonNetwork.LocalPlayer.CustomProperties["selectedMonster"]);
        Assert.Equal("collected_coins", dialog.BonusObjectiveText.text);
        Assert.True(dialog.Tick.activeSelf);
        Assert.False(dialog.Cross.activeSelf);
        // The exit dropdown lists the full catalogue after a blank item, so a monster at index k
        // in MonsterList.Monsters sits at item k + 1.
        dialog.MonsterSelectDropdown.SelectItem(1 + System.Array.FindIndex(MonsterList.Monsters, m => m.GetName() == "Orc"));
        Assert.Equal("Orc", PhotonNetwork.LocalPlayer.CustomProperties["selectedMonster"]);
    }

    [Theory]
    [InlineData("Troll", false, 5, "won Troll", 250, 2, 2000)]
    [InlineData("Troll", false, 4, "won Troll", 50, 2, 1500)]
    [InlineData("Orc", false, 5, "lost Troll", 200, 0, null)]
    [InlineData(null, false, 5, "no answer Troll", 200, 0, null)]
    [InlineData("Troll", true, 5, "died", 200, 0, null)]
    public void GameOverRewardsTheAnswer(string answer, bool died, int bonusItems, string shown, int gold, int renown, int? uploaded)
    {
        StartRoom(new Hashtable
        {
            { "monster", "Troll" }, { "selectedMission", "Small Farm" }, { "difficulty", 0 }, { "renownGain", 2 }, { "goldGain", 50 },
            { "bonusObjective", BonusObjectiveEnum.COINS }, { "bonusItems", bonusItems }, { "score", 1500 },
            { "fakeClues", new[] { "fake_eats {animal}" } }, { "fakeClueDics", new[] { new Dictionary<string, string> { { "animal", "cow" } } } },
        });
        // The player carries one barricade. The save keeps it unless the player died.
        PhotonNetwork.LocalPlayer.SetCustomProperties(new Hashtable { { "selectedMonster", answer }, { "dead", died }, { "barricade", 1 } });
        SaveLoad.LoadGame();
        Make<LeaderboardHelper>();
        Make<AchievementsHandler>().Achievements.Add(new AchievementsHandler.Achievement { MapName = "Small Farm", ApprenticeAchievementName = "FARM_EASY" });

        var gameOverObject = new GameObject("GameOver");
        // The game-over object stays inactive while its strings and fields are set. Activation
        // wakes it with all of them assigned, and three frames follow.
        gameOverObject.SetActive(false);
        gameOverObject.AddComponent<ModalWindowManager>();
        var gameOver = gameOverObject.AddComponent<GameOver>();
        gameOver.WinningString = new LocalizedString("Game", "won {monster}");
        gameOver.LosingString = new LocalizedString("Game", "lost {monster}");
        gameOver.NoAnswerString = new LocalizedString("Game", "no answer {monster}");
        gameOver.DiedString = new LocalizedString("Game", "died");
        gameOver.RewardString = new LocalizedString("Game", "{goldGain} gold {renownGain} renown");
        gameOver.EatsString = new LocalizedString("Game", "eats {animal}");
        gameOver.BehaviourString = new LocalizedString("Game", "does {behaviourClue}");
        gameOver.LeavesString = new LocalizedString("Game", "leaves {leavesClue}");
        gameOver.WinLoseText = Make<TextMeshProUGUI>("WinLose");
        gameOver.ChangesText = Make<TextMeshProUGUI>("Changes");
        gameOver.GameOverReport = Make<GameOverReport>();
        gameOver.GameOverReport.CluesField = Make<TextMeshProUGUI>("Clues");
        gameOver.GameOverReport.FakeCluesField = Make<TextMeshProUGUI>("FakeClues");
        gameOverObject.SetActive(true);
        EngineLoop.Run(3);

        Assert.True(gameOverObject.GetComponent<ModalWindowManager>().isOn);
        Assert.Equal(shown, gameOver.WinLoseText.text);
        Assert.Equal(gold + " gold " + renown + " renown", gameOver.ChangesText.text);
        // The report lists Troll's three clues, and the fake clue template is filled from its
        // dictionary, turning {animal} into cow.
        Assert.Equal("\neats pig\ndoes behaviour_alcohol\nleaves leaves_bone", gameOver.GameOverReport.CluesField.text);
        Assert.Equal("\nfake_eats cow", gameOver.GameOverReport.FakeCluesField.text);
        SaveLoad.LoadGame();
        Assert.Equal(gold, SaveLoad.SaveFile.Gold);
        Assert.Equal(renown, SaveLoad.SaveFile.Renown);
        Assert.Equal(died ? 0 : 1, SaveLoad.SaveFile.barricades);
        Assert.Equal(uploaded != null, SaveLoad.SaveFile.Map1EasyComplete);
        Assert.Equal(uploaded != null, SteamStandIn.StoredAchievements.Contains("FARM_EASY"));
        Assert.Equal(uploaded, SteamStandIn.GetScore("Small Farm Single-player", SteamStandIn.LocalUser));
    }

    [Fact]
    public void LeaderboardTablesShowRanksAroundTheUserAmongFriendsOrTheGlobalTopTen()
    {
        const string board = "Small Farm Single-player", other = "Crater Multiplayer";
        // In the first board, the local user ranks third behind a long-named player and a friend.
        // The other board gets twelve users scoring 0 to 1100.
        SteamStandIn.SetScore(board, SteamStandIn.AddUser("A player with a very long name"), 3000);
        SteamStandIn.SetScore(board, SteamStandIn.AddUser("Friend", friend: true), 2500);
        SteamStandIn.SetScore(board, SteamStandIn.LocalUser, 2000);
        for (int i = 0; i < 12; i++) SteamStandIn.SetScore(other, SteamStandIn.AddUser("Other" + i), 100 * i);
        var parent = Make<LeaderboardParent>();
        // The first table is global on the first board, the second shows friends on the same
        // board, and the third is global on the twelve-user board.
        LeaderboardTable around = Table(parent, board, true), friends = Table(parent, board, false), top = Table(parent, other, true);
        EngineLoop.Step();

        // Refresh is followed by four frames before the rows are read.
        parent.Refresh();
        EngineLoop.Run(4);

        // The long name is cut to its first 19 characters plus "...", and the local user shows as
        // Player.
        Assert.Equal(new[] { "1 A player with a ver... 3000", "2 Friend 2500", "3 Player 2000" }, Rows(around));
        // The friends table holds only the friend and the local user, ranked 1 and 2 among
        // themselves.
        Assert.Equal(new[] { "1 Friend 2500", "2 Player 2000" }, Rows(friends));
        // With twelve entries, the global table stops at ten and starts with the best score, 1100.
        Assert.Equal(10, Rows(top).Length);
        Assert.Equal("1 Other11 1100", Rows(top)[0]);
    }

    [Fact]
    public void BonusObjectiveShowsItsItemsAndLightingCountsUp()
    {
        // Under the brazier objective, no mushrooms are shown and four of the six braziers remain
        // active.
        StartRoom(new Hashtable { { "bonusObjective", BonusObjectiveEnum.LIGHT_BRAZIERS } });
        GameInputManager.InitializeDictionary();
        Make<TextMeshProUGUI>("HelpText").gameObject.AddComponent<HelpText>();
        var slider = Make<UnityEngine.UI.Slider>("HoldSlider");
        slider.gameObject.AddComponent<HoldForActionSlider>();
        Make<TextMeshProUGUI>("Value", slider.transform);
        var mushrooms = Make<MushroomSpawner>();
        mushrooms.gameObject.AddComponent<PhotonView>();
        mushrooms.Mushrooms = Enumerable.Range(0, 5).Select(i => Hideable<HideableItem>("Mushroom" + i)).ToList();
        Make<PhotonView>("Braziers").gameObject.AddComponent<BrazierSpawner>();
        for (int i = 0; i < 6; i++)
        {
            var brazier = Hideable<Examinable>("Brazier" + i);
            // A hold time of 0.5 seconds finishes inside the one-second RunFor below.
            brazier.gameObject.AddComponent<HoldToActivate>().TimeToHold = 0.5f;
            var fire = brazier.gameObject.AddComponent<Brazier>();
            fire.LitFire = new GameObject("Lit");
            fire.UnlitFire = new GameObject("Unlit");
            fire.LightBrazierString = new LocalizedString("Game", "light_brazier");
        }
        new GameObject("FakeMushroom1");
        var holder = Make<ItemHolder>();
        // The holder is disabled and only supplies a lit torch in heldTorch for the braziers to
        // check.
        holder.enabled = false;
        var torch = new GameObject("Torch");
        torch.SetActive(false);
        torch.AddComponent<PhotonView>();
        holder.heldTorch = torch.AddComponent<Item>();
        torch.AddComponent<LightControls>().turnedOn = true;
        EngineLoop.Step();

        Assert.Equal(0, mushrooms.Mushrooms.Count(m => m.gameObject.activeSelf));
        var shown = Object.FindObjectsOfType<Brazier>();
        Assert.Equal(4, shown.Length);

        shown[0].GetComponent<Examinable>().IsLooking = true;
        Input.Press(KeyCode.E);
        EngineLoop.RunFor(1f);
        Assert.True(shown[0].LitFire.activeSelf);
        // Lighting one brazier raises the room's bonusItems from unset to 1.
        Assert.Equal(1, PhotonNetwork.CurrentRoom.CustomProperties["bonusItems"]);

        // A collected item stored in the bonus chest counts up too.
        holder.RightArm = new GameObject("RightArm");
        holder.RightArm.AddComponent<Animator>();
        Make<MeshRenderer>("fp_female_hand", holder.RightArm.transform);
        var mushroom = new GameObject("Mushroom");
        mushroom.AddComponent<PhotonView>();
        mushroom.AddComponent<NoAction>();
        holder.heldItem = mushroom.AddComponent<BonusItem>();
        holder.heldItem.fakeItemName = "fakeMushroom1";
        var events = Make<EventTextHandler>();
        events.TextComponent = Make<TextMeshProUGUI>("EventText", events.transform);
        var chest = Make<Examinable>("BonusChest");
        chest.gameObject.AddComponent<BonusChest>();
        chest.IsLooking = true;
        // E is released for a frame and pressed again, so the chest sees a new press rather than
        // the one still held from the brazier.
        Input.Release(KeyCode.E);
        EngineLoop.Step();
        Input.Press(KeyCode.E);
        EngineLoop.Step();
        // Storing the held mushroom raises bonusItems from 1 to 2, empties the hand and hides the
        // mushroom.
        Assert.Equal(2, PhotonNetwork.CurrentRoom.CustomProperties["bonusItems"]);
        Assert.Null(holder.heldItem);
        Assert.False(mushroom.activeSelf);
    }

    static string[] Listed(CustomDropdown dropdown) => dropdown.dropdownItems.Skip(1).Select(i => i.LocalizedString.GetLocalizedString()).ToArray();

    /// <summary>
    /// Each row reads as rank, name and score joined by spaces.
    /// </summary>
    static string[] Rows(LeaderboardTable table) =>
        table.ListLocation.GetComponentsInChildren<LeaderboardEntry>().Select(e => e.Rank.text + " " + e.Name.text + " " + e.Score.text).ToArray();

    static LeaderboardTable Table(LeaderboardParent parent, string board, bool global)
    {
        var table = Make<LeaderboardTable>("Table", parent.transform);
        table.LeaderboardName = board;
        table.IsGlobal = global;
        table.ListLocation = new GameObject("List");
        var row = Make<LeaderboardEntry>("Row");
        row.Rank = Make<TextMeshProUGUI>("Rank", row.transform);
        row.Name = Make<TextMeshProUGUI>("Name", row.transform);
        row.Score = Make<TextMeshProUGUI>("Score", row.transform);
        // The key joins board and flag, for example "rowSmall Farm Single-playerTrue", so each
        // table's row prefab is registered under its own key.
        Resources.Register("row" + board + global, row.gameObject);
        table.LeaderboardEntryPrefab = row;
        return table;
    }

    static void StartRoom(Hashtable properties)
    {
        PhotonNetwork.OfflineMode = true;
        PhotonNetwork.CreateRoom("offline");
        PhotonNetwork.CurrentRoom.SetCustomProperties(properties);
    }

    static T Hideable<T>(string name) where T : Component
    {
        var go = new GameObject(name);
        go.AddComponent<PhotonView>();
        go.AddComponent<HideableItem>();
        // For T of PhotonView or HideableItem, the component already added is returned instead of
        // a second one.
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    static CustomDropdown Dropdown(string name)
    {
        var dropdown = Make<CustomDropdown>(name);
        // This blank first item is the placeholder that real entries follow.
        dropdown.dropdownItems.Add(new CustomDropdown.Item());
        return dropdown;
    }

    /// <summary>The journal's monster page: the three clue dropdowns, the monster dropdown and its listing.</summary>
    static DropdownManager BuildJournal()
    {
        // An existing room is kept, so properties a test set before calling this survive.
        if (!PhotonNetwork.InRoom) StartRoom(new Hashtable());
        var journal = Make<DropdownManager>();
        LocalizedString Key(string key) => new LocalizedString("Game", key);
        journal.NoneString = Key("none");
        journal.AlchoholString = Key("alcohol");
        journal.ScratchesString = Key("scratches");
        journal.StrangeString = Key("strange");
        journal.ScreamsString = Key("screams");
        journal.ChickenString = Key("chicken");
        journal.CowString = Key("cow");
        journal.PigString = Key("pig");
        journal.SheepString = Key("sheep");
        journal.HornString = Key("horn");
        journal.BoneString = Key("bone");
        journal.DirtString = Key("dirt");
        journal.EatsDropdown = Dropdown("Eats");
        journal.BehaviourDropdown = Dropdown("Behaviour");
        journal.LeavesDropdown = Dropdown("Leaves");
        journal.MonsterSelectDropdown = Dropdown("Monsters");
        var listing = Make<MonsterListing>("Listing");
        listing.EatsString = Key("eats {animal}");
        listing.BehaviourString = Key("does {behaviourClue}");
        listing.LeavesString = Key("leaves {leavesClue}");
        listing.Title = Make<TextMeshProUGUI>("Title", listing.transform);
        listing.Description = Make<TextMeshProUGUI>("Description", listing.transform);
        listing.EatsClue = Make<TextMeshProUGUI>("Eats", listing.transform);
        listing.BehaviourClue = Make<TextMeshProUGUI>("Behaviour", listing.transform);
        listing.LeavesClue = Make<TextMeshProUGUI>("Leaves", listing.transform);
        journal.MonsterListing = listing;
        // One frame lets the journal wake with every field assigned.
        EngineLoop.Step();
        return journal;
    }
}
