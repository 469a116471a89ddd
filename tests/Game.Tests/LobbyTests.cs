/*
 * Drives the multiplayer lobby through its room flow against PhotonNetwork and SteamStandIn:
 * hosting a room, joining by its code, failing on an unknown code, readying up and starting a
 * mission, and also the launcher and the prefab pool. BuildLobby assembles the lobby's objects by
 * hand and lets Wired.Fill give every reference field it leaves unset a child object. It then
 * wakes the controller with one engine step, and BuildJoin hangs a join controller on that lobby.
 * Each test calls controller methods directly and runs EngineLoop frames before asserting, because
 * the room callbacks land only during those frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using Michsky.UI.Dark;
using Photon.Pun;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LobbyTests : GameTest
{
    [Fact]
    public void HostCreatesARoomWithARegionCodeShownMaskedCopiedAndListsTheSteamName()
    {
        // With ShowCode at 0 the test expects the plain code field hidden and the masked field
        // shown once the room exists.
        PlayerPrefs.SetInt("ShowCode", 0);
        // The first player row is expected to read exactly this name.
        SteamStandIn.LocalName = "Hunter";
        MultiplayerRoomController lobby = BuildLobby();
        var show = Make<ShowHideCode>();
        // CodeField is set before Fill, and Fill skips fields that are already set, so the show
        // and hide logic works on the lobby's own ServerCode object and not on a fresh child.
        show.CodeField = lobby.ServerCode;
        Wired.Fill(show);
        var copy = Make<CopyCode>();
        // Copy reads the same text component the lobby writes the room code into, so the copied
        // text has to equal the shown code.
        copy.Code = lobby.ServerCode.GetComponent<TextMeshProUGUI>();
        Wired.Fill(copy);

        lobby.CreateRoom();
        // Creating and joining a room completes over several frames, so three frames are run
        // before the room is read.
        EngineLoop.Run(3);

        string code = PhotonNetwork.CurrentRoom.Name;
        // The room name must be "eu" followed by exactly seven digits, for example eu0421337;
        // "eu123" or "us0421337" would fail.
        Assert.Matches("^eu[0-9]{7}$", code);
        Assert.True(lobby.ServerCodeWrapper.activeSelf);
        Assert.Equal(code, copy.Code.text);
        Assert.False(show.CodeField.activeSelf);
        Assert.True(show.HiddenCodeField.activeSelf);
        // Copy must put the code into the system clipboard and switch on its confirmation text.
        copy.Copy();
        Assert.Equal(code, GUIUtility.systemCopyBuffer);
        Assert.True(copy.Text.gameObject.activeSelf);
        // Only one player is in the room, so only the first row is read and the second row is
        // expected to stay hidden.
        Assert.Equal(new[] { "Hunter" }, Row(lobby, 0, 1));
        Assert.False(lobby.PlayerlistObjects[1].activeSelf);
    }

    [Fact]
    public void JoiningByTheCodeOfAnExistingRoomEntersIt()
    {
        MultiplayerRoomController lobby = BuildLobby();
        JoinServerController join = BuildJoin(lobby);
        lobby.CreateRoom();
        EngineLoop.Run(3);
        string code = PhotonNetwork.CurrentRoom.Name;
        // A second member is added before the host leaves, so the room still has someone in it,
        // and that member is expected to be master after the rejoin.
        PhotonNetwork.AddRemotePlayer("Friend");
        lobby.LeaveLobby();
        EngineLoop.Run(2);
        Assert.False(PhotonNetwork.InRoom);

        // The code is typed into the input as a player would type it, and ConnectPressed reads it
        // from there.
        join.InputText.text = code;
        join.ConnectPressed();
        EngineLoop.Run(4);

        Assert.Equal(code, PhotonNetwork.CurrentRoom.Name);
        // The rejoining player is no longer master, so SelectMissionButton is expected to stay
        // hidden.
        Assert.False(PhotonNetwork.IsMasterClient);
        Assert.Equal(code, lobby.ServerCode.GetComponent<TextMeshProUGUI>().text);
        // The member who stayed is listed first, then the joiner, whose name shows as Player
        // because this test sets no local name.
        Assert.Equal(new[] { "Friend", "Player" }, Row(lobby, 0, 2));
        Assert.False(lobby.SelectMissionButton.activeSelf);
        Assert.False(lobby.ErrorModalWindowManager.isOn);
    }

    [Fact]
    public void AnEmptyCodeCannotBeSentAndAnUnknownCodeFailsLeavingTheLobbyUsable()
    {
        MultiplayerRoomController lobby = BuildLobby();
        JoinServerController join = BuildJoin(lobby);
        // One step lets the join controller update its button from the empty input, and the button
        // must then be disabled.
        EngineLoop.Step();
        Assert.False(join.ConnectButton.interactable);

        // The code is well formed but names no existing room, so the join must fail.
        join.InputText.text = "eu1234567";
        EngineLoop.Step();
        Assert.True(join.ConnectButton.interactable);
        join.ConnectPressed();
        EngineLoop.Run(3);

        Assert.False(PhotonNetwork.InRoom);
        Assert.True(lobby.ErrorModalWindowManager.isOn);
        // The expected description is the localized entry's key text itself.
        Assert.Equal("ErrorJoiningString", lobby.ErrorDescriptionField.text);
        // After the failure the create button is still shown and CreateRoom still works, so the
        // failed join leaves nothing half joined.
        Assert.True(lobby.CreateLobbyButton.activeSelf);
        lobby.CreateRoom();
        EngineLoop.Run(3);
        Assert.True(PhotonNetwork.InRoom);
    }

    [Fact]
    public void WhenEveryoneIsReadyTheMasterStartsTheChosenMission()
    {
        MultiplayerRoomController lobby = BuildLobby();
        lobby.CreateRoom();
        EngineLoop.Run(3);
        // Passing true also finds the card if it is inactive.
        Mission farm = lobby.missionContainer.GetComponentInChildren<Mission>(true);
        farm.SelectMultiplayerRoom();
        var friend = PhotonNetwork.AddRemotePlayer("Friend");
        // Only the local player is marked ready here, so the start button must stay hidden until
        // the friend is ready as well.
        lobby.toggleReady();
        EngineLoop.Run(2);
        Assert.True(farm.gameObject.activeSelf);
        Assert.True(lobby.ReadyButton.activeSelf);
        // The Ready column shows the local player's ready text in row 0 and the friend's not ready
        // text in row 1.
        Assert.Equal(new[] { "ReadyLocalizedString", "NotReadyLocalizedString" }, Row(lobby, 0, 2, "Ready"));
        Assert.False(lobby.StartGameButton.activeSelf);

        // Setting the friend's "ready" property to true makes everyone ready, and one step is
        // enough for the start button to appear.
        friend.SetCustomProperties(new Hashtable { { "ready", true } });
        EngineLoop.Step();
        Assert.True(lobby.StartGameButton.activeSelf);
        lobby.StartGame();

        // Starting closes the room to new joins and shows the loading screen's first map image at
        // once.
        Assert.False(PhotonNetwork.CurrentRoom.IsOpen);
        Assert.True(UnityEngine.Object.FindObjectOfType<LoadingScreen>().Map1Image.activeSelf);
        // The chosen card's scene, RealScene1, is expected active after a little over one second
        // of engine time.
        EngineLoop.RunFor(1.1f);
        Assert.Equal("RealScene1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LauncherConnectsJoinsItsRoomAndLoadsTheRealScene()
    {
        // Fill gives the launcher all its references, and the step runs its start before
        // JoinRealScene is called.
        var launcher = Wired.Fill(Make<PhotonLauncher>());
        EngineLoop.Step();
        launcher.JoinRealScene();
        EngineLoop.Run(3);
        Assert.Equal("room2", PhotonNetwork.CurrentRoom.Name);
        Assert.Equal("RealScene1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PrefabPoolLetsInstantiateFindItsPrefabsByName()
    {
        var prefab = new GameObject("Barrel");
        prefab.AddComponent<PhotonView>();
        // The prefab is registered in Resources only under elsewhere/Barrel, so instantiating it
        // by the bare name Barrel succeeds only through the pool's list.
        Resources.Register("elsewhere/Barrel", prefab);
        Make<PrefabPool>().Prefabs = new List<GameObject> { prefab };
        EngineLoop.Step();
        // Offline mode with a created room lets PhotonNetwork.Instantiate run with no server.
        PhotonNetwork.OfflineMode = true;
        PhotonNetwork.CreateRoom("offline");
        Assert.NotNull(PhotonNetwork.Instantiate("Barrel", Vector3.zero, Quaternion.identity));
    }

    /// <summary>
    /// Returns the text of the child named field in count rows starting at row from; for example
    /// Row(lobby, 0, 2, "Ready") reads the Ready text of the first two rows.
    /// </summary>
    static string[] Row(MultiplayerRoomController lobby, int from, int count, string field = "Player Name") =>
        lobby.PlayerlistObjects.Skip(from).Take(count).Select(r => r.transform.Find(field).GetComponent<TextMeshProUGUI>().text).ToArray();

    static JoinServerController BuildJoin(MultiplayerRoomController lobby)
    {
        var join = Make<JoinServerController>();
        // The lobby is assigned before Fill, so Fill keeps it rather than making a new controller
        // on a child.
        join.MultiplayerController = lobby;
        return Wired.Fill(join);
    }

    /// <summary>
    /// The lobby scene's part: the loading screen, the controller with its ready button and player
    /// rows, and the farm's mission card with its difficulty dialog.
    /// </summary>
    static MultiplayerRoomController BuildLobby()
    {
        // Creating SaveLoad fills SaveLoad.SaveFile, as MainMenuTests checks, before any lobby
        // code runs.
        Make<SaveLoad>();
        var screenObject = new GameObject("LoadingScreen");
        // The loading screen starts hidden, and starting a game is expected to show it.
        screenObject.SetActive(false);
        var screen = Wired.Fill(screenObject.AddComponent<LoadingScreen>());
        screen.Hints = new List<LocalizedString> { new LocalizedString("UI", "hint") };

        var go = new GameObject("Lobby");
        // The lobby stays inactive while it is wired, so its start-up code does not run until
        // go.SetActive(true) below.
        go.SetActive(false);
        go.AddComponent<PhotonView>();
        var lobby = Wired.Fill(go.AddComponent<MultiplayerRoomController>());
        // Fill made ServerCode a bare GameObject, and it gets the text component the room code is
        // written to.
        lobby.ServerCode.AddComponent<TextMeshProUGUI>();
        // Each ready button state gets a Text label and both a ReadyIcon and a NotReadyIcon child.
        foreach (string state in new[] { "Normal", "Highlighted" })
        {
            var part = Wired.Child(state, lobby.ReadyButton.transform);
            Make<TextMeshProUGUI>("Text", part);
            Wired.Child("ReadyIcon", part);
            Wired.Child("NotReadyIcon", part);
        }
        // Four player rows replace the one-element array Fill made, each with a "Player Name" and
        // a "Ready" text child that Row reads.
        lobby.PlayerlistObjects = Enumerable.Range(0, 4).Select(i =>
        {
            var row = Wired.Child("Player " + i, go.transform);
            Make<TextMeshProUGUI>("Player Name", row);
            Make<TextMeshProUGUI>("Ready", row);
            return row.gameObject;
        }).ToArray();

        var cardObject = Wired.Child("Farm", lobby.missionContainer.transform).gameObject;
        var card = cardObject.AddComponent<Mission>();
        // The scene name is set before Fill, so Fill does not touch it; StartGame is expected to
        // load this scene.
        card.sceneName = "RealScene1";
        Wired.Fill(card);
        // Fill made the dialog as a component on a new child, which then gets a
        // ModalWindowManager, and a second Fill wires the dialog's own fields.
        card.SelectDifficultyDialog.gameObject.AddComponent<ModalWindowManager>();
        Wired.Fill(card.SelectDifficultyDialog);
        go.SetActive(true);
        // One step after activation lets the lobby and the card run their start-up before the test
        // uses them.
        EngineLoop.Step();
        return lobby;
    }
}

/// <summary>
/// Test helper for the part a scene holds: wires each unset public or serialized field of a
/// component that is a GameObject, GameObject[], Transform, component or localized string to a
/// new child object named after the field (a localized string gets the field's name as its key),
/// but for the fields named in skip.
/// </summary>
static class Wired
{
    public static Transform Child(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        return go.transform;
    }

    public static T Fill<T>(T c, params string[] skip) where T : Component
    {
        // Non-public fields are included so that private fields marked with SerializeField can
        // also be filled.
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            // A field is skipped if it is private without SerializeField, already holds a value,
            // or is named in skip; value type fields are never null, so they pass this check but
            // match no case below and keep their value.
            if ((!f.IsPublic && !f.IsDefined(typeof(SerializeField))) || f.GetValue(c) != null || skip.Contains(f.Name)) continue;
            Type t = f.FieldType;
            // The cases are tried in order: a localized string gets table Test and the field's
            // name as key, a GameObject array gets one new child, and a non-abstract component
            // type such as Button gets a child with that component added.
            object value = t == typeof(LocalizedString) ? new LocalizedString("Test", f.Name)
                : t == typeof(GameObject) ? Child(f.Name, c.transform).gameObject
                : t == typeof(GameObject[]) ? new[] { Child(f.Name, c.transform).gameObject }
                : typeof(Transform).IsAssignableFrom(t) ? Child(f.Name, c.transform)
                : typeof(Component).IsAssignableFrom(t) && !t.IsAbstract ? Child(f.Name, c.transform).gameObject.AddComponent(t)
                : null;
            // Any other field type, and an abstract component type, is left as it was.
            if (value != null) f.SetValue(c, value);
        }
        return c;
    }
}
