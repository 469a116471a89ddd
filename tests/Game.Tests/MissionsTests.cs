/*
 * Tests the main-menu side of a mission: cards that unlock from save progress, the difficulty
 * dialog that writes the offline room and loads the scene, the game-over step that saves
 * completion, the shop and the loadout selectors. The static helpers at the bottom build the
 * smallest object graphs these components need, and the tests wire them together. State is shared
 * through the static SaveLoad.SaveFile and the PhotonNetwork room. Tests set the save before
 * making a card and step the engine loop once before reading highlights or buttons, so the
 * components have had a frame to run.
 */
using System.Collections.Generic;
using System.Linq;
using Michsky.UI.Dark;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class MissionsTests : GameTest
{
    /// <summary>
    /// Scenes and Names are parallel arrays: index i pairs a map's scene name with its mission
    /// name, in unlock order, so each map opens once the one before it has its easy run saved.
    /// </summary>
    static readonly string[] Scenes = { "RealScene1", "CraterVillage", "IslandMap", "WizardsMaze", "RisingWaterIsland" };
    static readonly string[] Names = { "Small Farm", "Crater Village", "Island", "Wizard Maze", "Tidal Island" };

    [Fact]
    public void SinglePlayerMissionOffersUnlockedDifficultiesWritesTheRoomAndLoadsItsScene()
    {
        Make<SaveLoad>();
        // With the farm's easy run marked done, the second difficulty opens, which is why the
        // dropdown below lists two entries.
        SaveLoad.SaveFile.Map1EasyComplete = true;
        // The returned object is the loading screen's first-map image, so the test can check that
        // the RealScene1 picture is the one shown.
        GameObject map1 = MakeLoadingScreen();
        DifficultyDialogController dialog = MakeDialog();
        Mission farm = MakeCard("Small Farm", "RealScene1", dialog);
        EngineLoop.Step();
        Assert.True(farm.normalHighlight.activeSelf);
        Assert.False(farm.lockedHighlight.activeSelf);

        farm.SelectSinglePlayerRoom();
        Assert.True(PhotonNetwork.OfflineMode);
        Assert.True(dialog.gameObject.activeSelf);
        // Only the two unlocked difficulties are listed, so index 2 does not exist and is refused,
        // while index 1 picks the second one.
        Assert.Equal(new[] { "apprentice", "investigator" }, dialog.Dropdown.shownItems.Select(i => i.itemName));
        Assert.False(dialog.Dropdown.SelectItem(2));
        Assert.True(dialog.Dropdown.SelectItem(1));
        dialog.StartGame();

        Hashtable room = PhotonNetwork.CurrentRoom.CustomProperties;
        Assert.Equal("Small Farm", room["selectedMission"]);
        Assert.Equal(1, room["difficulty"]);
        // Renown 2 and gold 50 come from MakeCard; the bonus items and score in the room start at
        // zero.
        Assert.Equal((2, 50, 0, 0), ((int)room["renownGain"], (int)room["goldGain"], (int)room["bonusItems"], (int)room["score"]));
        // The card's text equals the recorded objective's key, so the card shows the same bonus
        // objective that the room stores.
        Assert.Equal(farm.bonusText.text, BonusObjectives.FindByEnum((BonusObjectiveEnum)room["bonusObjective"]).Localization_key);
        Assert.Null(room["monster"]);
        // The scene loads after a delay, so the loop runs a little over a second before the active
        // scene and the map image are checked.
        EngineLoop.RunFor(1.1f);
        Assert.Equal("RealScene1", SceneManager.GetActiveScene().name);
        Assert.True(map1.activeSelf);
    }

    [Fact]
    public void AViewOnlyCardLooksUnlockedAndFollowsALanguageChange()
    {
        Mission card = MakeCard("Crater Village", "CraterVillage", MakeDialog());
        card.ViewOnly = true;
        EngineLoop.Step();
        Assert.True(card.normalHighlight.activeSelf);

        // The locale is switched, the text is set and then blanked, and the locale is switched
        // back; the text reappears, so the card refreshes on a language change rather than writing
        // the text only once.
        LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[1];
        card.SetBonusObjectiveText(BonusObjectiveEnum.COINS);
        card.bonusText.text = "";
        LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[0];
        Assert.Equal(BonusObjectives.FindByEnum(BonusObjectiveEnum.COINS).Localization_key, card.bonusText.text);
    }

    [Fact]
    public void WhenOnlineSinglePlayerWaitsForTheDisconnectThenGoesOffline()
    {
        Make<SaveLoad>();
        PhotonNetwork.ConnectUsingSettings();
        Mission farm = MakeCard("Small Farm", "RealScene1", MakeDialog());
        EngineLoop.Step();

        // While still connected the card does not make a room at once; one step later it is
        // offline and the room holds the mission at difficulty 0, the only one unlocked with a
        // fresh save.
        farm.SelectSinglePlayerRoom();
        Assert.False(PhotonNetwork.InRoom);
        EngineLoop.Step();
        Assert.True(PhotonNetwork.OfflineMode);
        Assert.Equal("Small Farm", PhotonNetwork.CurrentRoom.CustomProperties["selectedMission"]);
        Assert.Equal(0, PhotonNetwork.CurrentRoom.CustomProperties["difficulty"]);
    }

    [Fact]
    public void AFinishedMissionUnlocksTheNextCard()
    {
        Make<SaveLoad>();
        DifficultyDialogController dialog = MakeDialog();
        Mission farm = MakeCard("Small Farm", "RealScene1", dialog);
        Mission crater = MakeCard("Crater Village", "CraterVillage", dialog);
        EngineLoop.Step();
        // With a fresh save the second map is locked, and selecting it writes no mission to the
        // room.
        Assert.True(crater.lockedHighlight.activeSelf);
        crater.SelectSinglePlayerRoom();
        Assert.Null(PhotonNetwork.CurrentRoom.CustomProperties["selectedMission"]);

        farm.SelectSinglePlayerRoom();
        // The room's monster and the player's chosen monster are both Orc, so the game over that
        // follows grants the farm's apprentice achievement and records the easy run.
        PhotonNetwork.CurrentRoom.SetCustomProperties(new Hashtable { { "monster", "Orc" } });
        PhotonNetwork.LocalPlayer.SetCustomProperties(new Hashtable { { "selectedMonster", "Orc" } });
        MakeGameOver();
        Assert.Contains("ach_farm_easy", Steamworks.SteamStandIn.Achievements);
        // Dropping the in-memory save and loading it again shows that the completion flag was
        // written to the save file.
        SaveLoad.SaveFile = null;
        SaveLoad.LoadGame();
        Assert.True(SaveLoad.SaveFile.Map1EasyComplete);

        // A fresh card is made because the earlier one took its lock state from the save as it was
        // before.
        Mission next = MakeCard("Crater Village", "CraterVillage", dialog);
        EngineLoop.Step();
        Assert.True(next.normalHighlight.activeSelf);
        Assert.False(next.lockedHighlight.activeSelf);
    }

    [Fact]
    public void EachMapUnlocksOnThePreviousEasyAndEachDifficultyOnTheOneBelow()
    {
        SaveLoad.LoadGame();
        // The checker is keyed by scene name: the first scene is open, but its mission name is not
        // recognised as unlocked.
        Assert.True(MissionUnlockChecker.IsMissionUnlocked(Scenes[0]));
        Assert.False(MissionUnlockChecker.IsMissionUnlocked(Names[0]));
        for (int i = 0; i < Scenes.Length; i++)
        {
            Assert.Equal((true, false, false), Difficulties(Scenes[i]));
            // The bounds checks skip the next-map assertions on the last map, which has no
            // successor.
            Assert.False(i + 1 < Scenes.Length && MissionUnlockChecker.IsMissionUnlocked(Scenes[i + 1]));
            // Completing difficulty 0 opens difficulty 1 and the next map; completing difficulty 1
            // opens difficulty 2.
            MissionUnlockChecker.UpdateSave(Names[i], 0);
            Assert.Equal((true, true, false), Difficulties(Scenes[i]));
            Assert.True(i + 1 == Scenes.Length || MissionUnlockChecker.IsMissionUnlocked(Scenes[i + 1]));
            MissionUnlockChecker.UpdateSave(Names[i], 1);
            Assert.Equal((true, true, true), Difficulties(Scenes[i]));
        }
    }

    [Fact]
    public void BuyingTakesThePriceAndSavesTheItem()
    {
        Make<SaveLoad>();
        SaveLoad.SaveFile.Gold = 120;
        LoadoutController loadout = MakeLoadout();
        HealthPotionItemHandler potion = MakeShopItem<HealthPotionItemHandler>(50, 0);
        EngineLoop.Step();
        Assert.True(potion.Button.gameObject.activeSelf);

        // 120 gold minus the potion's price of 50 leaves 70 on the loadout's gold text, and
        // reloading the save shows 70 gold and one potion stored.
        potion.Buy();
        Assert.Equal("70", loadout.Gold.text);
        SaveLoad.SaveFile = null;
        SaveLoad.LoadGame();
        Assert.Equal((70, 1), (SaveLoad.SaveFile.Gold, SaveLoad.SaveFile.HealthPotions));
        EngineLoop.Step();
        Assert.Equal("1", potion.OwnedText.text);
    }

    [Fact]
    public void WithoutEnoughGoldOrRenownOrOnceAnUpgradeIsOwnedTheShopRefuses()
    {
        Make<SaveLoad>();
        SaveLoad.SaveFile.Gold = 100;
        SaveLoad.SaveFile.Renown = 2;
        MakeLoadout();
        HealthPotionItemHandler potion = MakeShopItem<HealthPotionItemHandler>(150, 0);
        ToolBelt belt = MakeShopItem<ToolBelt>(30, 3);
        Satchel satchel = MakeShopItem<Satchel>(30, 2);
        EngineLoop.Step();
        // The potion costs 150 against 100 gold and the belt needs 3 renown against 2, so both buy
        // buttons are hidden; the satchel fits both limits.
        Assert.False(potion.Button.gameObject.activeSelf);
        Assert.False(belt.Button.gameObject.activeSelf);
        Assert.True(satchel.Button.gameObject.activeSelf);

        // After buying, the satchel's button hides because the upgrade is owned, and gold drops
        // from 100 to 70.
        satchel.Buy();
        EngineLoop.Step();
        Assert.False(satchel.Button.gameObject.activeSelf);
        Assert.Equal(70, SaveLoad.SaveFile.Gold);
        Assert.Equal((0, false, true), (SaveLoad.SaveFile.HealthPotions, SaveLoad.SaveFile.ToolBeltUpgrade, SaveLoad.SaveFile.SatchelUpgrade));
    }

    [Fact]
    public void LoadoutBringsNoMoreThanTheSaveOwns()
    {
        Make<SaveLoad>();
        SaveLoad.SaveFile.HealthPotions = 2;
        HealthPotionSelect select = MakeSelect<HealthPotionSelect>(3);
        EngineLoop.Step();

        // The save owns 2 potions and the limit is 3, so two presses give 2; the text reads
        // selected over limit, and the add button hides once all owned potions are picked.
        select.AddPressed();
        select.AddPressed();
        EngineLoop.Step();
        Assert.Equal(2, PhotonNetwork.LocalPlayer.CustomProperties["healthPotion"]);
        Assert.Equal("2 / 3", select.ValueText.text);
        Assert.False(select.AddButton.gameObject.activeSelf);

        select.RemovePressed();
        EngineLoop.Step();
        Assert.Equal(1, PhotonNetwork.LocalPlayer.CustomProperties["healthPotion"]);
        Assert.True(select.AddButton.gameObject.activeSelf);
    }

    [Fact]
    public void LoadoutGivesBackWhatGoesOverTheRoomLimit()
    {
        Make<SaveLoad>();
        SaveLoad.SaveFile.barricades = 5;
        BarricadeSelect select = MakeSelect<BarricadeSelect>(3);
        PhotonNetwork.AddRemotePlayer("Friend").SetCustomProperties(new Hashtable { { "barricade", 2 } });
        EngineLoop.Step();

        // The limit of 3 counts the whole room: the friend already holds 2 barricades, so the
        // local player keeps only 1 of the 2 asked for and the text shows 3 / 3.
        select.AddPressed();
        select.AddPressed();
        EngineLoop.Step();
        Assert.Equal(1, PhotonNetwork.LocalPlayer.CustomProperties["barricade"]);
        Assert.Equal("3 / 3", select.ValueText.text);
        Assert.False(select.AddButton.gameObject.activeSelf);
    }

    /// <summary>
    /// Returns whether difficulties 0, 1 and 2 of a scene are unlocked, in that order.
    /// </summary>
    static (bool, bool, bool) Difficulties(string scene) => (MissionUnlockChecker.IsDifficultyUnlocked(scene, 0),
        MissionUnlockChecker.IsDifficultyUnlocked(scene, 1), MissionUnlockChecker.IsDifficultyUnlocked(scene, 2));

    static DifficultyDialogController MakeDialog()
    {
        // The modal manager and single-player controller sit on the dialog's own object, and the
        // dropdown is its child.
        var dialog = Make<DifficultyDialogController>("SelectDifficulty");
        dialog.gameObject.AddComponent<ModalWindowManager>();
        dialog.gameObject.AddComponent<SinglePlayerGameController>();
        dialog.LockedString = new LocalizedString("MainMenu", "locked");
        dialog.Dropdown = Make<CustomDropdown>("Dropdown", dialog.transform);
        return dialog;
    }

    static Mission MakeCard(string name, string sceneName, DifficultyDialogController dialog)
    {
        // Every card gets renown 2 and gold 50, the values the room assertions expect; the
        // highlights are separate scene objects, not children.
        var card = Make<Mission>(name);
        card.sceneName = sceneName;
        card.renownGain = 2;
        card.goldGain = 50;
        card.SelectDifficultyDialog = dialog;
        card.normalHighlight = new GameObject("Normal");
        card.lockedHighlight = new GameObject("Locked");
        card.bonusText = Make<TextMeshProUGUI>("Bonus", card.transform);
        return card;
    }

    static GameObject MakeLoadingScreen()
    {
        var screenObject = new GameObject("LoadingScreen");
        // The screen starts hidden, and its text fields share one text object; maps 2 to 5 share
        // one image, so only the first map's image can be told apart.
        screenObject.SetActive(false);
        var screen = screenObject.AddComponent<LoadingScreen>();
        screen.Slider = Make<Slider>("Slider", screenObject.transform);
        screen.PercentageText = screen.HintText = screen.DescText = Make<TextMeshProUGUI>("Text", screenObject.transform);
        screen.Map1Image = new GameObject("Map1");
        screen.Map2Image = screen.Map3Image = screen.Map4Image = screen.Map5Image = new GameObject("OtherMaps");
        screen.Hints = new List<LocalizedString> { new LocalizedString("UI", "hint") };
        screen.LoadingText = screen.WaitingText = new LocalizedString("UI", "loading");
        return screen.Map1Image;
    }

    // The game-over dialog of the menu, as it comes up after a mission in the room the mission set.
    static void MakeGameOver()
    {
        Make<LeaderboardHelper>();
        // The only achievement entry links the Small Farm map's apprentice level to the
        // achievement the test looks for.
        Make<AchievementsHandler>().Achievements.Add(new AchievementsHandler.Achievement { MapName = "Small Farm", ApprenticeAchievementName = "ach_farm_easy" });
        var go = new GameObject("GameOver");
        // The object is kept inactive while the GameOver fields are filled and activated last, so
        // its start-up runs with every reference already set.
        go.SetActive(false);
        go.AddComponent<ModalWindowManager>();
        var over = go.AddComponent<GameOver>();
        over.WinningString = over.RewardString = over.EatsString = over.LeavesString = over.BehaviourString = new LocalizedString("Game", "text");
        over.WinLoseText = over.ChangesText = Make<TextMeshProUGUI>("Text", go.transform);
        over.GameOverReport = Make<GameOverReport>("Report", go.transform);
        over.GameOverReport.CluesField = over.GameOverReport.FakeCluesField = over.WinLoseText;
        go.SetActive(true);
    }

    static LoadoutController MakeLoadout()
    {
        // The buy test reads the gold count from the Gold text.
        var loadout = Make<LoadoutController>("LoadoutManager");
        loadout.Renown = Make<TextMeshProUGUI>("Renown", loadout.transform);
        loadout.Gold = Make<TextMeshProUGUI>("Gold", loadout.transform);
        return loadout;
    }

    static T MakeShopItem<T>(int cost, int renown) where T : ItemHandler
    {
        var item = Make<T>();
        item.Cost = cost;
        item.Renown = renown;
        // Cost and renown share one text object; the tests check only the button, the owned text
        // and the save.
        item.CostText = item.RenownText = Make<TextMeshProUGUI>("Text", item.transform);
        item.OwnedText = Make<TextMeshProUGUI>("Owned", item.transform);
        item.Button = Make<Button>("Buy", item.transform);
        return item;
    }

    static T MakeSelect<T>(int max) where T : SelectableItem
    {
        // An offline room is created before the selector, because the tests read the chosen
        // amounts back from the local player's properties.
        PhotonNetwork.OfflineMode = true;
        PhotonNetwork.CreateRoom("offline");
        var select = Make<T>();
        select.MaxAmount = max;
        select.ValueText = Make<TextMeshProUGUI>("Value", select.transform);
        select.AddButton = Make<Button>("Add", select.transform);
        select.CancelButton = Make<Button>("Cancel", select.transform);
        return select;
    }
}
