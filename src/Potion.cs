/*
 * Base for consumable potions synced over Photon. Start takes a display copy from ItemHolder under
 * getFakeItemName, using its second and third children as fill renderer and cork. Update calls Use
 * on the secondary key while the local owner holds it. UseRPC runs on all clients and empties both
 * copies. On the client whose actor number matches Owner, it also lowers that player's potion
 * count property once.
 */
using ExitGames.Client.Photon;
using Photon.Pun;
using UnityEngine;

public abstract class Potion : NoAction, IPunInstantiateMagicCallback, IPotion
{
    public Renderer FillMaterial;
    public GameObject Cork;
    [HideInInspector]
    public GameObject FakePotion;
    [HideInInspector]
    public Renderer FakeFillMaterial;
    [HideInInspector]
    public GameObject FakeCork;
    public bool Used = false;
    /// <summary>
    /// Actor number of the player whose property counts this potion; null when unset or after use.
    /// </summary>
    int? Owner;

    public virtual void Start()
    {
        FakePotion = FindObjectOfType<ItemHolder>().fakeItems[getFakeItemName()].Go;
        FakeFillMaterial = FakePotion.transform.GetChild(1).GetComponent<Renderer>();
        FakeCork = FakePotion.transform.GetChild(2).gameObject;
    }

    public virtual void Update()
    {
        if (GameInputManager.GetKeyDown(GameInputManager.ITEM_SECONDARY) && isInHand && photonView.IsMine)
        {
            Use();
        }
    }

    [PunRPC]
    public void UseRPC()
    {
        FillMaterial.material.mainTextureOffset = new Vector2(0, 1);
        Cork.SetActive(false);
        Used = true;
        UpdateFakeItem();
        if (Owner.HasValue)
        {
            if (PhotonNetwork.LocalPlayer.ActorNumber == Owner)
            {
                Hashtable CustomProperties = new Hashtable();
                // Expects the property to exist as an int; a count of 3 becomes 2.
                CustomProperties.Add(getPropertyName(), (int)PhotonNetwork.LocalPlayer.CustomProperties[getPropertyName()] - 1);
                PhotonNetwork.SetPlayerCustomProperties(CustomProperties);
            }
            // Cleared on every client so a later UseRPC does not decrement the count again.
            Owner = null;
        }
    }

    public void UpdateFakeItem()
    {
        if (Used)
        {
            FakeFillMaterial.material.mainTextureOffset = new Vector2(0, 1);
            FakeCork.SetActive(false);
        } else
        {
            FakeFillMaterial.material.mainTextureOffset = new Vector2(0, 0);
            FakeCork.SetActive(true);
        }
    }
    public void SetOwner(int owner) {
        // Buffered so late joiners also learn the owner.
        photonView.RPC("SetOwnerRPC", RpcTarget.AllBuffered, owner);
    }

    [PunRPC]
    public void SetOwnerRPC(int owner) {
        Owner = owner;
    }

    public void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        // Owner stays unset when no data is passed or the first entry is null.
        if (info.photonView.InstantiationData != null && info.photonView.InstantiationData.Length > 0 && info.photonView.InstantiationData[0] != null)
        {
            Owner = (int)info.photonView.InstantiationData[0];
        }
    }

    public abstract string getFakeItemName();

    public abstract string getPropertyName();

    public abstract void Use();
}
