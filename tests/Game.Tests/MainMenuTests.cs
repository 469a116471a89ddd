/*
 * Checks the main menu's save file, its single Menu object and its tutorial start. SaveLoad is
 * expected to write save.save on creation, round-trip values through SaveGame and LoadGame, and
 * destroy a second instance without reloading. Menu is expected to outlive a scene load and remove
 * a copy made after it. BuildMenu assembles a LoadingScreen under a LoadingScreenCanvas with each
 * field set by hand, and both tutorial tests end in AssertTutorialLoaded, so the offline path and
 * the already-connected path must reach the same room and scene state.
 */
using System.Collections.Generic;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : GameTest
{
    [Fact]
    public void SaveIsCreatedEmptyThenKeepsWhatWasSaved()
    {
        Make<SaveLoad>();
        Assert.True(System.IO.File.Exists(DataFolder + "/save.save"));
        Assert.Equal(0, SaveLoad.SaveFile.Gold);
        Assert.Equal(0, SaveLoad.SaveFile.Renown);

        SaveLoad.SaveFile.Gold = 120;
        SaveLoad.SaveFile.Renown = 7;
        SaveLoad.SaveFile.Map1EasyComplete = true;
        SaveLoad.SaveGame();
        // SaveFile is cleared so LoadGame has to read the values back from disk.
        SaveLoad.SaveFile = null;
        SaveLoad.LoadGame();

        Assert.Equal(120, SaveLoad.SaveFile.Gold);
        Assert.Equal(7, SaveLoad.SaveFile.Renown);
        Assert.True(SaveLoad.SaveFile.Map1EasyComplete);

        // Disk holds 120 while memory holds 200; after the second SaveLoad is created the gold is
        // still 200, so that instance did not reload the file before it was removed.
        SaveLoad.SaveFile.Gold = 200;
        SaveLoad second = Make<SaveLoad>();
        EngineLoop.Step();
        Assert.Equal(200, SaveLoad.SaveFile.Gold);
        // Unity's overloaded == reports a destroyed component as null, which is how its removal is
        // seen.
        Assert.True(second == null);
    }

    [Fact]
    public void TheMenuIsKeptAcrossSceneLoadsAndALaterCopyIsRemoved()
    {
        Menu first = Make<Menu>();
        EngineLoop.Step();
        // A scene load in between checks that the first Menu is kept across it.
        SceneManager.LoadScene(0);
        EngineLoop.Step();
        GameObject copy = Make<Menu>().gameObject;
        EngineLoop.Step();
        Assert.False(first == null);
        Assert.True(copy == null);
    }

    [Fact]
    public void TutorialStartsOfflineAndLoadsTheFarm()
    {
        MainMenuController menu = BuildMenu();
        menu.StartTutorial();
        EngineLoop.RunFor(1.1f);
        AssertTutorialLoaded();
    }

    [Fact]
    public void TutorialWaitsForTheDisconnectWhenConnected()
    {
        MainMenuController menu = BuildMenu();
        // The menu connects before the tutorial starts, so StartTutorial has to leave the online
        // session before going offline.
        PhotonNetwork.ConnectUsingSettings();
        EngineLoop.Step();
        Assert.True(PhotonNetwork.IsConnected);

        menu.StartTutorial();
        // The same 1.1 seconds of engine time as the offline case is run, so the disconnect must
        // fit inside it.
        EngineLoop.RunFor(1.1f);
        AssertTutorialLoaded();
    }

    static void AssertTutorialLoaded()
    {
        Assert.True(PhotonNetwork.OfflineMode);
        Assert.Equal("offline", PhotonNetwork.CurrentRoom.Name);
        // The tutorial room carries zero renown, gold and difficulty.
        Assert.Equal(0, PhotonNetwork.CurrentRoom.CustomProperties["renownGain"]);
        Assert.Equal(0, PhotonNetwork.CurrentRoom.CustomProperties["goldGain"]);
        Assert.Equal(0, PhotonNetwork.CurrentRoom.CustomProperties["difficulty"]);
        // The tutorial is flagged on the local player rather than on the room.
        Assert.Equal(true, PhotonNetwork.LocalPlayer.CustomProperties["tutorialActive"]);
        Assert.Equal("RealScene1", SceneManager.GetActiveScene().name);
        Assert.True(Object.FindObjectOfType<LoadingScreen>().gameObject.activeSelf);
    }

    static MainMenuController BuildMenu()
    {
        var canvas = new GameObject("LoadingScreenCanvas");
        canvas.AddComponent<LoadingScreenCanvas>();
        var screenObject = new GameObject("LoadingScreen");
        screenObject.transform.SetParent(canvas.transform);
        // The loading screen starts hidden, and AssertTutorialLoaded expects it shown after the
        // tutorial starts.
        screenObject.SetActive(false);
        var screen = screenObject.AddComponent<LoadingScreen>();
        screen.Slider = Make<Slider>("Slider", screenObject.transform);
        screen.PercentageText = Make<TextMeshProUGUI>("Percentage", screenObject.transform);
        screen.HintText = Make<TextMeshProUGUI>("Hint", screenObject.transform);
        screen.DescText = Make<TextMeshProUGUI>("Description", screenObject.transform);
        screen.Map1Image = new GameObject("Map1");
        screen.Map2Image = new GameObject("Map2");
        screen.Map3Image = new GameObject("Map3");
        screen.Map4Image = new GameObject("Map4");
        screen.Map5Image = new GameObject("Map5");
        screen.Hints = new List<LocalizedString> { new LocalizedString("UI", "hint") };
        screen.LoadingText = new LocalizedString("UI", "loading");
        screen.WaitingText = new LocalizedString("UI", "waiting");
        var menu = Make<MainMenuController>();
        // One step runs the menu's start-up before StartTutorial is called.
        EngineLoop.Step();
        return menu;
    }
}
