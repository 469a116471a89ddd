/*
 * Runs the multiplayer lobby on Photon PUN: creates or joins a hidden room whose code is a region
 * prefix plus seven digits, mirrors room and player custom properties into the UI, and lets the
 * host start the selected mission on every client. CreateRoom and JoinRoom set isCreating and call
 * Connect, which creates the room at once or connects and leaves DoJoinRoom to
 * OnConnectedToMaster. When joining while already connected, it disconnects so that OnDisconnected
 * reconnects to the code's region. Update redraws the players snapshot each frame, and
 * OnRoomPropertiesUpdate applies selectedMission and difficulty changes.
 */
using Photon.Pun;
using Photon.Realtime;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization;
using UnityEngine.UI;
using Steamworks;
using Michsky.UI.Dark;

public class MultiplayerRoomController : MonoBehaviourPunCallbacks
{
    public LocalizedString ReadyLocalizedString;
    public LocalizedString NotReadyLocalizedString;
    public LocalizedString ErrorJoiningString;
    private string roomId;
    /// <summary>
    /// Assigned to PhotonNetwork.GameVersion after each ConnectUsingSettings call made here.
    /// </summary>
    private string gameVersion = "1";
    /// <summary>
    /// Room cap; it matches the four player rows, indices 0 to 3, that UpdatePlayerListUI and
    /// hideUnusedPlayers use.
    /// </summary>
    private byte maxPlayersPerRoom = 4;

    /// <summary>
    /// Snapshot of PhotonNetwork.PlayerList, refreshed on join, enter and leave; it is null outside
    /// a room, which makes Update hide every row.
    /// </summary>
    private Player[] players;
    /// <summary>
    /// Code of the room being joined or just created; its leading letters give the region for
    /// ConnectToRegion, and OnJoinedRoom shows it as the server code.
    /// </summary>
    private string roomToJoin;
    /// <summary>
    /// True while a connection started here is pending, so OnConnectedToMaster calls DoJoinRoom
    /// once and then clears it.
    /// </summary>
    bool isConnecting;
    /// <summary>
    /// Set by CreateRoom and JoinRoom; Connect and DoJoinRoom branch on it to create or to join.
    /// </summary>
    bool isCreating;
    /// <summary>
    /// Local ready state; SetReadyText reads it to pick the button text and icons.
    /// </summary>
    bool ready;
    private RectTransform ReadyButtonRectTransform;
    private RectTransform ReadyButtonNormalRectTransform;
    private RectTransform ReadyButtonHighlightedRectTransform;
    private RectTransform JoinButtonRectTransform;

    private GameObject NormalReadyIcon;
    private GameObject HighlightedReadyIcon;

    private GameObject NormalNotReadyIcon;
    private GameObject HighlightedNotReadyIcon;
    private Mission SelectedMission;
    private System.Random random = new System.Random();
    private LoadingScreen LoadingScreen;

    public GameObject ServerCodeWrapper;
    public GameObject ServerCode;
    public GameObject ReadyButton;
    public GameObject NotReadyButton;
    public GameObject SelectMissionButton;
    public GameObject CreateLobbyButton;
    public GameObject JoinLobbyButton;
    public GameObject LeaveLobbyButton;
    public GameObject StartGameButton;
    public ModalWindowManager ErrorModalWindowManager;
    public TextMeshProUGUI ErrorDescriptionField;
    public GameObject missionContainer;

    public GameObject[] PlayerlistObjects;
    public GameObject ItemsList;

    public TextMeshProUGUI DifficultyText;
    public GameObject DifficultyTitle;

    /// <summary>
    /// Caches parts of the ready button, which must have Normal and Highlighted children each
    /// holding ReadyIcon, NotReadyIcon and a Text child, or the chained Find calls throw.
    /// </summary>
    void Awake() {
        ReadyButtonRectTransform = ReadyButton.GetComponent<RectTransform>();
        ReadyButtonHighlightedRectTransform = ReadyButton.transform.Find("Highlighted").GetComponent <RectTransform>();
        ReadyButtonNormalRectTransform = ReadyButton.transform.Find("Normal").GetComponent<RectTransform>();
        NormalReadyIcon = ReadyButton.transform.Find("Normal").Find("ReadyIcon").gameObject;
        HighlightedReadyIcon = ReadyButton.transform.Find("Highlighted").Find("ReadyIcon").gameObject;
        NormalNotReadyIcon = ReadyButton.transform.Find("Normal").Find("NotReadyIcon").gameObject;
        HighlightedNotReadyIcon = ReadyButton.transform.Find("Highlighted").Find("NotReadyIcon").gameObject;

        JoinButtonRectTransform = JoinLobbyButton.GetComponent<RectTransform>();

        // The true argument includes inactive objects, so a loading screen that starts hidden is
        // still found.
        LoadingScreen = FindObjectOfType<LoadingScreen>(true);
    }

    // Start is called before the first frame update
    void Start()
    {
        // The scene opened while the client is still in an online room, so that room is reused
        // instead of showing the create and join buttons.
        if (PhotonNetwork.CurrentRoom != null && !PhotonNetwork.OfflineMode && PhotonNetwork.NetworkClientState != ClientState.Disconnected) {
          SetupExistingRoom();
          ItemsList.SetActive(true);
          object difficulty = PhotonNetwork.CurrentRoom.CustomProperties["difficulty"];
          if (difficulty != null) {
               SetDifficulty(DifficultyMapper.GetDifficultyNameFromNumber((int)difficulty));
          }
        } else {
          // Not in a room: only the create and join controls are shown, with no code, items list
          // or difficulty.
          HideServerCode();
          ShowHideButtons(false);
          ItemsList.SetActive(false);
          SetDifficulty(null);
        }

        // Removed again in OnDestroy so the static event keeps no reference to a destroyed
        // controller.
        LocalizationSettings.SelectedLocaleChanged += ChangedLocaleEvent;
    }

    private void OnDestroy() {
          LocalizationSettings.SelectedLocaleChanged -= ChangedLocaleEvent;
    }

    void Update() {
        if (players != null)
        {
            UpdatePlayerListUI();
        } else {
          // hideUnusedPlayers(0) walks indices 3 down to 0, hiding all four rows.
          hideUnusedPlayers(0);
        }
    }

    /// <summary>
    /// The difficulty label and ready button hold plain strings, so they are rebuilt from their
    /// localized sources when the locale changes.
    /// </summary>
    void ChangedLocaleEvent(Locale locale) {
        if (PhotonNetwork.CurrentRoom != null) {
            object difficulty = PhotonNetwork.CurrentRoom.CustomProperties["difficulty"];
            if (difficulty != null) {
                SetDifficulty(DifficultyMapper.GetDifficultyNameFromNumber((int)difficulty));
            }
        }
        SetReadyText();
    }

    void SetupExistingRoom() {
        // Clears the mission, bonus objective and difficulty chosen for the room and sets score
        // back to 0.
        ExitGames.Client.Photon.Hashtable properties = new ExitGames.Client.Photon.Hashtable
        {
            { "selectedMission", null },
            { "bonusObjective", null },
            { "difficulty", null },
            { "score", 0 }
        };
        PhotonNetwork.CurrentRoom.SetCustomProperties(properties);
        // Reopens the room, which StartGame closed.
        PhotonNetwork.CurrentRoom.IsOpen = true;
        roomId = PhotonNetwork.CurrentRoom.Name;
        // Keeps the shown server code equal to the room name.
        roomToJoin = roomId;
        // Called directly because PUN raises OnJoinedRoom only on an actual join, and the client
        // is already in this room.
        OnJoinedRoom();
        SetReady(false);
    }

    void GenerateRoomId() {
        // Keeps the leading letters of the cloud region, and Next has an exclusive upper bound, so
        // the suffix runs from 1000000 to 9999998; region "eu" gives a code like "eu4821736", from
        // which ConnectToRegion strips the digits to get "eu" back.
        string serverRegion = new string(PhotonNetwork.CloudRegion.ToArray().TakeWhile(p => char.IsLetter(p)).ToArray());
        this.roomId = serverRegion + random.Next(1000000, 9999999).ToString();
    }

    void ShowServerCode(string roomId)
    {
        ServerCodeWrapper.SetActive(true);
        ServerCode.GetComponent<TextMeshProUGUI>().SetText(roomId, true);
    }

    void HideServerCode()
    {
        ServerCodeWrapper.SetActive(false);
        ServerCode.GetComponent<TextMeshProUGUI>().SetText("", true);
    }

    void UpdatePlayerListUI()
    {
        //player list setup
        bool allReady = true;
        // Row i shows players[i], so the players must not outnumber PlayerlistObjects; the room
        // cap of four keeps this.
        for (int i = 0; i < players.Length; i++)
        {
            Player player = players[i];

            // Display the player's name in the player list UI
            GameObject playerListItem = PlayerlistObjects[i];
            // An empty nickname, as when Steam did not set one in OnConnectedToMaster, shows as
            // "Unknown".
            playerListItem.transform.Find("Player Name").GetComponent<TextMeshProUGUI>().SetText(player.NickName != "" ? player.NickName : "Unknown", true);

            // Display whether the player is ready in the player list UI
            bool isReady = player.CustomProperties.ContainsKey("ready") ? (bool)player.CustomProperties["ready"] : false;
            // isReady is false for a player who has no ready key yet, and such a player also
            // clears allReady below.
            playerListItem.transform.Find("Ready").GetComponent<TextMeshProUGUI>().SetText(isReady ? ReadyLocalizedString.GetLocalizedString() : NotReadyLocalizedString.GetLocalizedString(), true);

            playerListItem.SetActive(true);
            if (allReady && !isReady) {
                allReady = false;
            }
        }

        // Rows from players.Length up to index 3 are hidden; two players hide rows 3 and 2.
        hideUnusedPlayers(players.Length);
        //host should be able to start if everyone is ready, otherwise not
        if (PhotonNetwork.IsMasterClient) {
            // With three players and one not ready, allReady ends false and the host's start
            // button hides; this runs every frame, so it overrides ShowHideButtons showing the
            // button.
            StartGameButton.SetActive(allReady);
        }
    }

    void hideUnusedPlayers(int playersLength) {
        // The fixed top index 3 assumes four rows; with playersLength of 4 or more the loop does
        // not run.
        for (int i = 3; i >= playersLength; i--)
        {
            PlayerlistObjects[i].SetActive(false);
        }
    }

    void SetReadyText() {
        // The button names the action a click takes: when ready it shows the not-ready text and
        // icon, otherwise the ready ones.
        if (ready)
        {
            ReadyButton.transform.Find("Normal").Find("Text").GetComponent<TextMeshProUGUI>().text = NotReadyLocalizedString.GetLocalizedString();
            ReadyButton.transform.Find("Highlighted").Find("Text").GetComponent<TextMeshProUGUI>().text = NotReadyLocalizedString.GetLocalizedString();
            NormalReadyIcon.SetActive(false);
            HighlightedReadyIcon.SetActive(false);

            NormalNotReadyIcon.SetActive(true);
            HighlightedNotReadyIcon.SetActive(true);
        } else {
            ReadyButton.transform.Find("Normal").Find("Text").GetComponent<TextMeshProUGUI>().text = ReadyLocalizedString.GetLocalizedString();
            ReadyButton.transform.Find("Highlighted").Find("Text").GetComponent<TextMeshProUGUI>().text = ReadyLocalizedString.GetLocalizedString();
            NormalReadyIcon.SetActive(true);
            HighlightedReadyIcon.SetActive(true);

            NormalNotReadyIcon.SetActive(false);
            HighlightedNotReadyIcon.SetActive(false);
        }

        // Forces the layout to be recomputed now, so the button fits its new text in this frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(ReadyButtonRectTransform);
        LayoutRebuilder.ForceRebuildLayoutImmediate(ReadyButtonNormalRectTransform);
        LayoutRebuilder.ForceRebuildLayoutImmediate(ReadyButtonHighlightedRectTransform);
    }

    public void toggleReady()
    {
        // Flips the state and then publishes the ready key, so the UpdatePlayerListUI of other
        // clients sees it.
        ready = !ready;
        ExitGames.Client.Photon.Hashtable properties = new ExitGames.Client.Photon.Hashtable();
        properties.Add("ready", ready);
        PhotonNetwork.SetPlayerCustomProperties(properties);
        SetReadyText();
    }

    public void SetReady(bool ready)
    {
        ExitGames.Client.Photon.Hashtable properties = new ExitGames.Client.Photon.Hashtable();
        properties.Add("ready", ready);
        PhotonNetwork.SetPlayerCustomProperties(properties);
        SetReadyText();
    }

    public void CreateRoom() {
        // Set before Connect because Connect and the later callbacks read it.
        this.isCreating = true;
        Connect();
    }

    public void JoinRoom(string roomId) {
        this.isCreating = false;
        this.roomToJoin = roomId;
        Connect();
    }

    public void LeaveLobby() {
        // Passing false leaves the room for good rather than as an inactive player; OnLeftRoom
        // then resets the UI.
        PhotonNetwork.LeaveRoom(false);
    }

    // Entry method for connecting
    public void Connect() {
        if (PhotonNetwork.InRoom)
        {
            Debug.Log("Leaving current room");
            PhotonNetwork.LeaveRoom(true);
        }

        // Ends offline mode, which the single-player flow turns on for its local room.
        PhotonNetwork.OfflineMode = false;
        if (PhotonNetwork.IsConnectedAndReady) {
            if (this.isCreating) {
              // Already connected, so the room is created on the current region right away.
              DoJoinRoom();
            } else {
              // A join needs the code's region, so the client disconnects first; OnDisconnected
              // sees waitingForDisconnect and calls ConnectToRegion.
              waitingForDisconnect = true;
              PhotonNetwork.Disconnect();
            }
        } else {
            if (this.isCreating) {
                // Not connected: connect with the default settings, and isConnecting makes
                // OnConnectedToMaster create the room.
                this.isConnecting = PhotonNetwork.ConnectUsingSettings();
                PhotonNetwork.GameVersion = this.gameVersion;
            } else {
                ConnectToRegion();
            }
        }
    }

    private void ConnectToRegion() {
        string region = new string(this.roomToJoin.ToArray().TakeWhile(p => char.IsLetter(p)).ToArray()); //strip off extra numbers

        Debug.Log("Joining region: " + region);
        // Pins the next connection to the code's region; OnConnectedToMaster clears the pin once
        // connected.
        PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion = region;
        this.isConnecting = PhotonNetwork.ConnectUsingSettings();
        PhotonNetwork.GameVersion = this.gameVersion;

        // ConnectUsingSettings returns false when the connection cannot start, so the region pin
        // is cleared and the join error is shown.
        if (!isConnecting) {
          PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion = "";
          ShowJoinError();
        }
    }

    void ShowHideButtons(bool inLobby)
    {
        if (inLobby)
        {
            CreateLobbyButton.SetActive(false);
            JoinLobbyButton.SetActive(false);
            LeaveLobbyButton.SetActive(true);

            // Ready is offered only once a mission has been selected for the room.
            if (SelectedMission != null) {
                ReadyButton.SetActive(true);
            } else {
                ReadyButton.SetActive(false);
            }

            //host buttosn
            if (PhotonNetwork.IsMasterClient) {
                // Host-only controls; UpdatePlayerListUI narrows the start button to the all-ready
                // case each frame.
                SelectMissionButton.SetActive(true);
                StartGameButton.SetActive(true);
            }
        } else {
            // Back to the state before any lobby, with only create and join shown.
            CreateLobbyButton.SetActive(true);
            JoinLobbyButton.SetActive(true);
            SelectMissionButton.SetActive(false);
            LeaveLobbyButton.SetActive(false);
            ReadyButton.SetActive(false);
            StartGameButton.SetActive(false);
        }
        
        SetReadyText();
        // Rebuilds the join button's layout after its siblings were shown or hidden.
        LayoutRebuilder.ForceRebuildLayoutImmediate(JoinButtonRectTransform);
    }


    void DoJoinRoom()
    {
        // These options apply only to CreateRoom below; being invisible, the room can be reached
        // only through its code.
        RoomOptions roomOptions = new RoomOptions()
        {
            IsVisible = false,
            IsOpen = true,
            MaxPlayers = this.maxPlayersPerRoom,
            PlayerTtl = 0, // player should be kicked immediately when losing connectiom
            EmptyRoomTtl = 0, // empty room should be destroyed immediately
            CleanupCacheOnLeave = false // keep room properties
        };

        if (isCreating) {
            GenerateRoomId();

            // Stored so that OnJoinedRoom shows the code of the room just created.
            this.roomToJoin = this.roomId;

            // The lobby is named after the room id as well.
            TypedLobby typedLobby = new TypedLobby(this.roomId, LobbyType.Default);
            PhotonNetwork.CreateRoom(this.roomId, roomOptions, typedLobby);
        } else {
            // A failed join ends in OnJoinRoomFailed, which shows the error.
            PhotonNetwork.JoinRoom(this.roomToJoin);
        }
    }

    public void UpdatePlayerList() {
        // Called on join, enter and leave; Update redraws the list from this array.
        players = PhotonNetwork.PlayerList;
    }

    public void SelectGameRoom(string name)
    {
        // Cleared first, so a null or unmatched name leaves no mission selected, which also hides
        // the ready button in ShowHideButtons.
        SelectedMission = null;
        // The true argument includes inactive cards, since every card except the selected one is
        // kept inactive.
        Mission[] missions = missionContainer.transform.GetComponentsInChildren<Mission>(true);
        foreach (var mission in missions) {
            GameObject missionCard = mission.gameObject;
            if (name != null && missionCard.name == name) {                
                SelectedMission = mission;
                // bonusObjective must be set in the room whenever selectedMission names a card,
                // because unboxing null here throws.
                BonusObjectiveEnum selectedBonusObjective = (BonusObjectiveEnum)PhotonNetwork.CurrentRoom.CustomProperties["bonusObjective"]; 
                mission.SetBonusObjectiveText(selectedBonusObjective);
                missionCard.SetActive(true);
            }
            else {
                missionCard.SetActive(false);
            }
        }
        // This also runs when name is null, so a caller leaving the lobby must call
        // ShowHideButtons(false) afterwards, as OnLeftRoom does.
        ShowHideButtons(true);
    }

    public void SetDifficulty(string difficulty) {
        // null hides both the title and the label.
        if (difficulty != null) {
            DifficultyTitle.SetActive(true);
            DifficultyText.gameObject.SetActive(true);
            DifficultyText.text = difficulty;
        } else {
            DifficultyTitle.SetActive(false);
            DifficultyText.gameObject.SetActive(false);
        }
    }

   public void StartGame() {
        // Closed and hidden so that no one joins after the start.
        PhotonNetwork.CurrentRoom.IsOpen = false;
        PhotonNetwork.CurrentRoom.IsVisible = false;
        // RpcTarget.All includes this client, so every lobby shows the loading screen for the
        // scene.
        base.photonView.RPC("SetLoadingScreen", RpcTarget.All, SelectedMission.sceneName);
        StartCoroutine("WaitToLoad");
    }

    [PunRPC]
    public void SetLoadingScreen(string name) {
        this.LoadingScreen.Show(name);
    }

    IEnumerator WaitToLoad()
    {
        //wait a bit so the loading screen is sure to load on all clients
        yield return new WaitForSeconds(1);
        // With AutomaticallySyncScene set in OnJoinedRoom, the master's LoadLevel makes the other
        // clients load the same scene.
        PhotonNetwork.LoadLevel(SelectedMission.sceneName);
    }

    void ShowJoinError()
    {
        ErrorDescriptionField.text = ErrorJoiningString.GetLocalizedString();
        ErrorModalWindowManager.ModalWindowIn();
    }

    bool waitingForDisconnect = false;

    #region Pun callback implementations

    public override void OnDisconnected(Photon.Realtime.DisconnectCause cause)
    {
        // Only these two causes show the join error.
        if (cause == DisconnectCause.InvalidRegion || cause == DisconnectCause.InvalidAuthentication ) {
          ShowJoinError();
        }

        // A join made while connected disconnected first, so the client now reconnects to the
        // code's region.
        if (waitingForDisconnect) {
          ConnectToRegion();
          waitingForDisconnect = false;
        }
    }

    public override void OnRoomPropertiesUpdate(ExitGames.Client.Photon.Hashtable propertiesThatChanged)
    {
        // Ignored in offline mode, where the single-player room also raises this callback.
        if (!PhotonNetwork.OfflineMode) {
            Debug.Log("OnRoomPropertiesUpdate() called by PUN. room properties have changed.");
            // Check if the "selectedMission" property has changed
            if (propertiesThatChanged.ContainsKey("selectedMission"))
            {
                // The "selectedMission" property has changed, so update the mission button
                string missionName = (string)propertiesThatChanged["selectedMission"];
                // A null name hides every mission card.
                SelectGameRoom(missionName);
            }
            
            if (propertiesThatChanged.ContainsKey("difficulty")) {
                // The value is read from the room, not from propertiesThatChanged; a change to
                // null hides the label.
                object difficulty = PhotonNetwork.CurrentRoom.CustomProperties["difficulty"];
                if (difficulty != null) {
                    SetDifficulty(DifficultyMapper.GetDifficultyNameFromNumber((int)difficulty));
                } else {
                    SetDifficulty(null);
                }
            }
        }   
    }

    public override void OnJoinedRoom()
    {
        // Lets the master's LoadLevel in WaitToLoad move every client to the mission scene.
        PhotonNetwork.AutomaticallySyncScene = true;
        // Setting these player keys to null removes them, so no value from an earlier room
        // remains.
        ExitGames.Client.Photon.Hashtable properties = new ExitGames.Client.Photon.Hashtable
        {
            { "loaded", null },
            { "itemsSpawned", null },
            { "tutorialActive", null },
            { "dead", null },
            { "quit", null },
            { "selectedMonster", null }
        };
        PhotonNetwork.LocalPlayer.SetCustomProperties(properties);

        // Only fetch info when not in offline mode
        if (!PhotonNetwork.OfflineMode) {
            UpdatePlayerList();
            ShowHideButtons(true);
            // roomToJoin holds the code on every entry path: DoJoinRoom sets it when creating,
            // JoinRoom when joining and SetupExistingRoom when returning.
            ShowServerCode(roomToJoin);
            // A room with no mission set yet gives null here, which hides all cards.
            SelectGameRoom((string)PhotonNetwork.CurrentRoom.CustomProperties["selectedMission"]);
            object difficulty = PhotonNetwork.CurrentRoom.CustomProperties["difficulty"];
            if (difficulty != null) {
                SetDifficulty(DifficultyMapper.GetDifficultyNameFromNumber((int)difficulty));
            }

            ItemsList.SetActive(true);

            Debug.Log("OnJoinedRoom() called by PUN. Now this client is in a room.");
        }
    }

    public override void OnPlayerEnteredRoom(Player newPlayer)
    {
        Debug.Log("OnPlayerEnteredRoom() called by PUN. A player has joined the lobby.");
        UpdatePlayerList();
    }

    public override void OnPlayerLeftRoom(Player player)
    {
        Debug.Log("OnPlayerLeftRoom() called by PUN. A player has left the lobby.");
        UpdatePlayerList();
    }

    public override void OnLeftRoom()
    {
        Debug.Log("OnLeftRoom() called by PUN. This client has left the lobby.");

        //clean up players
        players = null;

        //clean up UI
        SelectGameRoom(null);
        SetDifficulty(null);
        // Must follow SelectGameRoom(null), which itself calls ShowHideButtons(true).
        ShowHideButtons(false);
        HideServerCode();

        //reset ready state
        ExitGames.Client.Photon.Hashtable properties = new ExitGames.Client.Photon.Hashtable()
        {
            { "ready", false }
        };

        // The ready key is published as false and the field is cleared, so the next room starts
        // not ready.
        PhotonNetwork.SetPlayerCustomProperties(properties);
        ready = false;
        ItemsList.SetActive(false);

        PhotonNetwork.RemovePlayerCustomProperties(null);
    }

    public override void OnCreatedRoom()
    {
        if (!PhotonNetwork.OfflineMode) {
            Debug.Log("OnCreatedRoom() called by PUN. This client created a room.");
            // roomId equals roomToJoin here, since DoJoinRoom copied it.
            ShowServerCode(roomId);
        }
    }

    public override void OnConnectedToMaster()
    {
        // Clears the region pinned by ConnectToRegion so that later connections are not tied to
        // it.
        PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion = "";
        
        Debug.Log("OnConnectedToMaster() was called by PUN");
        // Without Steam the nickname stays unchanged, and an empty one shows as "Unknown" in the
        // list.
        if (SteamManager.Initialized)
        {
            string steamName = SteamFriends.GetPersonaName(); ;
            PhotonNetwork.LocalPlayer.NickName = steamName;
        }

        // Set for both create and join connections; DoJoinRoom chooses between them by isCreating.
        if (isConnecting) {
            DoJoinRoom();
            isConnecting = false;
        }
    }

    public override void OnJoinRoomFailed(short returnCode, string message)
    {
        ShowJoinError();
        Debug.Log("OnJoinRoomFailed() called by PUN.");
    }    

    public override void OnMasterClientSwitched(Player newMasterClient)
    {
        Debug.Log("OnMasterClientSwitched() called by PUN. Checking for new master.");

        // Check if the local player has become the MasterClient
        if (PhotonNetwork.IsMasterClient)
        {
            //show the buttons again to reflect we are now host
            ShowHideButtons(true);
        }
    }

    public override void OnCreateRoomFailed(short returnCode, string message)
    {
        Debug.Log("Room create failed, trying again: " + message);
        // Each retry draws a fresh random id through GenerateRoomId.
        CreateRoom();
    }

    #endregion
}
