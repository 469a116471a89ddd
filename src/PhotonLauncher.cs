/*
 * Launcher menu that connects to Photon and enters a room for one of two scenes. Each Join method
 * sets the scene to load and the room name. Connect then hides the buttons, shows a progress
 * label, and either joins at once or connects first. isConnecting makes OnConnectedToMaster join
 * only for a connection started here. The first player in a room loads the scene, and scene
 * syncing lets later joiners follow.
 */
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;

public class PhotonLauncher : MonoBehaviourPunCallbacks
{
    /// <summary>
    /// Photon matches only clients that use the same game version string.
    /// </summary>
    string gameVersion = "1";

    [SerializeField]
    private byte maxPlayersPerRoom = 4;

    [SerializeField]
    private GameObject[] buttons;

    [SerializeField]
    private GameObject progressLabel;

    bool isConnecting;

    private string joiningRoom;

    private string roomName;


    private void Awake()
    {
        // Set before any connection so that clients in a room load the master client's scene.
        PhotonNetwork.AutomaticallySyncScene = true;
    }

    void Start()
    {
        progressLabel.SetActive(false);

        foreach (GameObject button in buttons)
        {
            button.SetActive(true);
        }
    }

    void Update()
    {
        
    }

    public void JoinDemoScene()
    {
        joiningRoom = "Demo Scene";
        roomName = "room1";
        Connect(roomName);
    }

    public void JoinRealScene()
    {
        joiningRoom = "RealScene1";
        roomName = "room2";
        Connect(roomName);
    }

    public void Connect(string roomName)
    {
        progressLabel.SetActive(true);

        foreach (GameObject button in buttons)
        {
            button.SetActive(false);
        }

        if (PhotonNetwork.IsConnected)
        {
            CreateRoom(roomName);

        }else
        {
            isConnecting = PhotonNetwork.ConnectUsingSettings();
            PhotonNetwork.GameVersion = gameVersion;
        }
    }

    public void CreateRoom(string roomName)
    {
        // Rooms are hidden from lobby listings, so players reach them only by the fixed name; at
        // most maxPlayersPerRoom can join.
        RoomOptions options = new RoomOptions { IsVisible = false, IsOpen = true, MaxPlayers = maxPlayersPerRoom };
        TypedLobby typedLobby = new TypedLobby(roomName, LobbyType.Default);
        PhotonNetwork.JoinOrCreateRoom(roomName, options, typedLobby);
    }

    public override void OnConnectedToMaster()
    {
        Debug.Log("OnConnectedToMaster() was called by PUN");

        if (isConnecting)
        {
            CreateRoom(roomName);
            isConnecting = false;
        }
    }

    public override void OnDisconnected(DisconnectCause cause)
    {
        Debug.LogWarningFormat("OnDisconnected() was called by PUN with reason {0}", cause);
        // The menu objects are only touched while the label still exists.
        if (progressLabel != null)
        {
            progressLabel.SetActive(false);
            foreach (GameObject button in buttons)
            {
                button.SetActive(true);
            }
            isConnecting = false;
        }
    }

    public override void OnJoinedRoom()
    {
        Debug.Log("OnJoinedRoom() called by PUN. Now this client is in a room.");
        if (PhotonNetwork.CurrentRoom.PlayerCount == 1)
        {
            Debug.Log("We load the 'Room for 1' ");
            PhotonNetwork.LoadLevel(joiningRoom);
        }
    }
}
