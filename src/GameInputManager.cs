/*
 * Maps named actions such as "Jump" to Unity KeyCodes so bindings can be queried and shown by
 * name. Two parallel arrays give each action name and its default key; InitializeDictionary builds
 * the lookup from PlayerPrefs, falling back to those defaults, and must run before any Get method,
 * which is why Awake calls it and then sets Initialized. Display helpers turn a binding into
 * readable text, with mouse buttons shown through localized strings that are refreshed when the
 * locale changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

public class GameInputManager : MonoBehaviour
{
    public static GameInputManager instance;

    public static string MOVE_FORWARDS = "MoveForwards";
    public static string MOVE_BACKWARDS = "MoveBackwards";
    public static string MOVE_LEFT = "MoveLeft";
    public static string MOVE_RIGHT = "MoveRight";
    public static string USE = "Use";
    public static string PICKUP = "Pickup";
    public static string DROP = "Drop";
    public static string JUMP = "Jump";
    public static string CROUCH = "Crouch";
    public static string SPRINT = "Sprint";
    public static string ITEM_PRIMARY = "ItemPrimary";
    public static string ITEM_SECONDARY = "ItemSecondary";
    public static string OPEN_JOURNAL = "Journal";
    public static string ESCAPE = "Esc";
    public static string SELECT_ITEM_1 = "SelectItem1";
    public static string SELECT_ITEM_2 = "SelectItem2";
    public static string SELECT_ITEM_3 = "SelectItem3";
    public static string SELECT_ITEM_4 = "SelectItem4";

    public LocalizedString LeftClickString;
    public LocalizedString RightClickString;
    public LocalizedString MiddleMouseString;
    public LocalizedString MouseString;

    public static string LeftClickTranslated;
    public static string RightClickTranslated;
    public static string MiddleMouseTranslated;
    public static string MouseTranslated;

    public static bool Initialized = false;

    /// <summary>
    /// Order matters: entry i here pairs with entry i in defaults, so adding an action means adding
    /// its default key at the same index.
    /// </summary>
    private static string[] keyMaps = { 
        MOVE_FORWARDS,
        MOVE_BACKWARDS,
        MOVE_LEFT,
        MOVE_RIGHT,
        USE,
        PICKUP,
        DROP,
        JUMP,
        CROUCH,
        SPRINT,
        ITEM_PRIMARY,
        ITEM_SECONDARY,
        OPEN_JOURNAL,
        ESCAPE,
        SELECT_ITEM_1,
        SELECT_ITEM_2,
        SELECT_ITEM_3,
        SELECT_ITEM_4
    };

    private static string[] defaults = {
        KeyCode.W.ToString(),
        KeyCode.S.ToString(),
        KeyCode.A.ToString(),
        KeyCode.D.ToString(),
        KeyCode.E.ToString(),
        KeyCode.F.ToString(),
        KeyCode.G.ToString(),
        KeyCode.Space.ToString(),
        KeyCode.C.ToString(),
        KeyCode.LeftShift.ToString(),
        KeyCode.Mouse0.ToString(),
        KeyCode.Mouse1.ToString(),
        KeyCode.J.ToString(),
        KeyCode.Escape.ToString(),
        KeyCode.Alpha1.ToString(),
        KeyCode.Alpha2.ToString(),
        KeyCode.Alpha3.ToString(),
        KeyCode.Alpha4.ToString()
    };

    /// <summary>
    /// Action name to bound key; null until InitializeDictionary runs, so any lookup before then
    /// throws.
    /// </summary>
    private static Dictionary<string, KeyCode> keyMapping;

    private void Start()
    {
    }

    private void Awake()
    {
        // The first instance survives scene loads; a later copy destroys its own GameObject.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        LeftClickTranslated = LeftClickString.GetLocalizedString();
        RightClickTranslated = RightClickString.GetLocalizedString();
        MiddleMouseTranslated = MiddleMouseString.GetLocalizedString();
        InitializeDictionary();
        Initialized = true;

        // Subscribed so the mouse-button names follow the selected language; OnDestroy removes the
        // handler.
        LocalizationSettings.SelectedLocaleChanged += ChangedLocaleEvent;
    }

    private void OnDestroy()
    {
        LocalizationSettings.SelectedLocaleChanged -= ChangedLocaleEvent;
    }

    private void ChangedLocaleEvent(UnityEngine.Localization.Locale locale)
    {
        LeftClickTranslated = LeftClickString.GetLocalizedString();
        RightClickTranslated = RightClickString.GetLocalizedString();
        MiddleMouseTranslated = MiddleMouseString.GetLocalizedString();
    }

    public static void InitializeDictionary()
    {
        // A fresh dictionary is built on each call, so SettingsManager can call this again to pick
        // up rebinds saved in PlayerPrefs.
        keyMapping = new Dictionary<string, KeyCode>();
        for (int i = 0; i < keyMaps.Length; i++)
        {
            // Reads the stored key name for the action or the default name, e.g. no saved "Jump"
            // gives "Space" and so KeyCode.Space; a stored string that is not a KeyCode name makes
            // Enum.Parse throw.
            KeyCode keyCode = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString(keyMaps[i], defaults[i]));
            keyMapping.Add(keyMaps[i], keyCode);
        }
    }

    public static void SetKeyMap(string keyMap, KeyCode key)
    {
        // Changes only the in-memory binding; nothing is written to PlayerPrefs, so the next
        // InitializeDictionary call replaces it with the saved or default key.
        if (!keyMapping.ContainsKey(keyMap))
        {
            throw new ArgumentException("Invalid KeyMap in SetKeyMap: " + keyMap);
        }
        keyMapping[keyMap] = key;
    }

    public static bool GetKeyDown(string keyMap)
    {
        // The anyKeyDown test short-circuits the lookup on frames with no new press; when the
        // lookup does run, an unknown action name throws KeyNotFoundException.
        return Input.anyKeyDown && Input.GetKeyDown(keyMapping[keyMap]);
    }

    public static bool GetKeyHeld(string keyMap)
    {
        return Input.anyKey && Input.GetKey(keyMapping[keyMap]);
    }

    public static bool GetKeyUp(string keyMap)
    {
        return Input.GetKeyUp(keyMapping[keyMap]);
    }

    public static string GetKeyName(string keyMap)
    {
        return GetUserKeyName(keyMapping[keyMap]);
    }

    public static string GetUserKeyName(KeyCode code)
    {
        // Digit keys show as "1" rather than "Alpha1", mouse buttons use the current translated
        // strings, and every other key uses its enum name, e.g. "LeftShift".
        switch (code)
        {
            case KeyCode.Alpha0: return "0";
            case KeyCode.Alpha1: return "1";
            case KeyCode.Alpha2: return "2";
            case KeyCode.Alpha3: return "3";
            case KeyCode.Alpha4: return "4";
            case KeyCode.Alpha5: return "5";
            case KeyCode.Alpha6: return "6";
            case KeyCode.Alpha7: return "7";
            case KeyCode.Alpha8: return "8";
            case KeyCode.Alpha9: return "9";
            case KeyCode.Mouse0: return LeftClickTranslated;
            case KeyCode.Mouse1: return RightClickTranslated;
            case KeyCode.Mouse2: return MiddleMouseTranslated;
            default: return code.ToString();
        }
    }

    public static string GetLocalizedStringWithKeyInserted(string key, LocalizedString localizedString)
    {
        Dictionary<string, string> additionalData = new Dictionary<string, string>();
        return GetLocalizedStringWithKeyInserted(key, localizedString, additionalData);
    }

    public static string GetLocalizedStringWithKeyInserted(string key, LocalizedString localizedString, Dictionary<string, string> keyDic)
    {
        // Puts the bound key's display name under "key" for the template's placeholder, e.g. USE
        // bound to E adds ("key", "E"); the caller's dictionary is modified, and Add throws if it
        // already holds "key".
        var keyName = GetKeyName(key);
        keyDic.Add("key", keyName);
        return localizedString.GetLocalizedString(keyDic);
    }
}
