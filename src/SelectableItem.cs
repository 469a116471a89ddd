/*
 * Lets each player in a Photon room assign units of one item type to the match, with a subclass
 * naming the custom property and supplying the owned count from the save file. Each player's own
 * count lives in their custom property, and the room total is the sum over all players, capped at
 * MaxAmount. Update refreshes the total and button visibility every frame. The add and remove
 * handlers write the local player's new count.
 */
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public abstract class SelectableItem : MonoBehaviourPunCallbacks
{
    public Button AddButton;
    public Button CancelButton;

    public TextMeshProUGUI ValueText;

    public int MaxAmount;


    private int CurrentAmount;


    void Start()
    {

        // Shows zero until Update runs inside a room.
        ValueText.text = (0).ToString() + " / " +MaxAmount.ToString();
        if (PhotonNetwork.IsConnectedAndReady)
        {
            Hashtable table = new Hashtable();
            // A null value is read as zero by the getters below.
            table.Add(GetPropertyName(), null);
            PhotonNetwork.LocalPlayer.SetCustomProperties(table);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (PhotonNetwork.CurrentRoom != null)
        {
            UpdateValues();
            SetButtonState();
        }
    
    }


    public void AddPressed() {
        Add();
        SetButtonState();
    }

    public void RemovePressed()
    {
        int current = GetCurrentPersonalAmountInRoom();
        // There is no lower bound here; the cancel button is hidden whenever the local count is 0,
        // which keeps this from going below zero.
        current -= 1; ;

        Hashtable table = new Hashtable();
        table.Add(GetPropertyName(), current);
        PhotonNetwork.LocalPlayer.SetCustomProperties(table);
    }

    void SetButtonState()
    {
        // If at max, disable add
        if (CurrentAmount == MaxAmount)
        {
            AddButton.gameObject.SetActive(false);
        }
        // If not enough savefile, disable add
        else if (GetCurrentOwnedAmount() == 0)
        {
            AddButton.gameObject.SetActive(false);
        }
        else
        {
            AddButton.gameObject.SetActive(true);
        }

       if(GetCurrentPersonalAmountInRoom() > 0)
        {
            CancelButton.gameObject.SetActive(true);
        }
       else
        {
            CancelButton.gameObject.SetActive(false);
        }
    }
    public void UpdateValues() { 
    
        CurrentAmount = GetCurrentAmountInRoom();
        ValueText.text = CurrentAmount.ToString() + " / " + MaxAmount.ToString();
    }

    private int GetCurrentAmountInRoom()
    {
        int count = 0; ;
        foreach (Player player in PhotonNetwork.CurrentRoom.Players.Values)
        {
            object customProp = GetCustomProperty(player);
            if (customProp != null)
            {
                // Any value present must be an int or the cast throws.
                count += (int)customProp;
            }
        }

        return count;
    }

    private void Add()
    {
        int current = GetCurrentPersonalAmountInRoom();
        current += 1; ;

        Hashtable table = new Hashtable();
        table.Add(GetPropertyName(), current);
        PhotonNetwork.LocalPlayer.SetCustomProperties(table);

        // Just in case this pressed when on limit
        if (GetCurrentAmountInRoom() > MaxAmount)
        {
            ReturnItem();
        }
    }

    private int GetCurrentPersonalAmountInRoom()
    {
        object personalAmount =  GetCustomProperty(PhotonNetwork.LocalPlayer);
        if(personalAmount == null)
        {
            // A missing property counts as zero.
            personalAmount = 0;
        }
        return (int)personalAmount;
    }



    public int GetCurrentOwnedAmount()
    {
        return GetSaveFileAmount() - GetCurrentPersonalAmountInRoom();
    }

    public void ReturnItem()
    {


        // Unlike the getter above, this casts directly, so the property must be set.
        int current = (int)GetCustomProperty(PhotonNetwork.LocalPlayer);
        Hashtable table = new Hashtable();
        table.Add(GetPropertyName(), current - 1);
        PhotonNetwork.LocalPlayer.SetCustomProperties(table);
    }

    #region Abstract Functions

    protected abstract string GetPropertyName();
    protected abstract int GetSaveFileAmount();
    protected abstract object GetCustomProperty(Player player);
    #endregion

    #region Callbacks
    public override void OnJoinedRoom()
    {
        Hashtable startValues = new Hashtable();
        // Each join starts this player's count at 0.
        startValues.Add(GetPropertyName(), 0);
        PhotonNetwork.LocalPlayer.SetCustomProperties(startValues);
    }
    #endregion
}
