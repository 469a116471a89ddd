/*
 * Holds one rebindable key, stored as a KeyCode name in PlayerPrefs under PlayerPrefsTag and shown
 * through GameInputManager's display name. Clicking the field puts it into listening mode, and
 * OnGUI captures the next key or mouse button, saves it and notifies SettingsManager. The label is
 * redrawn whenever the locale changes.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

public class KeybindManager : MonoBehaviour
{
    public string PlayerPrefsTag = "Tag Text";
    public string defaultValue = "Value";
    public LocalizedString MouseString;
    public LocalizedString PressKeyString;
    public TextMeshProUGUI TextComponent;
    public bool Listening;
    public string CurrentValue;
    public bool IgnoreNextClick;

    private SettingsManager SettingsManager;
    void Start()
    {
        SettingsManager = FindObjectOfType<SettingsManager>();

        if (!PlayerPrefs.HasKey(PlayerPrefsTag))
        {
            CurrentValue = defaultValue;
        }
        else
        {
            CurrentValue = PlayerPrefs.GetString(PlayerPrefsTag);
        }
        SetText();
        // Writing right away stores the default for a fresh key and tells SettingsManager about
        // the current binding.
        UpdatePlayerPrefs();
       
        LocalizationSettings.SelectedLocaleChanged += ChangedLocaleEvent;
    }

    private void OnDestroy()
    {
        LocalizationSettings.SelectedLocaleChanged -= ChangedLocaleEvent;
    }

    private void ChangedLocaleEvent(UnityEngine.Localization.Locale locale)
    {
        SetText();
    }
    public void SetText()
    {
        // Enum.Parse throws if CurrentValue is not a KeyCode name; a mouse binding parses because
        // button 0 becomes "Mouse0", which is a KeyCode member.
        KeyCode enumValue = (KeyCode)System.Enum.Parse(typeof(KeyCode), CurrentValue);
        TextComponent.text = GameInputManager.GetUserKeyName(enumValue);
    }


    private void OnGUI()
    {
        Event e = Event.current;


        if (!Listening)
        {
            return;
        }


        if (e.isKey)
        {
             CurrentValue = e.keyCode.ToString();
            SetText();
        }

        if (e.isMouse)
        {
           CurrentValue = "Mouse" + e.button.ToString();
            SetText();
            // The click that picked a mouse button would also reach FieldSelected and restart
            // listening, and this flag makes that call return once instead.
            IgnoreNextClick = true;
        }

        if (Listening)
        {
            if (e.isKey || e.isMouse)
            {
                UpdatePlayerPrefs();
                Listening = false;
            }
    
        }
    }

    void Update()
    {
        

    }


    public void FieldSelected()
    {
        if (Listening || IgnoreNextClick)
        {
            IgnoreNextClick = false;
            return;
        }

        // Only one field may listen at a time, so if another binding is already waiting for input,
        // this one does not start.
        KeybindManager[] bindManagers = FindObjectsOfType<KeybindManager>();
        foreach (KeybindManager keybind in bindManagers)
        {
            if (keybind.Listening)
            {
                return;
            }
        }
        TextComponent.text = PressKeyString.GetLocalizedString();
        Listening = true;
    }

    public void Reset()
    {
        CurrentValue = defaultValue;
        SetText();
        UpdatePlayerPrefs();

    }

    /// <summary>
    /// Saving also calls SettingsManager, so one must be present in the scene when Start runs.
    /// </summary>
    void UpdatePlayerPrefs()
    {
        PlayerPrefs.SetString(PlayerPrefsTag, CurrentValue);
        SettingsManager.UpdatedKeybind();
    }
}
