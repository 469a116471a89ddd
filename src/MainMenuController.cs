/*
 * Main menu behaviour. Start frees the cursor, has the master client destroy all networked objects
 * and finds the loading screen even when it is inactive. StartTutorial either disconnects first
 * and resumes in OnDisconnected through WaitingForDisconnect, or goes straight to the loading
 * screen and WaitToLoad. After a second, WaitToLoad builds an offline room with zero rewards and
 * difficulty, flags the player as in the tutorial and loads RealScene1.
 */
using System.Collections;
using System.Collections.Generic;
using Photon.Pun;
using Photon.Realtime;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Hashtable = ExitGames.Client.Photon.Hashtable;


public class MainMenuController : MonoBehaviourPunCallbacks
{
    private LoadingScreen LoadingScreen;
    private bool WaitingForDisconnect;

    void Start()
    {
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
        if (PhotonNetwork.IsMasterClient)
        {
            PhotonNetwork.DestroyAll();

        }
        LoadingScreen = FindObjectOfType<LoadingScreen>(true);

    }

    void Update()
    {

    }

    public void StartTutorial()
    {
        if (PhotonNetwork.IsConnected)
        {
            WaitingForDisconnect = true;
            Debug.Log("Waiting for disconnect to play tutorial offline");
            PhotonNetwork.Disconnect();
            return;
        }
        LoadingScreen.Show("RealScene1");
        StartCoroutine("WaitToLoad");
    }

    IEnumerator WaitToLoad()
    {
        yield return new WaitForSeconds(1f);
        // Leaves any current room before switching to offline mode and creating the offline one.
        if (PhotonNetwork.InRoom) PhotonNetwork.LeaveRoom();
        PhotonNetwork.OfflineMode = true;
        PhotonNetwork.CreateRoom("offline");

        Hashtable boundVariables = new Hashtable();
        boundVariables.Add("renownGain", 0);
        boundVariables.Add("goldGain", 0);
        boundVariables.Add("difficulty", 0);
        PhotonNetwork.CurrentRoom.SetCustomProperties(boundVariables);

        Hashtable player = new Hashtable();
        player.Add("tutorialActive", true);
        PhotonNetwork.SetPlayerCustomProperties(player);


        PhotonNetwork.LoadLevel("RealScene1");

    }

    public void Quit()
    {
        Application.Quit();
    }

    public override void OnDisconnected(DisconnectCause cause)
    {
        // Only a disconnect that StartTutorial requested goes on to the tutorial load.
        if (WaitingForDisconnect)
        {
            LoadingScreen.Show("RealScene1");
            StartCoroutine("WaitToLoad");
        }

    }
}
