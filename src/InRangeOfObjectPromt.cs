using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;

// This class has to be on the players gameobject to work. it has 0 isolation, meaning it wont work on the text GUI gameobject attached to itself
// Best to simply make prefab of just itself, with text gui object, and a box collider,
// and just place the prefab into the interactable gameobject scene you wish, and tweek the parameters to properly match the text
// or if you wish to change the key, either make a new script that inherites this class, or just edit this script
public class InRangeOfObjectPromt : MonoBehaviour
{
    public GameObject propToInteract;
    public GameObject textGUI;

    public string objectName;

    /// <summary>
    /// Runs every physics step for any collider inside, not only players, and rewrites the prompt
    /// each time; textGUI needs a legacy Text component.
    /// </summary>
    private void OnTriggerStay(Collider plyr)
    {
        textGUI.SetActive(true);
        //Starts the text GUI to appear if its within the collider of this brazier prefab gameobject only
        textGUI.GetComponent<Text>().text = "Press F for " + objectName;
    }

    /// <summary>
    /// Any collider leaving hides the prompt, even if another is still inside.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        //Player prefabs exits its collider, so the text gui disappears
        textGUI.SetActive(false);
    }
}
