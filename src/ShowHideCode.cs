/*
 * Switches between showing the room code and a hidden placeholder, swapping the show and hide
 * buttons to match. The choice is kept in PlayerPrefs under "ShowCode", with 1 for shown and 0 for
 * hidden, and Start restores it.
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

public class ShowHideCode : MonoBehaviour
{
    private string prefKey = "ShowCode";
    public GameObject CodeField;
    public GameObject HiddenCodeField;
    public GameObject ShowButton;
    public GameObject HideButton;
    // Start is called before the first frame update
    void Start()
    {
        // Only a stored 0 hides the code; a missing key or any other value shows it.
        if (PlayerPrefs.HasKey(prefKey) && PlayerPrefs.GetInt(prefKey) == 0) {
            Show(false);
        } else {
            Show(true);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void Show(bool shouldShowCode) {
        if (shouldShowCode) {
            CodeField.SetActive(true);
            HiddenCodeField.SetActive(false);
            ShowButton.SetActive(false);
            HideButton.SetActive(true);
            // Written on every call, Start included, so the key exists after the first run.
            PlayerPrefs.SetInt(prefKey, 1);
        } else {
            CodeField.SetActive(false);
            HiddenCodeField.SetActive(true);
            ShowButton.SetActive(true);
            HideButton.SetActive(false);
            PlayerPrefs.SetInt(prefKey, 0);
        }
    }
}
