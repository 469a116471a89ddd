/*
 * Toggles a text panel with F while a collider stays in the trigger, copying the source text in on
 * opening; leaving the trigger hides it and resets the toggle.
 */
using UnityEngine;
using Photon.Pun;
using UnityEngine.Playables;
using TMPro;

public class ReadBook : MonoBehaviour
{
    public GameObject book, textGUI;
    bool on = false;
    public TMP_Text sourceText, targetText;

    private void OnTriggerStay(Collider plyr)
    {
        if (Input.GetKeyDown(KeyCode.F) && on == false)
        {

            textGUI.SetActive(true);
            on = true;
            targetText.text = sourceText.text;
        }
        else if (Input.GetKeyDown(KeyCode.F) && on == true)
        {
            textGUI.SetActive(false);
            on = false;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        //Player prefabs exits its collider, so the text gui disappears
        textGUI.SetActive(false);
        on = false;
    }
}
