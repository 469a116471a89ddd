/*
 * Fills a three-entry difficulty dropdown for a mission, locking the entries that mission has not
 * unlocked, and passes the chosen index back to the mission on confirm or start. SetupDialog must
 * run first, because createItems stores the mission that SelectDifficulty, Confirm and StartGame
 * all call into.
 */
using Michsky.UI.Dark;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

public class DifficultyDialogController : MonoBehaviour
{
    public LocalizedString LockedString;
    public CustomDropdown Dropdown;
    private ModalWindowManager ModalWindowManager;
    private Mission Mission;

    public Sprite lockSprite;

    // Start is called before the first frame update
    void Start()
    {
        ModalWindowManager = GetComponent<ModalWindowManager>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetupDialog(Mission mission) {
        int renown = SaveLoad.SaveFile.Renown;

        List<CustomDropdown.Item> items = createItems(mission);

        Dropdown.dropdownItems = items;
        // Starts on the first entry, and SelectDifficulty below reports that index to the mission
        // straight away.
        Dropdown.selectedItemIndex = 0;
        Dropdown.SetupDropdown();
        SelectDifficulty();
        ModalWindowManager.ModalWindowIn();
    }

    private List<CustomDropdown.Item> createItems(Mission mission)
    {
        this.Mission = mission;
        var items = new List<CustomDropdown.Item>();
        // Entries are added in difficulty order 0, 1, 2, so the dropdown index SelectDifficulty
        // passes on equals the difficulty number.
        items.Add(createItem(DifficultyMapper.GetDifficultyNameFromNumber(0), MissionUnlockChecker.IsDifficultyUnlocked(mission.sceneName, 0)));
        items.Add(createItem(DifficultyMapper.GetDifficultyNameFromNumber(1), MissionUnlockChecker.IsDifficultyUnlocked(mission.sceneName, 1)));
        items.Add(createItem(DifficultyMapper.GetDifficultyNameFromNumber(2), MissionUnlockChecker.IsDifficultyUnlocked(mission.sceneName, 2)));

        return items;
    }

    private CustomDropdown.Item createItem(string name, bool unlocked)
    {
        var item = new CustomDropdown.Item();
        var callback = new UnityEngine.Events.UnityEvent();
        callback.AddListener(OnItemSelected);

        // Locked entries are disabled, show the lock sprite and the localized locked text instead
        // of the name, and get no selection callback.
        if (!unlocked)
        {
            item.enabled = false;
            item.itemIcon = lockSprite;
            item.itemName = LockedString.GetLocalizedString();
        }
        else
        {
            item.itemName = name;
            item.OnItemSelection = callback;
        }

        return item;
    }

    public void OnItemSelected()
    {
    }

    public void SelectDifficulty()
    {
        int index = Dropdown.selectedItemIndex;
        Mission.DifficultySelected(index);
    }

    public void Confirm()
    {
        SelectDifficulty();
        ModalWindowManager.ModalWindowOut();
        Mission.CloseWindow();
    }
    public void StartGame()
    {
        SelectDifficulty();
        Mission.StartGame();
    }
}
