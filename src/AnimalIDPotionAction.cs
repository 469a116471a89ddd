/*
 * Drives a potion item that, when used, empties itself on every client and fires a tutorial
 * trigger. Start takes a display copy from ItemHolder, using its second child as the fill renderer
 * and its third child as the cork. UseRPC empties both copies, and UpdateFakeItem re-applies Used
 * to the copy.
 */
using UnityEngine;
using Photon.Pun;

public class AnimalIDPotionAction : NoAction, IPotion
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
    public TutorialTrigger Tutorial;

    // Start is called before the first frame update
    void Start()
    {
        FakePotion = FindObjectOfType<ItemHolder>().fakeItems["fakeAnimalIDPotion"].Go;
        FakeFillMaterial = FakePotion.transform.GetChild(1).GetComponent<Renderer>();
        FakeCork = FakePotion.transform.GetChild(2).gameObject;
    }

    public void Use()
    {
        // Sent to all clients, including this one, so every player sees the same emptied potion.
        photonView.RPC("UseRPC", RpcTarget.All);
    }

    [PunRPC]
    public void UseRPC()
    {
        // An offset of (0,1) shows the empty fill; UpdateFakeItem uses (0,0) for a full one.
        FillMaterial.material.mainTextureOffset = new Vector2(0, 1);
        FakeFillMaterial.material.mainTextureOffset = new Vector2(0, 1);
        Cork.SetActive(false);
        FakeCork.SetActive(false);
        Used = true;
        Tutorial.Trigger();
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
}
