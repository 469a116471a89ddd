/*
 * Masks or unmasks the typed join code by switching the input field between the Standard and
 * Password content types, and swaps the show and hide buttons to match.
 */
using Michsky.UI.Dark;
using Photon.Pun;
using Photon.Realtime;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;
using Steamworks;

public class ShowHideJoiningCode : MonoBehaviour
{
    public TMP_InputField InputField;
    public GameObject ShowButton;
    public GameObject HideButton;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void Show() {
        InputField.contentType = TMP_InputField.ContentType.Standard;
        // Marks the text graphic for rebuild so that the new masking is drawn without waiting for
        // further input.
        InputField.textComponent.SetAllDirty();
        ShowButton.SetActive(false);
        HideButton.SetActive(true);
        
    }

    public void Hide() {
        InputField.contentType = TMP_InputField.ContentType.Password;
        InputField.textComponent.SetAllDirty();
        HideButton.SetActive(false);
        ShowButton.SetActive(true);
    }
}
