/*
 * Runs an examinable exit point: while the player looks at it, a leave prompt shows, and pressing
 * USE fills and opens the exit dialog. The dialog lists a none entry plus every known monster,
 * preselects the monster chosen in the journal, and broadcasts the choice to every client, where
 * it is stored as the local player's selectedMonster property. When the room has a bonus
 * objective, the dialog also shows its progress, read from the room's bonusItems property, with a
 * tick or a cross.
 */
using Michsky.UI.Dark;
using Photon.Pun;
using Photon.Realtime;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization;
using UnityEngine.Localization.Tables;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class ExitGame : MonoBehaviourPun
{
    /// <summary>
    /// Built in Start from table and key pairs and resolved to text only when shown.
    /// </summary>
    private LocalizedString makeProgressString;
    private LocalizedString pressToLeaveString;
    private LocalizedString noneString;
    private LocalizedString mushroomString;
    private LocalizedString demonString;
    private LocalizedString coinString;
    private LocalizedString brazierString;

    private ExitDialog ExitDialog;

    private TextMeshProUGUI helpText;

    private GameMenuManager GameMenuManager;

    /// <summary>
    /// Read from the room's bonusObjective property and used only when hasBonusObjective is true.
    /// </summary>
    private BonusObjectiveEnum BonusObjective;

    private bool hasBonusObjective;

    private bool exitAvailable;

    private Examinable Examinable;

    private GameScoreManager GameScoreManager;

    // Start is called before the first frame update
    void Start()
    {
        this.makeProgressString = new LocalizedString();
        this.makeProgressString.SetReference("Game_UI", "must_make_progress");

        this.pressToLeaveString = new LocalizedString();
        this.pressToLeaveString.SetReference("Game", "press_to_leave");

        this.noneString = new LocalizedString();
        this.noneString.SetReference("Game_UI", "none");

        this.mushroomString = new LocalizedString();
        this.mushroomString.SetReference("Game_UI", "collected_mushrooms");

        this.demonString = new LocalizedString();
        this.demonString.SetReference("Game_UI", "killed_demons");

        this.coinString = new LocalizedString();
        this.coinString.SetReference("Game_UI", "collected_coins");

        this.brazierString = new LocalizedString();
        this.brazierString.SetReference("Game_UI", "lit_braziers");

        // Passing true includes inactive objects, so a hidden dialog is still found.
        this.ExitDialog = GameObject.FindObjectOfType<ExitDialog>(true);

        this.exitAvailable = true;

        this.Examinable = this.GetComponent<Examinable>();

        this.GameScoreManager = this.GetComponent<GameScoreManager>();

        this.helpText = GameObject.FindObjectOfType<HelpText>(true).GetComponent<TextMeshProUGUI>();

        this.GameMenuManager = GameObject.Find("MenuManager").GetComponent<GameMenuManager>();

        // A missing property leaves hasBonusObjective false, which hides the bonus part of the
        // dialog.
        System.Object value = PhotonNetwork.CurrentRoom.CustomProperties["bonusObjective"];

        if (value != null)
        {
            this.BonusObjective = (BonusObjectiveEnum)value;
            this.hasBonusObjective = true;
        }

        this.SetupMonsterDropdown();

    }

    // Update is called once per frame
    void Update()
    {

        if (this.Examinable.IsLooking)
        {
            // The dialog is filled right before it opens, so it shows the current journal choice
            // and progress.
            if (GameInputManager.GetKeyDown(GameInputManager.USE) && this.exitAvailable)
            {
                this.SetupDialog();
                this.PerformAction();
            }

            // Help text is rewritten on every frame while the exit is looked at.
            this.SetHelpText();
        }
        else
        {
            // Clearing WasLooking empties the help text once when the look ends instead of every
            // frame.
            if (this.Examinable.WasLooking)
            {
                this.helpText.text = "";
                this.Examinable.WasLooking = false;
            }
        }
        
    }

    private void FindComponents()
    {
        GameObject.Find("ExitDialog");
    }

    /// <summary>
    /// Restores the leave prompt and the USE action; Start already sets exitAvailable to true.
    /// </summary>
    public void SetExitAvailable()
    {
        this.exitAvailable = true;
    }

    private void SetupMonsterDropdown()
    {

        // Index 0 is the none entry that SetSelectedMonster falls back to; every item shares one
        // event that calls MonsterSelected.
        List<CustomDropdown.Item> items = new List<CustomDropdown.Item>();

        CustomDropdown.Item noneItem = new CustomDropdown.Item();
        UnityEvent MonsterSelectedEvent = new UnityEvent();
        MonsterSelectedEvent.AddListener(MonsterSelected);
        noneItem.itemName = "NONE";
        noneItem.LocalizedString = this.noneString;
        noneItem.OnItemSelection = MonsterSelectedEvent;

        items.Add(noneItem);

        foreach (IMonster monster in MonsterList.Monsters)
        {
            CustomDropdown.Item item = new CustomDropdown.Item();
            item.itemName = monster.GetName();
            item.LocalizedString = monster.GetLocalizedName();
            item.OnItemSelection = MonsterSelectedEvent;

            items.Add(item);
        }


        ExitDialog.MonsterSelectDropdown.dropdownItems = items;
        ExitDialog.MonsterSelectDropdown.SetupDropdown();
    }

    private void SetSelectedMonster()
    {
        LocalizedString localizedMonsterString = ExitDialog.JournalMonsterDropdowns.SelectedMonster;
        // With no journal selection the dropdown keeps its current index, but MonsterSelected
        // still broadcasts it.
        if (localizedMonsterString != null && !localizedMonsterString.IsEmpty)
        {
            // Matches by localized display text in the current language, skipping items whose
            // localized string is empty.
            int monsterIndex = ExitDialog.MonsterSelectDropdown.dropdownItems.FindIndex(
                item => !item.LocalizedString.IsEmpty && item.LocalizedString.GetLocalizedString() == localizedMonsterString.GetLocalizedString());

            if (monsterIndex < 0)
            {
                monsterIndex = 0; // none
            }

            ExitDialog.MonsterSelectDropdown.selectedItemIndex = monsterIndex;

            ExitDialog.MonsterSelectDropdown.SetupDropdown();
        }

        this.MonsterSelected();
    }

    public void MonsterSelected()
    {
        // When no monster's localized name equals the selected item's text, null is sent as the
        // name.
        LocalizedString currentMonster = ExitDialog.MonsterSelectDropdown.dropdownItems[ExitDialog.MonsterSelectDropdown.selectedItemIndex].LocalizedString;

        IMonster monster = System.Array.Find(MonsterList.Monsters, monster => monster.GetLocalizedName().GetLocalizedString() == currentMonster.GetLocalizedString());

        string monsterString = monster != null ? monster.GetName() : null;

        // Sent to all clients, this one included.
        photonView.RPC("SetOtherPlayerAnswerRPC", RpcTarget.All, monsterString);
    }

    /// <summary>
    /// Each receiving client writes the value to its own local player's properties, so the sender's
    /// choice is stored on every player.
    /// </summary>
    [PunRPC]
    public void SetOtherPlayerAnswerRPC(string monster)
    {

        Hashtable hash = new Hashtable();
        hash.Add("selectedMonster", monster);
        PhotonNetwork.LocalPlayer.SetCustomProperties(hash);

    }


    private void SetupDialog()
    {
        this.SetSelectedMonster();

        if (!this.hasBonusObjective)
        {
            this.ExitDialog.Tick.SetActive(false);
            this.ExitDialog.Cross.SetActive(false);

            this.ExitDialog.BonusObjectiveText.gameObject.SetActive(false);
            this.ExitDialog.BonusObjectiveTitle.SetActive(false);

            return;
        }

        this.ExitDialog.BonusObjectiveText.gameObject.SetActive(true);
        this.ExitDialog.BonusObjectiveTitle.SetActive(true);

        // A missing bonusItems property counts as 0 progress.
        int progress = 0;

        System.Object value = PhotonNetwork.CurrentRoom.CustomProperties["bonusItems"];

        BonusObjective bonusObjective = BonusObjectives.FindByEnum(BonusObjective);

        if (value != null)
        {
            progress = (int)value;
        }

        // Named arguments for the localized strings; 3 of 5 collected gives currentAmount 3 and
        // targetAmount 5, which shows the cross.
        Dictionary<string, int> args = new Dictionary<string, int>
        {
            {"currentAmount", progress },
            {"targetAmount", bonusObjective.NumberRequiredForCompletion }
            
        };

        switch (this.BonusObjective)
        {
            case BonusObjectiveEnum.MUSHROOM:
                this.ExitDialog.BonusObjectiveText.text = this.mushroomString.GetLocalizedString(args);
                break;
            case BonusObjectiveEnum.KILL_DEMON:
                this.ExitDialog.BonusObjectiveText.text = this.demonString.GetLocalizedString(args);
                break;
            case BonusObjectiveEnum.COINS:
                this.ExitDialog.BonusObjectiveText.text = this.coinString.GetLocalizedString(args);
                break;
            case BonusObjectiveEnum.LIGHT_BRAZIERS:
                this.ExitDialog.BonusObjectiveText.text = this.brazierString.GetLocalizedString(args);
                break;
            default:
                // An unhandled objective leaves the previous text in place.
                Debug.LogError("No Bonus objective case found for: " + this.BonusObjective.ToString());
                break;
        }

        // Tick once the required number is reached; a count above it is complete too.
        if (progress >= bonusObjective.NumberRequiredForCompletion)
        {
            this.ExitDialog.Tick.SetActive(true);
            this.ExitDialog.Cross.SetActive(false);
        }
        else
        {
            this.ExitDialog.Tick.SetActive(false);
            this.ExitDialog.Cross.SetActive(true);
        }
    }

    private void PerformAction()
    {
        
        this.GameMenuManager.ShowExitDialog();
    }

    private void SetHelpText()
    {
        if (this.exitAvailable)
        {
            // Inserts the key bound to USE into the press-to-leave text.
            this.helpText.text = GameInputManager.GetLocalizedStringWithKeyInserted(GameInputManager.USE, this.pressToLeaveString);
        }
        else
        {
            // Shown while the exit is not available.
            this.helpText.text = this.makeProgressString.GetLocalizedString();
        }
    }

    
}
