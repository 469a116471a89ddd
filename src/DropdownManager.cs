/*
 * Builds four dropdowns for filtering and choosing monsters and keeps them in step. Start fills
 * three dictionaries that map localized labels to the trait enums. It turns their keys into items
 * for the eats, behaviour and leaves dropdowns and lists every monster in the monster dropdown,
 * with each list led by a blank item whose label is null. A change in a trait dropdown runs
 * NewSelectionListener, which rebuilds the monster list from the monsters matching all chosen
 * traits. It then runs MonsterSelectionListener to show or hide the listing for the chosen
 * monster.
 */
using System.Collections.Generic;
using System.Linq;
using Michsky.UI.Dark;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization;

public class DropdownManager : MonoBehaviour
{
    /// <summary>
    /// Keys are the same LocalizedString objects handed to the dropdown items, so a selected item's
    /// label can be looked up here directly. NoneString is a key in all three maps, standing for
    /// the NONE value of each trait.
    /// </summary>
    private Dictionary<LocalizedString, BehaviourEnum> BehaviourDictionary = new Dictionary<LocalizedString, BehaviourEnum>();
    private Dictionary<LocalizedString, AnimalEnum> EatsDictionary = new Dictionary<LocalizedString, AnimalEnum>();
    private Dictionary<LocalizedString, LeaveBehindEnum> LeaveDictionary = new Dictionary<LocalizedString, LeaveBehindEnum>();

    public LocalizedString NoneString;
    public LocalizedString AlchoholString;
    public LocalizedString ScratchesString;
    public LocalizedString StrangeString;
    public LocalizedString ScreamsString;
    public LocalizedString ChickenString;
    public LocalizedString CowString;
    public LocalizedString PigString;
    public LocalizedString SheepString;
    public LocalizedString HornString;
    public LocalizedString BoneString;
    public LocalizedString DirtString;

    public CustomDropdown EatsDropdown;
    public CustomDropdown BehaviourDropdown;
    public CustomDropdown LeavesDropdown;
    public CustomDropdown MonsterSelectDropdown;
    public MonsterListing MonsterListing;

    /// <summary>
    /// Label of the monster last chosen, or null when the blank item is chosen.
    /// </summary>
    public LocalizedString SelectedMonster;
    void Start()
    {
        // The dictionaries must be filled before the item lists below are built from their keys.
        // Add throws if the same label is given twice in one map.
        BehaviourDictionary.Add(AlchoholString, BehaviourEnum.ALCHOHOL);
        BehaviourDictionary.Add(ScratchesString, BehaviourEnum.SCRATCHS);
        BehaviourDictionary.Add(StrangeString, BehaviourEnum.ACTING_STRANGE);
        BehaviourDictionary.Add(ScreamsString, BehaviourEnum.SCREAMS);
        BehaviourDictionary.Add(NoneString, BehaviourEnum.NONE);

        EatsDictionary.Add(ChickenString, AnimalEnum.CHICKEN);
        EatsDictionary.Add(CowString, AnimalEnum.COW);
        EatsDictionary.Add(PigString, AnimalEnum.PIG);
        EatsDictionary.Add(SheepString, AnimalEnum.SHEEP);
        EatsDictionary.Add(NoneString, AnimalEnum.NONE);

        LeaveDictionary.Add(HornString, LeaveBehindEnum.HORN);
        LeaveDictionary.Add(BoneString, LeaveBehindEnum.BONE);
        LeaveDictionary.Add(DirtString, LeaveBehindEnum.DIRT);
        LeaveDictionary.Add(NoneString, LeaveBehindEnum.NONE);

        // Each trait list starts with a blank item, so index 0 means no filter on that trait. The
        // NoneString item is different: it keeps only monsters whose trait is NONE.
        var eatDropDownItems = new List<CustomDropdown.Item>
        {
            createNoneItem(NewSelectionListener)
        };

        var behaviourDropdownItems = new List<CustomDropdown.Item>
        {
            createNoneItem(NewSelectionListener)
        };

        var leaveDropdownItems = new List<CustomDropdown.Item>
        {
            createNoneItem(NewSelectionListener)
        };

        // The monster items run MonsterSelectionListener rather than the filter, so choosing a
        // monster never narrows the other lists.
        var monsterDropdownItems = new List<CustomDropdown.Item>
        {
            createNoneItem(MonsterSelectionListener)
        };

        foreach (var monster in MonsterList.Monsters)
        {
            monsterDropdownItems.Add(
                createDropdownItem(
                    monster.GetLocalizedName(),
                    MonsterSelectionListener
                )
            );
        }
        
        behaviourDropdownItems.AddRange(createBehaviourDropdownItems(NewSelectionListener));
        eatDropDownItems.AddRange(createEatsDropdownItems(NewSelectionListener));
        leaveDropdownItems.AddRange(createLeavesDropdownItems(NewSelectionListener));

        
        setupDropdown(EatsDropdown, eatDropDownItems);
        setupDropdown(BehaviourDropdown, behaviourDropdownItems);
        setupDropdown(LeavesDropdown, leaveDropdownItems);
        setupDropdown(MonsterSelectDropdown, monsterDropdownItems);
    }
    

    private void setupDropdown(CustomDropdown dropdown, List<CustomDropdown.Item> items){
        // Removes the dropdown's existing first item before the whole list is replaced, and
        // SetupDropdown then rebuilds the shown entries from the new list. RemoveAt throws if the
        // dropdown holds no items at this point.
        dropdown.dropdownItems.RemoveAt(0);
        dropdown.dropdownItems = items.Distinct().ToList();
        dropdown.SetupDropdown();
    }
    
    private List<CustomDropdown.Item> createBehaviourDropdownItems(UnityAction callback)
    {
        var behaviourDropdownItems = new List<CustomDropdown.Item>();

        foreach (var behaviour in BehaviourDictionary)
        {
            behaviourDropdownItems.Add(
                    createDropdownItem(
                        behaviour.Key,
                        callback
                    )
                );
        }

        return behaviourDropdownItems;
    }

    private List<CustomDropdown.Item> createEatsDropdownItems(UnityAction callback)
    {
        var eatDropDownItems = new List<CustomDropdown.Item>();

        foreach (var eat in EatsDictionary)
        {
            eatDropDownItems.Add(
                createDropdownItem(
                    eat.Key,
                    callback
                )
            );
        }

        return eatDropDownItems;
    }

    private List<CustomDropdown.Item> createLeavesDropdownItems(UnityAction callback)
    {
        var leaveDropdownItems = new List<CustomDropdown.Item>();

        foreach (var leave in LeaveDictionary)
        {
            leaveDropdownItems.Add(
                createDropdownItem(
                    leave.Key,
                    callback
                )
            );
        }

        return leaveDropdownItems;
    }

    /// <summary>
    /// Every item gets its own UnityEvent wrapping the callback, so selecting it runs that
    /// listener. A null label leaves the item with an empty name, and both listeners treat such
    /// items as no choice.
    /// </summary>
    private CustomDropdown.Item createDropdownItem(LocalizedString localizedString, UnityAction callback)
    {
        var item = new CustomDropdown.Item();

        UnityEvent unityEvent = new UnityEvent();
        unityEvent.AddListener(callback);

        item.LocalizedString = localizedString;
        item.OnItemSelection = unityEvent;

        if(localizedString == null){
            item.itemName = "";
        }

        return item;
    }

    private CustomDropdown.Item createNoneItem(UnityAction callback){
        return createDropdownItem(null, callback);
    }
    // Update is called once per frame
    void Update()
    {

    }

    public void MonsterSelectionListener()
    {
        // Reads the label at the current index, so selectedItemIndex must already point into the
        // current list when this runs.
        var currentMonster = MonsterSelectDropdown.dropdownItems[MonsterSelectDropdown.selectedItemIndex].LocalizedString;

        if(currentMonster != null && currentMonster.IsEmpty == false){
            // The match is by translated text because the item may hold a different
            // LocalizedString object than the monster returns. If no text matches, Find gives the
            // default value and that is passed to DisplayForMonster.
            var selectedMonster = System.Array.Find(MonsterList.Monsters, monster => monster.GetLocalizedName().GetLocalizedString() == currentMonster.GetLocalizedString());
            this.MonsterListing.DisplayForMonster(selectedMonster);

        } else {
            this.MonsterListing.Hide();
        }
        SelectedMonster = currentMonster;
    }
    
    public void NewSelectionListener()
    {
        // Null or empty labels, from the blank items, leave that trait unfiltered.
        var eats = EatsDropdown.dropdownItems[EatsDropdown.selectedItemIndex].LocalizedString;
        var behaviour = BehaviourDropdown.dropdownItems[BehaviourDropdown.selectedItemIndex].LocalizedString;
        var leaves = LeavesDropdown.dropdownItems[LeavesDropdown.selectedItemIndex].LocalizedString;

        var currentMonsterString = MonsterSelectDropdown.dropdownItems[MonsterSelectDropdown.selectedItemIndex].LocalizedString;

        // A monster is kept only if it matches every chosen trait. With Cow chosen for eats, blank
        // for behaviour and Bone for leaves, only monsters that eat COW and leave BONE remain.
        var filteredMonsters = System.Array.FindAll(MonsterList.Monsters, m => {

                if(eats != null && eats.IsEmpty == false && m.GetEats() != EatsDictionary[eats]){
                    return false;
                }
                if(behaviour != null && behaviour.IsEmpty == false && m.GetBehaviour() != BehaviourDictionary[behaviour]){
                    return false;
                }
                if(leaves != null && leaves.IsEmpty == false && m.GetLeavesBehind() != LeaveDictionary[leaves]){
                    return false;
                }
               return true;
            }
        );

        var monsterDropdownItems = new List<CustomDropdown.Item>
        {
            createNoneItem(MonsterSelectionListener)
        };

        foreach(var m in filteredMonsters){
            monsterDropdownItems.Add(
                createDropdownItem(
                    m.GetLocalizedName(),
                    MonsterSelectionListener
                )
            );
        }

        // Keeps the chosen monster when it passes the filter, matched by translated text since
        // GetLocalizedName builds a new string each time.
        var selectedMonsterIndex = monsterDropdownItems.FindIndex((item) => item.LocalizedString?.GetLocalizedString() == currentMonsterString?.GetLocalizedString());
        // A chosen monster that no longer passes the filter falls back to the blank item at 0,
        // which makes the listing hide below.
        if(selectedMonsterIndex == -1){
            selectedMonsterIndex = 0;
        }
        
        // The index is set before the list is replaced, so the rebuilt dropdown and the call below
        // both see the kept selection.
        MonsterSelectDropdown.selectedItemIndex = selectedMonsterIndex;
        setupDropdown(MonsterSelectDropdown, monsterDropdownItems);

        MonsterSelectionListener();
    }
}
