/*
 * Picks a random look for the locally owned player and syncs it as seven integer indices: skin,
 * eyes, hair style, hair colour, shirt style, shirt colour and gender. SetTheMaterials sends them
 * in a buffered RPC, and SetMaterialsRPC stores them and hands them to SetAppearance.
 * SetAppearance applies them to the body, shirt and hair of the chosen gender. The stored fields
 * are what CreateDeadPlayer copies onto a corpse.
 */
using Photon.Pun;
using UnityEngine;

public class RandomAppearance : MonoBehaviourPun
{
    public int GenderInt;

    public GameObject[] bodyObjects;
    public Material[] maleBodyMats;
    public Material[] femaleBodyMats;
    
    public Material[] maleHeadMats;
    public Material[] femaleHeadMats;

    public Material[] eyeMats;

    public GameObject[] maleHairObjects;
    public GameObject[] femaleHairObjects;

    public Color[] hairColours;

    GameObject[] myArms;

    public Material[] armMats;
    public Material[] shirtMats;
    public Color[] shirtColours;

    public int SkinColour;
    public int EyeColour;
    public int HairStyle;
    public int HairColour;
    public int ShirtStyle;
    public int ShirtColour;

    void Start()
    {
        // Only the owner of a player object rolls a look. Other copies, and objects without a
        // PlayerStatusHandler parent, get their look only through SetTheMaterials.
        if (photonView.IsMine && GetComponentInParent<PlayerStatusHandler>() != null)
        {
            // Every object tagged "hand" in the scene is found, and the first two get the arm
            // material.
            myArms = GameObject.FindGameObjectsWithTag("hand");

            // 0 selects the female arrays and any other value the male ones.
            int gender = RandomNumberGenerator.randomInt(0, 2);
            
            int bodyMat = (gender == 0) ? GetMaterial(femaleBodyMats, 0) : GetMaterial(maleBodyMats, 0);
            
            // Hair alone uses extra 1, which raises the upper bound by one, so the roll can land
            // on an index equal to the array length, and SetAppearance then shows no hair.
            int hairObject = (gender == 0) ? GetObject(femaleHairObjects, 1) : GetObject(maleHairObjects, 1);
            int hairClr = GetColour(hairColours, 0);

            int shirtMat = GetMaterial(shirtMats, 0);
            int shirtCol = GetColour(shirtColours, 0);

            int eyeMat = GetMaterial(eyeMats, 0);

            // The arm material is indexed by the skin index, so armMats needs at least as many
            // entries as the body material arrays.
            myArms[0].GetComponent<Renderer>().material = armMats[bodyMat];
            myArms[1].GetComponent<Renderer>().material = armMats[bodyMat];

            SetTheMaterials(bodyMat, eyeMat, hairObject, hairClr, shirtMat, shirtCol, gender);
        }
    }

    public void SetTheMaterials(int skinColour, int eyeColour, int hairStyle, int hairColour, int shirtStyle, int shirtColour, int genderInt)
    {
        // AllBuffered keeps the call in the room buffer, so players who join later apply the same
        // look.
        photonView.RPC("SetMaterialsRPC", RpcTarget.AllBuffered, skinColour, eyeColour, hairStyle, hairColour, shirtStyle, shirtColour, genderInt);
    }

    [PunRPC]
    public void SetMaterialsRPC(int skinColour, int eyeColour, int hairStyle, int hairColour, int shirtStyle, int shirtColour, int genderInt)
    {
        SkinColour = skinColour;
        EyeColour = eyeColour;
        HairStyle = hairStyle;
        HairColour = hairColour;
        ShirtStyle = shirtStyle;
        ShirtColour = shirtColour;
        GenderInt = genderInt;

        if (genderInt == 0)
        {
            SetAppearance(femaleBodyMats, femaleHeadMats, femaleHairObjects, hairColours, shirtMats, shirtColours);
        }
        else
        {
            SetAppearance(maleBodyMats, maleHeadMats, maleHairObjects, hairColours, shirtMats, shirtColours);
        }
    }

    /// <summary>
    /// Returns a random index from 0, with the array length plus extra as the upper bound.
    /// </summary>
    public int GetMaterial(Material[] materialList, int extra)
    {
        //+1 for random chance to get nothing
        return RandomNumberGenerator.randomInt(0, materialList.Length + extra);
    }

    public int GetObject(Object[] objectList, int extra)
    {
        //+1 for random chance to get nothing
        return RandomNumberGenerator.randomInt(0, objectList.Length + extra);
    }

    public int GetColour(Color[] colourList, int extra)
    {
        //+1 for random chance to get nothing
        return RandomNumberGenerator.randomInt(0, colourList.Length + extra);
    }

    public void SetAppearance(Material[] bodyMats, Material[] headMats, GameObject[] hairObjects, Color[] hairColours, Material[] shirtMats, Color[] shirtColours)
    {
        // Renderer.materials returns a copy, so the edited array is assigned back further down.
        // Slot 2 is left unchanged.
        Material[] bodyMatsArray = bodyObjects[GenderInt].GetComponent<Renderer>().materials;
        Renderer shirtRend = bodyObjects[GenderInt].transform.Find("Wardrobe").transform.Find("Shirt").transform.Find("Shirt").GetComponent<Renderer>();
        // bodyObjects is indexed by GenderInt, so entry 0 must be the female body.
        bodyObjects[GenderInt].SetActive(true);

        bodyMatsArray[0] = bodyMats[SkinColour];
        bodyMatsArray[1] = headMats[SkinColour];
        bodyMatsArray[3] = eyeMats[EyeColour];

        shirtRend.material = shirtMats[ShirtStyle];
        shirtRend.material.color = shirtColours[ShirtColour];

        bodyObjects[GenderInt].GetComponent<Renderer>().materials = bodyMatsArray;

        // An index past the last hair object leaves all hair hidden.
        if(HairStyle < hairObjects.Length)
        {
            hairObjects[HairStyle].SetActive(true);
            hairObjects[HairStyle].GetComponent<Renderer>().material.color = hairColours[HairColour];
        }
    }
}
