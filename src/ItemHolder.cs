/*
 * Manages what the local player carries: an ordered inventory shown in the right hand, and one
 * separate torch slot in the left hand. Each frame Update reads the target from LookingAtItem, or
 * the contents of an opened but unlooted chest, shows a localized pickup prompt, and routes key
 * presses and the scroll wheel to pickup, drop and selection. Held items appear as pre-placed
 * first-person "fake" models looked up by name in fakeItems. The real networked item is hidden
 * from this player and shown again on drop. PickItem only calls Item.PickupItem; Inventory and
 * heldItem change in PickupCallback.
 */
using System;
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;
using UnityEngine.Localization;
using TMPro;
using ProceduralWorlds.WaterSystem;

public class ItemHolder : MonoBehaviourPunCallbacks
{
    /// <summary>
    /// Ordered list of carried non-torch items. Its order is the order used by the number keys and
    /// by scrolling, and Pickup caps its count at maxHeldItems.
    /// </summary>
    public List<Item> Inventory = new List<Item>();
    public GameObject LeftArm;
    public GameObject RightArm;
    /// <summary>
    /// Keyed by each Item's fakeItemName. ShowFakeItem and HideFakeItem index it directly, so an
    /// unknown name throws KeyNotFoundException. Grasp selects the arm pose.
    /// </summary>
    public Dictionary<string, FakeItemModel> fakeItems = new Dictionary<string, FakeItemModel>();

    PWS_WaterSystem WaterSystem;
    Transform GroundCheck;
    public Item heldItem;
    /// <summary>
    /// Items with LightControls go into this slot and never into Inventory, so a torch does not
    /// count toward maxHeldItems.
    /// </summary>
    public Item heldTorch;
    /// <summary>
    /// Index the last removed item had in Inventory, or -1 if there is none. Scrolling with empty
    /// hands starts from it, and any new selection resets it.
    /// </summary>
    int droppedIndex = -1;
    TextMeshProUGUI HelpText;
    bool hovering;
    PlayerStatusHandler PlayerStatus;
    Animator TheAnimator;
    PuzzleHolder PuzzleHolder;
    GameMenuManager GameMenuManager;

    LocalizedString PickupString;
    LocalizedString StoreBonusItemString;
    LocalizedString HandsFullSting;

    LookingAtItem LookingAtItem;
    BonusChest BonusChest;
    EventTextHandler EventTextHandler;

    /// <summary>
    /// Starts at two slots, and Awake adds one slot for each save upgrade. The resulting range of 2
    /// to 4 matches the four select keys.
    /// </summary>
    public int maxHeldItems = 2;
    bool HasBonusItemBag;

    void Awake()
    {
        // GameObject.Find returns only active objects, so these models must be active when Awake
        // runs. Start deactivates them afterwards.
        fakeItems.Add("fakeDemonStaff", new FakeItemModel(GameObject.Find("FakeDemonStaff"), true));
        fakeItems.Add("fakeRustyKey", new FakeItemModel(GameObject.Find("FakeRustyKey"), true));
        fakeItems.Add("fakeWoodKey", new FakeItemModel(GameObject.Find("FakeWoodKey"), true));
        fakeItems.Add("fakeGlassKey", new FakeItemModel(GameObject.Find("FakeGlassKey"), true));
        fakeItems.Add("fakeBook", new FakeItemModel(GameObject.Find("FakeBook"), false));
        fakeItems.Add("fakeTorch", new FakeItemModel(GameObject.Find("FakeTorch"), true));
        fakeItems.Add("fakeBlazingTorch", new FakeItemModel(GameObject.Find("FakeBlazingTorch"), true));
        fakeItems.Add("fakeAnimalIDPotion", new FakeItemModel(GameObject.Find("FakeAnimalIDPotion"), true));
        fakeItems.Add("fakeRuneBook", new FakeItemModel(GameObject.Find("FakeRuneBook"), false));
        fakeItems.Add("fakeMushroom1", new FakeItemModel(GameObject.Find("FakeMushroom1"), true));
        fakeItems.Add("fakeMushroom2", new FakeItemModel(GameObject.Find("FakeMushroom2"), true));
        fakeItems.Add("fakeMushroom3", new FakeItemModel(GameObject.Find("FakeMushroom3"), true));
        fakeItems.Add("fakeBarricade", new FakeItemModel(GameObject.Find("FakeBarricade"), false));
        fakeItems.Add("fakeNote", new FakeItemModel(GameObject.Find("FakeNote"), false));
        fakeItems.Add("fakeCandle", new FakeItemModel(GameObject.Find("FakeCandle"), true));
        fakeItems.Add("fakeButtonClue", new FakeItemModel(GameObject.Find("FakeButtonClue"), false));
        fakeItems.Add("fakeHealthPotion", new FakeItemModel(GameObject.Find("FakeHealthPotion"), true));
        fakeItems.Add("fakeDyeContainer", new FakeItemModel(GameObject.Find("FakeDyeContainer"), true));
        fakeItems.Add("fakePainting", new FakeItemModel(GameObject.Find("FakePaintingItem"), false));
        fakeItems.Add("fakeRareCoin", new FakeItemModel(GameObject.Find("FakeCoin"), true));
        fakeItems.Add("fakeLockpick", new FakeItemModel(GameObject.Find("FakeLockpick"), true));

        fakeItems.Add("fakeWeightType1", new FakeItemModel(GameObject.Find("FakeWeightType1"), true));
        fakeItems.Add("fakeWeightType2", new FakeItemModel(GameObject.Find("FakeWeightType2"), true));
        fakeItems.Add("fakeWeightType3", new FakeItemModel(GameObject.Find("FakeWeightType3"), true));
        fakeItems.Add("fakeWeightType4", new FakeItemModel(GameObject.Find("FakeWeightType4"), true));
        fakeItems.Add("fakeWeightType5", new FakeItemModel(GameObject.Find("FakeWeightType5"), true));
        fakeItems.Add("fakeWeightType6", new FakeItemModel(GameObject.Find("FakeWeightType6"), true));

        PickupString = new LocalizedString { TableReference = "Game", TableEntryReference = "pickup_item" };
        StoreBonusItemString = new LocalizedString { TableReference = "Game", TableEntryReference = "store_bonus_item" };
        HandsFullSting = new LocalizedString { TableReference = "Game", TableEntryReference = "hands_full" };

        // Upgrades apply only when a save is loaded. Without a save the player keeps two slots and
        // no bonus bag.
        if (SaveLoad.SaveFile != null)
        {
            if (SaveLoad.SaveFile.ToolBeltUpgrade)
            {
                maxHeldItems++;
            }
            if (SaveLoad.SaveFile.SatchelUpgrade)
            {
                maxHeldItems++;
            }
            HasBonusItemBag = SaveLoad.SaveFile.BonusItemBagUpgrade;
        }

    }

    // Start is called before the first frame update
    void Start()
    {
        GameMenuManager = FindObjectOfType<GameMenuManager>();
        HelpText = FindObjectOfType<HelpText>(true).GetComponent<TextMeshProUGUI>();
        WaterSystem = FindObjectOfType<PWS_WaterSystem>();
        PuzzleHolder = FindObjectOfType<PuzzleHolder>();

        LookingAtItem = FindObjectOfType<LookingAtItem>();

        BonusChest = FindObjectOfType<BonusChest>();
        EventTextHandler = FindObjectOfType<EventTextHandler>(true);


        // All fake models start hidden, and both arms are set to state 100, the same state
        // DropItem uses for an empty hand.
        foreach (var fakeItem in fakeItems.Values)
        {
            fakeItem.Go.SetActive(false);
        }
        LeftArm.GetComponent<Animator>().SetInteger("State", 100);
        RightArm.GetComponent<Animator>().SetInteger("State", 100);
        HideLeftHand();
        HideRightHand();
    }

    // Update is called once per frame
    void Update()
    {
        // The local player object may not exist yet, so its components are cached lazily once it
        // does. While that player is dead, all input is skipped.
        if (PhotonPlayerManager.LocalPlayerInstance != null)
        {
            if (GroundCheck == null)
            {
                GroundCheck = PhotonPlayerManager.LocalPlayerInstance.gameObject.transform.Find("GroundCheck");
            }
            if (PlayerStatus == null)
            {
                PlayerStatus = PhotonPlayerManager.LocalPlayerInstance.gameObject.GetComponent<PlayerStatusHandler>();
            }
            if (TheAnimator == null)
            {
                TheAnimator = PhotonPlayerManager.LocalPlayerInstance.gameObject.GetComponent<Animator>();
            }
            if (!PlayerStatus.Alive)
            {
                return;
            }
        }

        Item newTarget = LookingAtItem.CurrentPickupable;

        ChestInteraction interaction = null;
        AutoOpenChest autochest = null;
        // When nothing pickupable is looked at, an opened but unlooted chest offers its Contains
        // item instead. If both chest components are present, AutoOpenChest wins because it is
        // checked second.
        if (newTarget == null && LookingAtItem.CurrentTransform != null)
        {
            interaction = LookingAtItem.CurrentTransform.GetComponent<ChestInteraction>();
            if (interaction != null && interaction.opened && !interaction.looted)
            {
                newTarget = LookingAtItem.CurrentTransform.GetComponent<ChestInteraction>().Contains;
            }
            autochest = LookingAtItem.CurrentTransform.GetComponent<AutoOpenChest>();
            if (autochest != null && autochest.opened && !autochest.looted)
            {
                newTarget = LookingAtItem.CurrentTransform.GetComponent<AutoOpenChest>().Contains;
            }
        }

        // While a puzzle is open, no key, prompt or scroll input is handled.
        if (PuzzleHolder.IsPuzzleOpen())
        {
            return;
        }
        // Only one branch runs per frame. Pickup takes priority over drop, drop over the select
        // keys, and those over the hover prompt. Every key is ignored while a dialog shows.
        if (GameInputManager.GetKeyDown(GameInputManager.PICKUP) && !GameMenuManager.IsDialogShowing())
        {
            bool pickedUp = Pickup(newTarget);

            HelpText.text = "";
            hovering = false;

            // The chest is marked looted only when the pickup succeeded, so with full hands the
            // item stays in the chest.
            if (interaction != null && pickedUp)
            {
                interaction.SetLooted();
            }
            if (autochest != null && pickedUp)
            {
                autochest.SetLooted();
            }

        }
        else if (GameInputManager.GetKeyDown(GameInputManager.DROP) && !GameMenuManager.IsDialogShowing())
        {
            Drop();
        }
        else if (GameInputManager.GetKeyDown(GameInputManager.SELECT_ITEM_1) && !GameMenuManager.IsDialogShowing())
        {
            SelectItemAt(0);
        }
        else if (GameInputManager.GetKeyDown(GameInputManager.SELECT_ITEM_2) && !GameMenuManager.IsDialogShowing())
        {
            SelectItemAt(1);
        }
        else if (GameInputManager.GetKeyDown(GameInputManager.SELECT_ITEM_3) && !GameMenuManager.IsDialogShowing())
        {
            SelectItemAt(2);
        }
        else if (GameInputManager.GetKeyDown(GameInputManager.SELECT_ITEM_4) && !GameMenuManager.IsDialogShowing())
        {
            SelectItemAt(3);
        }

        else if (newTarget != null && !newTarget.IsInHand() && !(newTarget.GetComponent<Barricade>() != null && newTarget.GetComponent<Barricade>().attachedTo != null))
        {
            Dictionary<string, string> itemNameArguments;
            // For names with placeholders, each itemNameDictionary entry is localized first, and
            // the resulting dictionary becomes the argument to the outer name string.
            if (newTarget.itemNameDictionary != null)
            {
                Dictionary<string, string> translatedNames = new Dictionary<string, string>();
                foreach (string key in newTarget.itemNameDictionary.Keys)
                {
                    translatedNames.Add(key, newTarget.itemNameDictionary[key].GetLocalizedString());
                }
                itemNameArguments = new Dictionary<string, string>() {
                    { "itemName", newTarget.itemNameString.GetLocalizedString(new object[] { translatedNames }) }
                };
            }
            else
            {
                itemNameArguments = new Dictionary<string, string>() {
                    { "itemName", newTarget.itemNameString.GetLocalizedString() }
                };
            }
            HelpText.text = GameInputManager.GetLocalizedStringWithKeyInserted(GameInputManager.PICKUP, PickupString, itemNameArguments);
            hovering = true;

        }
        else if (hovering)
        {


            // The prompt is cleared once when the target is lost, rather than being written every
            // frame.
            HelpText.text = "";
            hovering = false;
        }

        if (Input.mouseScrollDelta.y > 0)
        {
            ScrollInventoryUp();
        }
        else if (Input.mouseScrollDelta.y < 0)
        {
            ScrollInventoryDown();
        }

    }

    /// <summary>
    /// Select keys map to indices 0 to 3. A key for an empty slot does nothing.
    /// </summary>
    private void SelectItemAt(int index)
    {
        if (Inventory.Count > index)
        {
            Item newHeldItem = Inventory[index];
            SelectNewItem(newHeldItem);
        }
    }

    /// <summary>
    /// Moves to the previous item, wrapping from the first item to the last. With empty hands after
    /// a drop, it takes the item before droppedIndex. For example, dropping C at index 2 of [A,B,C]
    /// leaves [A,B], and scrolling down then selects B.
    /// </summary>
    private void ScrollInventoryDown()
    {
        if (Inventory.Count == 0)
        {
            return;
        }
        Item newHeldItem;
        if (heldItem != null)
        {
            int heldItemIndex = Inventory.IndexOf(heldItem);
            if (heldItemIndex - 1 >= 0)
            {
                newHeldItem = Inventory[heldItemIndex - 1];
            }
            else
            {
                newHeldItem = Inventory[Inventory.Count - 1];
            }
        }
        else if (droppedIndex > -1)
        {
            if (droppedIndex - 1 >= 0)
            {
                newHeldItem = Inventory[droppedIndex - 1];
            }
            else
            {
                newHeldItem = Inventory[0];
            }
        }
        else
        {
            newHeldItem = Inventory[0];
        }


        SelectNewItem(newHeldItem);
    }
    /// <summary>
    /// Moves to the next item, wrapping from the last item to the first. After a drop, droppedIndex
    /// already points at the item that slid into the gap. For example, dropping B from [A,B,C]
    /// leaves [A,C], and scrolling up selects C. If the last item was dropped, the new last item is
    /// chosen.
    /// </summary>
    private void ScrollInventoryUp()
    {
        if (Inventory.Count == 0)
        {
            return;
        }
        Item newHeldItem;
        if (heldItem != null)
        {
            int heldItemIndex = Inventory.IndexOf(heldItem);
            if (heldItemIndex + 1 < Inventory.Count)
            {
                newHeldItem = Inventory[heldItemIndex + 1];
            }
            else
            {
                newHeldItem = Inventory[0];
            }
        }
        else if (droppedIndex > -1)
        {
            if (droppedIndex < Inventory.Count)
            {
                newHeldItem = Inventory[droppedIndex];
            }
            else
            {
                newHeldItem = Inventory[Inventory.Count - 1];
            }
        }
        else
        {
            newHeldItem = Inventory[Inventory.Count - 1];
        }
        SelectNewItem(newHeldItem);
    }

    /// <summary>
    /// Hides the current fake model and broadcasts HideInactiveItemRPC, then shows the new model
    /// and broadcasts ShowActiveItemRPC to all clients. Selecting the item already held hides it
    /// and shows it again.
    /// </summary>
    private void SelectNewItem(Item newHeldItem)
    {
        droppedIndex = -1;
        TurnOffPreviouslyHeldItem();
        heldItem = newHeldItem;
        heldItem.SetupFakeItems();
        ShowFakeItem(heldItem.fakeItemName);
        if (heldItem != null)
        {
            heldItem.photonView.RPC("ShowActiveItemRPC", RpcTarget.All);
        }

        ShowRightHand();
    }

    private void TurnOffPreviouslyHeldItem()
    {
        if (heldItem != null)
        {
            HideFakeItem(heldItem.fakeItemName);
            heldItem.photonView.RPC("HideInactiveItemRPC", RpcTarget.All);
        }
    }

    /// <summary>
    /// Returns true only when a pickup was started, which is what lets Update mark a chest looted.
    /// A second torch is refused silently. Other items are refused when full, and the hands-full
    /// text appears only when Count equals maxHeldItems. The LeftArm layer weight set to 0 here is
    /// set back to 1 when the torch is dropped.
    /// </summary>
    private bool Pickup(Item target)
    {
        if (target != null)
        {
            if (target.GetComponent<LightControls>() != null)
            {
                if (heldTorch == null && !target.IsInHand())
                {
                    PickupTorch(target);
                    TheAnimator.SetLayerWeight(TheAnimator.GetLayerIndex("LeftArm"), 0);
                    return true;
                }
            }
            else if (Inventory.Count < maxHeldItems && !target.IsInHand())
            {
                PickItem(target);
                return true;
            }
            else if (Inventory.Count == maxHeldItems)
            {
                EventTextHandler.SetText(HandsFullSting.GetLocalizedString());
            }
        }

        return false;
    }

    private void Drop()
    {
        // Dropping works only while GroundCheck is above the water system's height. The right-hand
        // item goes first, and the torch is dropped only when the right hand is empty.
        if (heldItem != null && GroundCheck.transform.position.y > WaterSystem.transform.position.y)
        {
            DropItem(heldItem, false);
        }
        else if (heldTorch != null && GroundCheck.transform.position.y > WaterSystem.transform.position.y)
        {
            DropItem(heldTorch, true);
            TheAnimator.SetLayerWeight(TheAnimator.GetLayerIndex("LeftArm"), 1);
        }
    }

    /// <summary>
    /// Loops one more time than the item count; the null check stops extra passes once the
    /// inventory is empty. With nothing in hand an item is selected first, and scrolling after each
    /// drop selects the next item so it is dropped too.
    /// </summary>
    public void DropAllFromDeath()
    {
        // The count is taken before the loop because each drop shrinks Inventory.
        int itemCount = Inventory.Count;
        for (int i = 0; i <= itemCount; i++)
        {
            if (heldItem == null)
            {
                ScrollInventoryUp();
            }
            if (heldItem != null)
            {
                DropItem(heldItem, false, true);
                ScrollInventoryUp();
            }
        }
        // The torch is dropped last, also with the death flag set.
        if (heldTorch != null)
        {
            DropItem(heldTorch, true, true);
        }
    }

    /// <summary>
    /// Unlike PickItem, the torch slot and its fake model are set locally at once. Its light is
    /// switched off while held, and DropItem switches it back on.
    /// </summary>
    private void PickupTorch(Item item)
    {
        heldTorch = item;
        item.PickupItem(GetComponentInParent<PhotonView>().ViewID, true);
        ShowFakeItem(item.fakeItemName, true);

        item.HideRealItemFromSelf();
        item.GetComponentInChildren<Light>().enabled = false;
        ShowLeftHand();
    }

    public void PickItem(Item item)
    {
        // Passes the owning player's PhotonView ID, with false marking a non-torch item.
        item.PickupItem(GetComponentInParent<PhotonView>().ViewID, false);
    }

    /// <summary>
    /// Appends the item to Inventory and makes it the held item, hiding the previous one first. A
    /// bonus item is also stored in the BonusChest when the save has the bonus bag upgrade;
    /// otherwise only a message is shown.
    /// </summary>
    public void PickupCallback(Item item)
    {


        if (heldItem != null)
        {
            TurnOffPreviouslyHeldItem();
        }
        Inventory.Add(item);
        heldItem = item;
        ShowFakeItem(item.fakeItemName);

        item.HideRealItemFromSelf();


        ShowRightHand();

        if (item.GetComponent<BonusItem>() != null)
        {
            if (HasBonusItemBag)
            {
                BonusChest.StoreItem(item.GetComponent<BonusItem>());
            }
            else
            {
                EventTextHandler.SetText(StoreBonusItemString.GetLocalizedString());
            }
        }
    }

    /// <summary>
    /// Performs the same local steps as PickupTorch, without calling Item.PickupItem.
    /// </summary>
    public void PickupTorchCallback(Item item)
    {
        heldTorch = item;
        ShowFakeItem(item.fakeItemName, true);

        item.HideRealItemFromSelf();
        item.GetComponentInChildren<Light>().enabled = false;
        ShowLeftHand();
    }

    /// <summary>
    /// Grasp items use arm state 6 with a level pose. Other items use state 1, rolled 60 degrees
    /// and held higher. Only the right arm's transform is moved; the torch arm keeps its own.
    /// </summary>
    private void ShowFakeItem(string name, bool torch = false)
    {
        FakeItemModel fakeItem = fakeItems[name];
        GameObject hand = torch ? LeftArm : RightArm;
        Animator armAnimator = hand.GetComponent<Animator>();

        if (fakeItem.Grasp)
        {
            armAnimator.SetInteger("State", 6);
            if (!torch)
            {
                hand.transform.localRotation = Quaternion.Euler(0, -181.133f, 0);
                hand.transform.localPosition = new Vector3(0.4f, -0.22f, 0.24f);
            }
        }
        else
        {
            armAnimator.SetInteger("State", 1);
            if (!torch)
            {
                hand.transform.localRotation = Quaternion.Euler(0, -181.133f, 60);
                hand.transform.localPosition = new Vector3(0.6f, -0.1f, 0.22f);
            }
        }

        fakeItem.Go.SetActive(true);

    }

    public void HideFakeItem(string name)
    {
        fakeItems[name].Go.SetActive(false);
    }

    /// <summary>
    /// Reverses a pickup. For a torch it relights the light and clears heldTorch. For an inventory
    /// item it records droppedIndex before removal, so scrolling can resume there, and resets the
    /// right arm. It ends by calling item.DropItem with the death flag.
    /// </summary>
    private void DropItem(Item item, bool torch, bool death = false)
    {
        HideFakeItem(item.fakeItemName);
        item.ShowRealItemToSelf();


        if (torch)
        {
            item.GetComponentInChildren<Light>().enabled = true;
            heldTorch = null;
            LeftArm.GetComponent<Animator>().SetInteger("State", 100);
            HideLeftHand();

        }
        else
        {
            heldItem = null;
            droppedIndex = Inventory.IndexOf(item);
            Inventory.Remove(item);
            RightArm.GetComponent<Animator>().SetInteger("State", 100);
            ResetRightArmPosition();
            HideRightHand();
        }
        item.DropItem(death);

    }

    /// <summary>
    /// Restores the same rotation and position that ShowFakeItem sets for grasp items.
    /// </summary>
    private void ResetRightArmPosition()
    {
        RightArm.transform.localRotation = Quaternion.Euler(0, -181.133f, 0);
        RightArm.transform.localPosition = new Vector3(0.4f, -0.22f, 0.24f);
    }

    /// <summary>
    /// Takes an item out of Inventory without calling item.DropItem. The right arm is reset only if
    /// this was the held item.
    /// </summary>
    public void RemoveFromInv(Item item)
    {
        HideFakeItem(item.fakeItemName);

        item.ShowRealItemToSelf();
        droppedIndex = Inventory.IndexOf(item);
        Inventory.Remove(item);

        if (heldItem == item)
        {
            heldItem = null;
            RightArm.GetComponent<Animator>().SetInteger("State", 100);
            ResetRightArmPosition();
            HideRightHand();
        }
    }
    /// <summary>
    /// Unlike RemoveFromInv, this neither shows the real item nor records droppedIndex. The item is
    /// then destroyed through its BaseAction component.
    /// </summary>
    public void DestroyFromInv(Item item)
    {
        HideFakeItem(item.fakeItemName);

        Inventory.Remove(item);

        if (heldItem == item)
        {
            heldItem = null;
            RightArm.GetComponent<Animator>().SetInteger("State", 100);
            ResetRightArmPosition();
            HideRightHand();
        }

        item.GetComponent<BaseAction>().DestroySelf();
    }

    public void HideLeftHand()
    {
        // Hands are shown and hidden only through the renderer of the fp_female_hand child. The
        // arm objects and their animators stay active.
        LeftArm.transform.Find("fp_female_hand").GetComponent<Renderer>().enabled = false;
    }

    public void HideRightHand()
    {
        RightArm.transform.Find("fp_female_hand").GetComponent<Renderer>().enabled = false;
    }

    public void ShowLeftHand()
    {
        LeftArm.transform.Find("fp_female_hand").GetComponent<Renderer>().enabled = true;
    }

    public void ShowRightHand()
    {
        RightArm.transform.Find("fp_female_hand").GetComponent<Renderer>().enabled = true;
    }
}

/// <summary>
/// Pairs a first-person fake model with whether ShowFakeItem uses the grasp pose for it.
/// </summary>
public class FakeItemModel
{
    public bool Grasp;
    public GameObject Go;

    public FakeItemModel(GameObject go, bool grasp)
    {
        Grasp = grasp;
        Go = go;
    }
}
