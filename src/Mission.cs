/*
 * Selectable mission card. Unless ViewOnly is set, Start looks up the loading screen and
 * controllers, shows the locked or normal highlight from MissionUnlockChecker, and picks a random
 * bonus objective whose localized text is refreshed on locale changes. Selecting writes the
 * mission's rewards, bonus objective and reset singleplayer keys into the current Photon room,
 * after making an offline room for single player. DifficultySelected then adds the difficulty, and
 * StartGame shows the loading screen and loads sceneName a second later.
 */
using System.Collections;
using System.Collections.Generic;
using Michsky.UI.Dark;
using Photon.Pun;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.SceneManagement;
using UnityEngine.Localization.Settings;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class Mission : MonoBehaviourPunCallbacks
{
    MultiplayerRoomController MultiplayerRoomController;
    public ModalWindowManager ModalWindowManager;
    public DifficultyDialogController SelectDifficultyDialog;
    public string sceneName;
    public int renownGain;
    public int goldGain;
    public GameObject normalHighlight;
    public GameObject lockedHighlight;
    public TextMeshProUGUI bonusText;
    public bool ViewOnly;

    SinglePlayerGameController SinglePlayerGameController;
    int renown;
    BonusObjective bonusObjective;
    LoadingScreen LoadingScreen;
    private LocalizedString bonusObjectiveString;

    // Start is called before the first frame update
    void Start()
    {
        // View-only cards skip every lookup, so their LoadingScreen, controllers and bonus
        // objective stay null.
        if (!ViewOnly)
        {
            LoadingScreen = FindObjectOfType<LoadingScreen>(true);

            if (SelectDifficultyDialog != null)
                SinglePlayerGameController = SelectDifficultyDialog.GetComponent<SinglePlayerGameController>();

            MultiplayerRoomController = FindObjectOfType<MultiplayerRoomController>();
            renown = SaveLoad.SaveFile.Renown;
            if (!MissionUnlockChecker.IsMissionUnlocked(sceneName))
            {
                normalHighlight.SetActive(false);
                lockedHighlight.SetActive(true);
            }
            else
            {
                lockedHighlight.SetActive(false);
                normalHighlight.SetActive(true);
            }
            bonusObjective = BonusObjectives.GetRandomObjective();
            bonusObjectiveString = new LocalizedString();
            bonusObjectiveString.SetReference("MainMenu", bonusObjective.Localization_key);
            bonusText.text = bonusObjectiveString.GetLocalizedString();

        }
        else
        {
            lockedHighlight.SetActive(false);
            normalHighlight.SetActive(true);
        }

        // OnDestroy removes this handler, so the static event does not call a destroyed card.
        LocalizationSettings.SelectedLocaleChanged += ChangedLocaleEvent;

    }

    private void OnDestroy()
    {
        LocalizationSettings.SelectedLocaleChanged -= ChangedLocaleEvent;
    }

    private void ChangedLocaleEvent(UnityEngine.Localization.Locale locale)
    {
        // A view-only card has no bonus string until SetBonusObjectiveText gives it one.
        if (bonusObjectiveString != null)
            bonusText.text = bonusObjectiveString.GetLocalizedString();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SelectSinglePlayerRoom()
    {
        if (PhotonNetwork.IsConnected)
        {
            // Stores this card in the controller's WaitingForDisconnect field and disconnects;
            // this call creates no room.
            SinglePlayerGameController.WaitingForDisconnect = this;
            Debug.Log("Waiting for disconnect to play singleplayer");
            PhotonNetwork.Disconnect();
            return;
        }

        // The offline room gives SelectMultiplayerRoom a CurrentRoom to write its properties into.
        PhotonNetwork.OfflineMode = true;
        PhotonNetwork.CreateRoom("offline");

        SelectMultiplayerRoom();
    }

    public void SelectMultiplayerRoom()
    {
        // A locked mission returns before the dialog opens or any property is written.
        if (!MissionUnlockChecker.IsMissionUnlocked(sceneName))
        {
            return;
        }

        SelectDifficultyDialog.SetupDialog(this);

        Hashtable boundVariables = new Hashtable();
        // This is the card's GameObject name, which need not match sceneName.
        boundVariables.Add("selectedMission", this.name);
        boundVariables.Add("renownGain", renownGain);
        boundVariables.Add("goldGain", goldGain);
        boundVariables.Add("bonusObjective", bonusObjective.BonusObjectiveEnum);

        // singleplayer only
        boundVariables.Add("monster", null);
        boundVariables.Add("bonusItems", 0);
        // Photon treats a null property value as a removal, so monster, fakeClues and fakeClueDics
        // are cleared from the room rather than stored.
        boundVariables.Add("fakeClues", null);
        boundVariables.Add("fakeClueDics", null);

        // Current score of this room
        boundVariables.Add("score", 0);


        PhotonNetwork.CurrentRoom.SetCustomProperties(boundVariables);
    }

    public void CloseWindow()
    {
        ModalWindowManager.ModalWindowOut();
    }

    public void DifficultySelected(int difficulty)
    {
        Hashtable boundVariables = new Hashtable();
        boundVariables.Add("difficulty", difficulty);
        // Only difficulty is sent; Photon merges it into the room's existing properties, so the
        // keys from SelectMultiplayerRoom stay in place.
        PhotonNetwork.CurrentRoom.SetCustomProperties(boundVariables);
    }

    public void StartGame()
    {
        LoadingScreen.Show(sceneName);
        StartCoroutine("WaitToLoad");
    }

    public void SetBonusObjectiveText(BonusObjectiveEnum bonusObjectiveEnum)
    {
        var bonusObjective = BonusObjectives.FindByEnum(bonusObjectiveEnum);
        // Keeping the string in the field lets ChangedLocaleEvent relocalize it later, on
        // view-only cards too.
        bonusObjectiveString = new LocalizedString();
        bonusObjectiveString.SetReference("MainMenu", bonusObjective.Localization_key);
        bonusText.text = bonusObjectiveString.GetLocalizedString();
    }

    IEnumerator WaitToLoad()
    {
        // The level load starts one second after the loading screen is shown.
        yield return new WaitForSeconds(1f);
        PhotonNetwork.LoadLevel(sceneName);

    }
}
