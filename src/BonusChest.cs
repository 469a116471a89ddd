/*
 * Lets the local player deposit a held bonus item into a shared count kept in the Photon room
 * properties. While the chest is examined, Update shows a store prompt if the held item has a
 * BonusItem. Pressing use then stores it; otherwise Update shows a plain storage label. After the
 * player looks away, WasLooking lets the chest clear the help text once. StoreItem removes the
 * item from the inventory, increments the room's bonusItems counter and shows a confirmation line.
 */
using UnityEngine;
using TMPro;
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine.Localization;

public class BonusChest : MonoBehaviour
{
    Examinable Examinable;
    ItemHolder ItemHolder;
    TextMeshProUGUI helpText;
    EventTextHandler EventTextHandler;
    LocalizedString StoreItemsString;
    LocalizedString ItemStorageString;
    LocalizedString BonusItemStored;

    // Start is called before the first frame update
    void Start()
    {
        Examinable = GetComponent<Examinable>();
        ItemHolder = FindObjectOfType<ItemHolder>();
        helpText = FindObjectOfType<HelpText>(true).GetComponent<TextMeshProUGUI>();
        EventTextHandler = FindObjectOfType<EventTextHandler>(true);
        StoreItemsString = new LocalizedString("Game", "store_items");
        ItemStorageString = new LocalizedString("Game", "item_storage");
        BonusItemStored = new LocalizedString("Game", "bonus_item_stored");
    }

    // Update is called once per frame
    void Update()
    {
        if (Examinable.IsLooking) {
            if (ItemHolder.heldItem != null) {
                BonusItem bonusItem = ItemHolder.heldItem.GetComponent<BonusItem>();
                if (bonusItem != null) {
                    helpText.text = GameInputManager.GetLocalizedStringWithKeyInserted(GameInputManager.USE, StoreItemsString);

                    if (GameInputManager.GetKeyDown(GameInputManager.USE)) {
                        StoreItem(bonusItem);
                    }
                    // Skipping the rest also keeps the WasLooking check below from running this
                    // frame.
                    return; //return to avoid overwriting with the ItemStorageString
                }
            }
            helpText.text = ItemStorageString.GetLocalizedString();
        }

        if (Examinable.WasLooking) {
            helpText.text = "";
            Examinable.WasLooking = false;
        }
    }

    public void StoreItem(BonusItem bonusItem)
    {
        ItemHolder.DestroyFromInv(bonusItem);
        int bonusItems = 0;
        object value;
        // A missing or null property counts as zero, so the first stored item sets bonusItems to
        // 1; with 2 stored it becomes 3.
        if (PhotonNetwork.CurrentRoom.CustomProperties.TryGetValue("bonusItems", out value) && value != null)
        {
            bonusItems = (int) value;
        }
        Hashtable CustomProperties = new Hashtable();
        CustomProperties.Add("bonusItems", bonusItems + 1);
        // Only the bonusItems key is sent; other room properties are left as they are.
        PhotonNetwork.CurrentRoom.SetCustomProperties(CustomProperties, null, null);
        EventTextHandler.SetText(BonusItemStored.GetLocalizedString());
    }
}
