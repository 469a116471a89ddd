/*
 * Runs the in-room side of the Photon session: it spawns the local player's networked character,
 * returns to scene 0 when the room is lost, and handles quitting. A "quit" custom property on the
 * local player starts the exit. A master client with others in the room first hands mastership to
 * the first other player, and it loads scene 0 only when OnMasterClientSwitched fires, tracked by
 * Quitting. The master client also kills characters whose owner has left, and it reloads the
 * active scene when a player joins.
 */
using UnityEngine;
using System.Collections;
using Photon.Pun;
using UnityEngine.SceneManagement;
using ExitGames.Client.Photon;
using Photon.Realtime;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class GameNetworkManager : MonoBehaviourPunCallbacks
{
    public GameObject playerPrefab;

    public GameObject SpawnLocation;

    private bool Quitting;

    #region Mono Callbacks

    private void Awake()
    {
        
    }



    public void Start()
    {
        if (playerPrefab == null)
        {
            Debug.LogError("<Color=Red><a>Missing</a></Color> playerPrefab Reference. Please set it up in GameObject 'Game Manager'", this);
        }
        else
        {
            // Spawns only when no local character exists yet and the client is connected. The path
            // is built from the prefab's name under prefabs/character, so a prefab of that name
            // must be loadable there.
            if (PhotonPlayerManager.LocalPlayerInstance == null && PhotonNetwork.IsConnected)
            {
                Debug.LogFormat("We are Instantiating LocalPlayer");
                // we're in a room. spawn a character for the local player. it gets synced by using PhotonNetwork.Instantiate
                PhotonNetwork.Instantiate("prefabs/character/" + playerPrefab.name, SpawnLocation.transform.position, SpawnLocation.transform.rotation, 0);
            }

        }
    }


    public void Update()
    {
        
        // Checked every frame, so losing the room for any reason sends this client straight to
        // scene 0.
        if (!PhotonNetwork.InRoom)
        {
            Debug.LogError("No longer in a room, maybe  a dc or timeout");
            SceneManager.LoadScene(0);
        }
    }

    #endregion

    #region Photon Callbacks

    /// <summary>
    /// Called when the local player left the room.
    /// </summary>
    public override void OnLeftRoom()
    {
        Debug.Log("Photon LeftRoom called");
    }

    public override void OnPlayerPropertiesUpdate(Player targetPlayer, Hashtable changedProps)
    {
        if (targetPlayer == PhotonNetwork.LocalPlayer)
        {
            // Any non-null value under "quit" counts; the value itself is not read.
            if (PhotonNetwork.LocalPlayer.CustomProperties["quit"] != null)
            {
                if (PhotonNetwork.IsMasterClient)
                {
                    Player[] players = PhotonNetwork.PlayerListOthers;
                    if (players.Length > 0)
                    {
                        // Mastership goes to the first other player, and loading scene 0 waits for
                        // OnMasterClientSwitched below.
                        PhotonNetwork.SetMasterClient(players[0]);
                        Quitting = true;
                    }
                    else
                    {
                        // no players left and we are admin
                        PhotonNetwork.LoadLevel(0);
                    }
                }
                else
                {
                    PhotonNetwork.LoadLevel(0);
                }
            }

        }
    }

    public override void OnMasterClientSwitched(Player newMasterClient)
    {
        // Acts only after this client gave mastership away while quitting; other master switches
        // do nothing here.
        if (Quitting)
        {
            PhotonNetwork.LoadLevel(0);
        }
    }

    #endregion

    #region Public Methods

    public void LeaveRoom()
    {
        Debug.Log("Leaving room");
        PhotonNetwork.LeaveRoom();
    }

    #endregion

    #region Private Methods

    void LoadArena()
    {
        // The only caller in this class checks IsMasterClient first.
        if (!PhotonNetwork.IsMasterClient)
        {
            Debug.LogError("PhotonNetwork : Trying to Load a level but we are not the master Client");
        }

        Debug.LogFormat("PhotonNetwork : Loading Level : {0}", PhotonNetwork.CurrentRoom.Name);
        // Reloads the current scene by name; with scene syncing turned on by the launcher, the
        // other clients follow.
        PhotonNetwork.LoadLevel(SceneManager.GetActiveScene().name);
    }

    #endregion

    #region Photon Callbacks

    public override void OnPlayerEnteredRoom(Player other)
    {
        Debug.LogFormat("OnPlayerEnteredRoom() {0}", other.NickName); // not seen if you're the player connecting


        if (PhotonNetwork.IsMasterClient)
        {
            Debug.LogFormat("OnPlayerEnteredRoom IsMasterClient {0}", PhotonNetwork.IsMasterClient);


            LoadArena();
        }
    }

    public override void OnPlayerLeftRoom(Player other)
    {
        // kill players who left the room
        if (PhotonNetwork.IsMasterClient)
        {
            PlayerStatusHandler[] PlayerStatusHandlers = FindObjectsOfType<PlayerStatusHandler>();

            for (int i = 0; i < PlayerStatusHandlers.Length; i++)
            {
                // A null owner marks a character whose player has gone. Only living ones get
                // DieAndDropForQuitPlayer, so dead ones are not killed twice.
                if (PlayerStatusHandlers[i].photonView.Owner == null)
                {
                    if (PlayerStatusHandlers[i].Alive)
                    {
                        PlayerStatusHandlers[i].DieAndDropForQuitPlayer();
                    }

                }
            }
        }

    }

    /// <summary>
    /// Called when disconnected from PUN
    /// </summary>
    public override void OnDisconnected(DisconnectCause cause)
    {
        // A disconnect during a quit handover is expected; any other one returns to scene 0.
        if (!Quitting)
        {
            Debug.Log("You were disconnected from the server: " + cause);
            // we don't want to seem like we're crashing, so let's go back to the launcher
            PhotonNetwork.LoadLevel(0);
        }
    }

    #endregion
}
