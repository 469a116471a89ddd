/*
 * Fills a listing for one monster: localized title and description, plus three clue lines made by
 * inserting mapped names into localized templates. DisplayForMonster stores the monster and shows
 * the panel, and a locale change redraws a visible listing from the stored monster.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;

public class MonsterListing : MonoBehaviour
{
    public LocalizedString EatsString;
    public LocalizedString LeavesString;
    public LocalizedString BehaviourString;

    public TextMeshProUGUI Title;
    public TextMeshProUGUI Description;
    public TextMeshProUGUI EatsClue;
    public TextMeshProUGUI LeavesClue;
    public TextMeshProUGUI BehaviourClue;
    private IMonster Monster;

    // Start is called before the first frame update
    void Start()
    {
        
        // Paired with the removal in OnDestroy so a destroyed listing no longer receives locale
        // changes.
        UnityEngine.Localization.Settings.LocalizationSettings.SelectedLocaleChanged += ChangedLocaleEvent;

    }

    void OnDestroy()
    {
        UnityEngine.Localization.Settings.LocalizationSettings.SelectedLocaleChanged -= ChangedLocaleEvent;
    }

    void ChangedLocaleEvent(UnityEngine.Localization.Locale locale)
    {
        // A hidden listing stays hidden; DisplayForMonster sets its text when it is shown again.
        if (gameObject.activeSelf) SetupText();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void DisplayForMonster(IMonster monster)
    {
        Monster = monster;
        SetupText();
    }

    private void SetupText()
    {
        // With no monster stored this does nothing; otherwise it also activates the GameObject,
        // which is how the listing becomes visible.
        if (Monster != null)
        {
            Title.text = Monster.GetLocalizedName().GetLocalizedString();
            Description.text = Monster.GetDescription().GetLocalizedString();
            SetupCluesText(Monster);
            gameObject.SetActive(true);
        }
    }

    private void SetupCluesText(IMonster monster)
    {
        // Each template gets one named argument, "animal", "leavesClue" or "behaviourClue", so the
        // localized strings must use those placeholder names.
        var eatsDic = new Dictionary<string, string>
        { 
            { "animal", AnimalEnumToStringMapper.GetAnimalName(monster.GetEats()) }
        };
        var leavesDic = new Dictionary<string, string>
        {
            { "leavesClue", LeftBehindToStringMapper.GetLeftBehind(monster.GetLeavesBehind()) }
        };
        var behaviourDic = new Dictionary<string, string>
        {
            { "behaviourClue", BehaviourToStringMapper.GetAnimalBehaviour(monster.GetBehaviour()) }
        };

        EatsClue.text = EatsString.GetLocalizedString(eatsDic);
        LeavesClue.text = LeavesString.GetLocalizedString(leavesDic);
        BehaviourClue.text = BehaviourString.GetLocalizedString(behaviourDic);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
