/*
 * Shows one-time tutorial modal windows in a networked game: a welcome window once the game
 * controller reports started, a starting-area window after that one is closed, and a night window
 * when the weather system reaches evening. Awake reads the local player's "tutorialActive" custom
 * property, and Update polls every frame, doing nothing while a window is showing. Opening a
 * window closes other dialogs, frees the cursor and hides the menu; TutorialWindowClosed undoes
 * this.
 */
using Michsky.UI.Dark;
using Photon.Pun;
using System.Collections.Generic;
using UnityEngine;

public class TutorialController : MonoBehaviour
{
    public bool disableTutorial;
    public List<string> CompletedTutorials = new List<string>();
    public GameObject Menu;
    public ModalWindowManager WelcomeTutorial;
    public ModalWindowManager StartingAreaTutorial;
    public ModalWindowManager NightTutorial;

    public bool TutorialEnabled;
    public bool TutorialWindowShowing;

    private bool StartingAreaTutorialShown;
    private bool WelcomeTutorialShown;
    private bool NightTutorialShown;

    private GameController GameController;
    private GameMenuManager GameMenuManager;

    private void Awake()
    {
        if (!disableTutorial)
        {
            object tutorial = PhotonNetwork.LocalPlayer.CustomProperties["tutorialActive"];
            // A missing property leaves the tutorial off. With disableTutorial set,
            // TutorialEnabled keeps its inspector value.
            TutorialEnabled = (tutorial != null && ((bool)tutorial));
        }
    }

    void Start()
    {
        GameController = GameObject.Find("GameController").GetComponent<GameController>();
        GameMenuManager = FindObjectOfType<GameMenuManager>();
    }

    void Update()
    {
        // Relies on Start having found GameController before the first Update.
        if (!GameController.Started) { return; }

        if (!TutorialEnabled || TutorialWindowShowing)
        {
            return;
        }

        if (!WelcomeTutorialShown && GameController.Started)
        {
            WelcomeTutorialShown = true;
            SetTutorialWindowShowing(WelcomeTutorial);
        }

        // The showing check holds the starting-area window back until TutorialWindowClosed clears
        // the flag on a later frame.
        if (!TutorialWindowShowing && !StartingAreaTutorialShown && WelcomeTutorialShown && GameController.Started)
        {
            StartingAreaTutorialShown = true;
            SetTutorialWindowShowing(StartingAreaTutorial);
        }

        if (!NightTutorialShown && UniStorm.UniStormSystem.Instance != null && UniStorm.UniStormSystem.Instance.CurrentTimeOfDay == UniStorm.UniStormSystem.CurrentTimeOfDayEnum.Evening)
        {
            // The flag is set before opening, so the window opens at most once.
            NightTutorialShown = true;
            SetTutorialWindowShowing(NightTutorial);
        }
    }

    public void TutorialWindowClosed()
    {
        HideCursor();
        TutorialWindowShowing = false;
    }

    public void SetTutorialWindowShowing(ModalWindowManager modalWindowManager)
    {
        if (GameMenuManager.IsDialogShowing())
        {
            GameMenuManager.CloseDialogs();
        }
        modalWindowManager.ModalWindowIn();
        ShowCursor();
        TutorialWindowShowing = true;
    }

    private void ShowCursor()
    {
        Cursor.visible = true;
        // Confined keeps the visible pointer inside the game window while the modal is open.
        Cursor.lockState = CursorLockMode.Confined;
        Menu.SetActive(false);
    }

    private void HideCursor()
    {
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        Menu.SetActive(true);
    }
}
