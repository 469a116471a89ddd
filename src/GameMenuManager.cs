/*
 * Runs the in-game menus: the journal and settings panels, the escape, exit and death dialogs, and
 * the cursor state that goes with them. A set of public flags records which of these is open.
 * Update reads those flags, together with the puzzle and tutorial state, to decide whether the
 * journal key or Escape may open anything. Each open step shows and confines the cursor, and each
 * close step hides and locks it again. The class also holds the network calls for quitting and
 * leaving the match through Photon.
 */
using System.Collections;
using Michsky.UI.Dark;
using Photon.Pun;
using Photon.Pun.UtilityScripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameMenuManager : MonoBehaviourPunCallbacks
{

    MainPanelManager MainPanelManager;
    public HorizontalLayoutGroup JournalLayoutGroup;
    public GameObject Journal;
    public GameObject Settings;
    public GameObject Menu;

    public ModalWindowManager ExitDialogWindowManager;
    public ModalWindowManager DeathDialogWindowManager;
    public ModalWindowManager EscapeMenuManager;
    

    public bool JournalShowing = false;
    public bool ExitShowing = false;
    public bool EscapeMenuShowing = false;
    public bool DeathMenuShowing = false;

    private PuzzleHolder PuzzleHolder;
    private TutorialController TutorialController;
    // Start is called before the first frame update
    void Start()
    {
        PuzzleHolder = FindObjectOfType<PuzzleHolder>();
        TutorialController = FindObjectOfType<TutorialController>();
        MainPanelManager = GetComponent<MainPanelManager>();
        LayoutRebuilder.ForceRebuildLayoutImmediate(JournalLayoutGroup.GetComponent<RectTransform>());

        Journal.SetActive(false);
        Settings.SetActive(false);
        JournalShowing = false;
        HideCursor();
    }

    // Update is called once per frame
    void Update()
    {
        // The journal key and Escape do nothing while any dialog, tutorial or puzzle is open,
        // except that the journal key closes the journal it opened.
        if (GameInputManager.GetKeyDown(GameInputManager.OPEN_JOURNAL) &&
            (JournalShowing || !IsDialogShowing()) && !PuzzleHolder.IsPuzzleOpen())
        {
            // Closing here is why the journal key is let through while the journal itself is the
            // open dialog.
            if (JournalShowing)
            {
                CloseJournal();
            }
            else
            {
                MainPanelManager.OpenPanel(0);
                JournalShowing = true;
                ShowCursor();
            }
        }
        else if (Input.GetKeyDown(KeyCode.Escape) && !IsDialogShowing() && !PuzzleHolder.IsPuzzleOpen())
        {
            // Escape only opens this window; it is closed through CloseEscapeWindow or
            // CloseSettings.
            EscapeMenuManager.ModalWindowIn();
            EscapeMenuShowing = true;
            ShowCursor();
        }
    }

    public void OpenSettings()
    {
        MainPanelManager.OpenPanel(1);
        Settings.GetComponent<PanelTabManager>().OpenFirstTab();
        ShowCursor();
    }

    public void CloseSettings()
    {
        // Closing settings also closes the escape window and hides the cursor.
        MainPanelManager.ClosePanel();
        EscapeMenuShowing = false;
        CloseEscapeWindow();
    }

    public void CloseJournal()
    {
        MainPanelManager.ClosePanel();
        JournalShowing = false;
        HideCursor();
    }

    public void CloseEscapeWindow()
    {
        EscapeMenuManager.ModalWindowOut();
        EscapeMenuShowing = false;
        HideCursor();
    }

    private void ShowCursor(){
        // Opening any menu frees the cursor within the window and deactivates the Menu object, and
        // HideCursor reverses both.
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.Confined;
        this.Menu.SetActive(false);
    }

    private void HideCursor() {
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        this.Menu.SetActive(true);
    }

    public void ShowExitDialog(){
        // The exit dialog is not shown over the journal.
        if(!JournalShowing){
            ShowCursor();
            ExitDialogWindowManager.ModalWindowIn();
            ExitShowing = true;
        }
    }

    public void CloseExitDialog(){
        ExitDialogWindowManager.ModalWindowOut();
        HideCursor();
        ExitShowing = false;
    }

    public void ShowDeathDialog(){
        DeathMenuShowing = true;
        DeathDialogWindowManager.ModalWindowIn();
        ShowCursor();
    }

    public bool IsDialogShowing(){

        // The tutorial controller may be absent from the scene, in which case only this object's
        // own flags count.
        var tutorialShowing = TutorialController != null && TutorialController.TutorialWindowShowing == true;
        return JournalShowing || ExitShowing || EscapeMenuShowing || DeathMenuShowing || tutorialShowing;
    }

    public void CloseDialogs(){
        // Closes whichever of the journal, exit and escape dialogs are open, while the death
        // dialog and any tutorial window stay as they are.
        if(JournalShowing)
        {
            CloseJournal();
        }
        
        if(ExitShowing)
        {
            CloseExitDialog();
        }

        if(EscapeMenuShowing){
            CloseEscapeWindow();
        }
    }

    public void Quit()
    {
        ExitGames.Client.Photon.Hashtable props = new ExitGames.Client.Photon.Hashtable();
        // Marks the local player with a "quit" custom property, which Photon shares with the other
        // clients in the room.
        props.Add("quit", true);
        PhotonNetwork.SetPlayerCustomProperties(props);
    }

    public void LeaveGame(){
        // Only the master client runs LeaveGameRPC, which loads the scene at build index 0.
        photonView.RPC("LeaveGameRPC", RpcTarget.MasterClient);
    }

    [PunRPC]
    public void LeaveGameRPC() {
        PhotonNetwork.LoadLevel(0);
    }


}
