/*
 * Networked barricade fixed to a door: while the local player looks at it, holding the use key
 * through HoldToActivate tells the door and clears the attachment on every client. Hit broadcasts
 * HitRpc, which takes 5 durability per call, so 20 hits bring 100 to zero; then each client
 * detaches it from the door and only the master client destroys it. The owner's actor number comes
 * from instantiation data or a buffered RPC.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Tables;
using Photon.Pun;
using TMPro;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class Barricade : MonoBehaviourPunCallbacks, IPunInstantiateMagicCallback
{
    public int durability = 100;
    public OpenDoor attachedTo;
    private TextMeshProUGUI helpText;
    private Item item;
    public Examinable Examinable;
    private BaseAction action;
    public HoldToActivate HoldToActivate;
    /// <summary>
    /// Null until set; the first HitRpc clears it, so the owner's client lowers its "barricade"
    /// player property once per owner set.
    /// </summary>
    private int? owner = null;
    private LocalizedString RemoveBarricadeString;
    
    void Start()
    {
        helpText = FindObjectOfType<HelpText>(true).GetComponent<TextMeshProUGUI>();
        item = GetComponent<Item>();
        action = GetComponent<BaseAction>();
        RemoveBarricadeString = new LocalizedString("Game", "remove_barricade");
    }

    // Update is called once per frame
    void Update()
    {
        if (GameInputManager.GetKeyUp(GameInputManager.ITEM_PRIMARY))
                HoldToActivate.Reset();

        if (attachedTo != null && Examinable.IsLooking)
        {
            helpText.text = GameInputManager.GetLocalizedStringWithKeyInserted(GameInputManager.USE, RemoveBarricadeString);

            if (GameInputManager.GetKeyHeld(GameInputManager.USE) && HoldToActivate.CheckKeyHolding(Examinable.WasLooking, GameInputManager.USE))
            {
                attachedTo.PlayerRemoveBarricade();
                RemoveAttached();
            }
        }

        // Clears the prompt and the hold progress, then lowers the flag so this runs once per
        // look.
        if (Examinable.WasLooking)
        {
            Examinable.WasLooking = false;
            helpText.text = "";
            HoldToActivate.Reset();
        }
    }

    [PunRPC]
    public void Hit()
    {
        photonView.RPC("HitRpc", RpcTarget.All, new object[] { });
    }

    [PunRPC]
    public void RemoveAttachedRPC()
    {
        attachedTo = null;
    }

    [PunRPC]
    public void SetAttachedRPC(int viewId)
    {
        attachedTo = PhotonNetwork.GetPhotonView(viewId).GetComponent<OpenDoor>();
    }

    public void SetAttachedTo(int viewId)
    {
        photonView.RPC("SetAttachedRPC", RpcTarget.All, new object[] {viewId});
    }

    public void RemoveAttached()
    {
        photonView.RPC("RemoveAttachedRPC", RpcTarget.All, new object[] { });
    }

    [PunRPC]
    public void HitRpc()
    {
        durability -= 5;
        if (owner.HasValue)
        {
            if (PhotonNetwork.LocalPlayer.ActorNumber == owner)
            {
                Hashtable barricade = new Hashtable();
                // Casts straight to int, so the owner's custom properties must already hold an int
                // under "barricade".
                barricade.Add("barricade", (int)PhotonNetwork.LocalPlayer.CustomProperties["barricade"] - 1);
                PhotonNetwork.SetPlayerCustomProperties(barricade);
            }
            owner = null;
        }
        // After detaching, attachedTo is null, so later hits only lower durability further and
        // never remove or destroy it twice.
        if (durability <= 0 && attachedTo != null)
        {
            attachedTo.RemoveBarricade();
            attachedTo = null;
            if (PhotonNetwork.IsMasterClient)
            {
                action.DestroySelf();
            }
        }
    }

    [PunRPC]
    public void SetOwnerRPC(int owner)
    {
        this.owner = owner;
    }

    public void SetOwner(int owner)
    {
        // AllBuffered lets players who join later still receive the owner.
        photonView.RPC("SetOwnerRPC", RpcTarget.AllBuffered, new object[] { owner });
    }

    public void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        if (info.photonView.InstantiationData != null)
        {
            if (info.photonView.InstantiationData.Length != 0)
            {
                // Only the first element is read, and it must be an int.
                if (info.photonView.InstantiationData[0] != null)
                {
                    owner = (int)info.photonView.InstantiationData[0];
                }
            }
        }
    }
}
