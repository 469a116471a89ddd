/*
 * Drives a dye bottle that can be held, emptied and refilled with a colour, and keeps a fake held
 * copy in step with the real one. Init caches the Item and the ItemHolder's fake container, taking
 * its second and third children as fill and cork. SetColour is the shared path: it tints the fill,
 * can mark the bottle as filled, and sets the {colour} value used in the item name. ChangeColour
 * and Use send their changes to every client by RPC.
 */
using Photon.Pun;
using UnityEngine;
using UnityEngine.Localization;

public class DyeContainerAction : NoAction, IPotion
{
    public ColourEnum ColourEnum;
    public Colour Colour;
    public Renderer FillMaterial;
    public GameObject Cork;
    public GameObject FakePotion;
    public Renderer FakeFillMaterial;
    public GameObject FakeCork;
    public bool HasBeenFilled;
    public bool IsEmpty;
    private Colours Colours;
    private Item Item;
    private bool Initialized;
    
    // Start is called before the first frame update
    void Start()
    {
        if (!Initialized)
        {
            Init();
            // Applies the inspector colour without marking the bottle filled, so a bottle set as
            // empty keeps the empty name.
            SetColour(ColourEnum, false);
        }
    }

    void Init()
    {
        Item = GetComponent<Item>();
        FakePotion = FindObjectOfType<ItemHolder>().fakeItems["fakeDyeContainer"].Go;
        FakeFillMaterial = FakePotion.transform.GetChild(1).GetComponent<Renderer>();        
        FakeCork = FakePotion.transform.GetChild(2).gameObject;
        Colours = FindObjectOfType<Colours>();
        Initialized = true;
    }
    
    

    void SetColour(ColourEnum newColour, bool updateEmpty)
    {
        if (!Initialized)
        {
            Init();
        }
        ColourEnum = newColour;
        // Colours is found again whenever no Colour is set yet, which is the case on the first
        // call.
        if (Colour == null)
        {
            Colours = FindObjectOfType<Colours>();
        }
        Colour = Colours.GetColour(newColour);
        // The fill's emission and base colours both take the dye colour, and UpdateFakeItem copies
        // the same two properties.
        FillMaterial.material.SetColor("_EmissionColor", Colour.Color);
        FillMaterial.material.SetColor("_Color", Colour.Color);
        if (updateEmpty)
        {
            FillMaterial.gameObject.SetActive(true);
            HasBeenFilled = true;
        }

        // An empty bottle that was never refilled gets the localized "empty" word; once refilled
        // it takes the colour name, although IsEmpty itself is not changed.
        if (IsEmpty && !HasBeenFilled)
        {
            var unfilledDictionary = new System.Collections.Generic.Dictionary<string, LocalizedString>
            {
                { "colour", new LocalizedString("Game", "empty") }
            };
            Item.itemNameDictionary = unfilledDictionary;
        }
        else
        {
            var colourDictionary = new System.Collections.Generic.Dictionary<string, LocalizedString>
            {
                { "colour", Colour.Name }
            };
            Item.itemNameDictionary = colourDictionary;
        }
    }

    public void Use()
    {
        photonView.RPC("UseRPC", RpcTarget.All);
    }

    [Photon.Pun.PunRPC]
    public void UseRPC()
    {
        // Like the potions: the bottle is emptied and uncorked, and the held copy follows.
        FillMaterial.gameObject.SetActive(false);
        Cork.SetActive(false);
        FakeCork.SetActive(false);
        UpdateFakeItem();
    }

    public void ChangeColour(ColourEnum colourEnum)
    {
        photonView.RPC("ChangeColourRPC", RpcTarget.All, colourEnum);
    }

    [Photon.Pun.PunRPC]
    public void ChangeColourRPC(ColourEnum colourEnum)
    {
        // Passing true shows the fill again and sets HasBeenFilled, which also makes ClothingItem
        // accept the bottle.
        SetColour(colourEnum, true);
    }

    public void UpdateFakeItem()
    {
        FakeFillMaterial.material.color = FillMaterial.material.color;
        FakeFillMaterial.material.SetColor("_EmissionColor", FillMaterial.material.GetColor("_EmissionColor"));
        FakeFillMaterial.material.SetColor("_Color", FillMaterial.material.GetColor("_Color"));
        // The fake fill copies the real fill's active state, so it hides after UseRPC.
        FakeFillMaterial.gameObject.SetActive(FillMaterial.gameObject.activeSelf);
    }
}
