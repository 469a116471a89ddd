/*
 * Checks the settings components that read saved PlayerPrefs when they start and apply them: key
 * bindings through the input manager, the locale, post-process exposure, audio volumes and mouse
 * sensitivity. Each test saves its values first, creates the components, then steps the engine
 * loop once so their start-up code runs before the assertions. The helpers at the end build the
 * input manager, a keybind field and a minimal networked player.
 */
using System.Collections.Generic;
using Lockpicking;
using Michsky.UI.Dark;
using Photon.Pun;
using TMPro;
using UniStorm;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.Rendering.PostProcessing;
using Xunit;

public class SettingsTests : GameTest
{
    [Fact]
    public void RebindingAKeyStoresItAndTheGameAnswersToTheNewKey()
    {
        Make<SettingsManager>();
        MakeInputManager();
        KeybindManager bind = MakeKeybind(GameInputManager.USE, "E");
        EngineLoop.Step();
        // Nothing is saved, so the field shows its default.
        Assert.Equal("E", bind.TextComponent.text);

        // Selecting the field starts listening and shows the "press_key" text. This Tap steps
        // after both press and release, so the key is caught and the field stops listening.
        bind.FieldSelected();
        Assert.Equal("press_key", bind.TextComponent.text);
        Tap(KeyCode.Q);

        Assert.False(bind.Listening);
        Assert.Equal("Q", PlayerPrefs.GetString(GameInputManager.USE));
        Assert.Equal("Q", bind.TextComponent.text);
        Assert.Equal("Q", GameInputManager.GetKeyName(GameInputManager.USE));
        Input.Press(KeyCode.Q);
        Assert.True(GameInputManager.GetKeyDown(GameInputManager.USE));
        Input.Release(KeyCode.Q);
        // The step clears Q's press so the next GetKeyDown reads fresh; E no longer triggers the
        // action.
        EngineLoop.Step();
        Input.Press(KeyCode.E);
        Assert.False(GameInputManager.GetKeyDown(GameInputManager.USE));
    }

    [Fact]
    public void ASavedKeyNameThatIsNoKeyCodeLeavesTheActionUnboundUntilReset()
    {
        // "Banana" is not a KeyCode name, so the key lookup throws KeyNotFoundException until
        // Reset writes the default back.
        PlayerPrefs.SetString(GameInputManager.USE, "Banana");
        Make<SettingsManager>();
        MakeInputManager();
        KeybindManager bind = MakeKeybind(GameInputManager.USE, "E");
        EngineLoop.Step();
        Assert.Throws<KeyNotFoundException>(() => GameInputManager.GetKeyName(GameInputManager.USE));

        bind.Reset();
        Assert.Equal("E", PlayerPrefs.GetString(GameInputManager.USE));
        Assert.Equal("E", GameInputManager.GetKeyName(GameInputManager.USE));
    }

    [Fact]
    public void TheSavedLanguageIsRestoredAndANewChoiceIsSaved()
    {
        PlayerPrefs.SetString("locale", "zh-Hans");
        var dropdown = Make<CustomDropdown>();
        Make<LanguageSelector>().Dropdown = dropdown;
        EngineLoop.Step();
        Assert.Equal("zh-Hans", LocalizationSettings.SelectedLocale.Identifier.Code);
        // The saved "zh-Hans" is applied on the first step, while the dropdown shows "English".
        Assert.Equal("English", dropdown.shownText);

        // Item 0 selects "en" and saves it under the same "locale" key.
        dropdown.SelectItem(0);
        Assert.Equal("en", LocalizationSettings.SelectedLocale.Identifier.Code);
        Assert.Equal("en", PlayerPrefs.GetString("locale"));
    }

    [Fact]
    public void WithNoSavedLanguageTheSelectedLocaleStays()
    {
        Locale before = LocalizationSettings.SelectedLocale;
        Make<LanguageSelector>().Dropdown = Make<CustomDropdown>();
        EngineLoop.Step();
        Assert.NotNull(before);
        // With no saved locale, the same Locale object stays selected.
        Assert.Same(before, LocalizationSettings.SelectedLocale);
    }

    [Fact]
    public void SavedBrightnessSetsTheExposureAndZeroLeavesItAlone()
    {
        PlayerPrefs.SetFloat("Brightness", 1.5f);
        var volume = Make<PostProcessVolume>();
        var grading = new ColorGrading();
        volume.profile.settings.Add(grading);
        var setter = Make<BrightnessSetter>();
        setter.Volume = volume;
        EngineLoop.Step();
        Assert.Equal(1.5f, grading.postExposure.value);

        // Zero leaves the exposure at 1.5; only other values are applied.
        setter.SetBrightness(0);
        Assert.Equal(1.5f, grading.postExposure.value);
    }

    [Fact]
    public void SavedVolumesReachTheListenerAndUniStormAndAgainWhenChanged()
    {
        PlayerPrefs.SetFloat("Master", 0.25f);
        PlayerPrefs.SetFloat("Music", 0.3f);
        PlayerPrefs.SetFloat("Weather", 0.6f);
        Make<UniStormSystem>();
        Make<UnistormVolume>();
        var settings = Make<SettingsManager>();
        Make<GameController>();
        EngineLoop.Step();
        // Master goes to the AudioListener, while music and weather go to UniStorm's manager.
        Assert.Equal(0.25f, AudioListener.volume);
        UniStormManager storm = UniStormManager.Instance;
        Assert.Equal((0.3f, 0.6f), (storm.MusicVolume, storm.WeatherVolume));

        PlayerPrefs.SetFloat("Music", 0.9f);
        // Changed values reach UniStorm only after this call and a step.
        settings.UpdateUnistormVolum();
        EngineLoop.Step();
        Assert.Equal(0.9f, storm.MusicVolume);
    }

    [Fact]
    public void SensitivityScalesTheMouseLookAndUpdatesWhenChanged()
    {
        PlayerPrefs.SetFloat("Sensitivity", 2f);
        var settings = Make<SettingsManager>();
        Move player = MakePlayer();
        Input.SetAxis("Mouse X", 1f);
        EngineLoop.Step();
        // One step with a mouse axis of 1 at sensitivity 2 turns 4°, so a step turns by axis ×
        // sensitivity × 2.
        Assert.Equal(4f, player.transform.eulerAngles.y, 3);

        PlayerPrefs.SetFloat("Sensitivity", 0.5f);
        settings.UpdateSensitivity();
        Input.SetAxis("Mouse X", 1f);
        EngineLoop.Step();
        // At 0.5 the next step adds 1 × 0.5 × 2 = 1°, so the yaw goes from 4 to 5.
        Assert.Equal(5f, player.transform.eulerAngles.y, 3);
    }

    static void Tap(KeyCode key)
    {
        Input.Press(key);
        EngineLoop.Step();
        Input.Release(key);
        EngineLoop.Step();
    }

    static void MakeInputManager()
    {
        var go = new GameObject("GameInputManager");
        // The object is kept inactive until the three strings are set, so Awake sees them.
        go.SetActive(false);
        var input = go.AddComponent<GameInputManager>();
        input.LeftClickString = new LocalizedString("UI", "left_click");
        input.RightClickString = new LocalizedString("UI", "right_click");
        input.MiddleMouseString = new LocalizedString("UI", "middle_mouse");
        go.SetActive(true);
    }

    static KeybindManager MakeKeybind(string action, string key)
    {
        var bind = Make<KeybindManager>(action);
        bind.PlayerPrefsTag = action;
        bind.defaultValue = key;
        bind.PressKeyString = new LocalizedString("UI", "press_key");
        bind.TextComponent = Make<TextMeshProUGUI>("Text", bind.transform);
        return bind;
    }

    // The scene's part for a player who may look around: a started game, the menus and puzzles
    // closed, the main camera, and the player made through the network.
    static Move MakePlayer()
    {
        Make<GameController>().Started = true;
        var menu = Make<GameMenuManager>();
        menu.enabled = false;
        var puzzles = Make<PuzzleHolder>();
        puzzles.Cipher = Make<Cipher>();
        puzzles.Keyhole = Make<Keyhole>();
        puzzles.Cipher.gameObject.SetActive(false);
        puzzles.Keyhole.gameObject.SetActive(false);
        var camera = Make<Camera>("Main Camera");
        camera.tag = "MainCamera";
        camera.gameObject.AddComponent<MoveWithMouse>();

        // Breath checks are off, and groundCheck points at the prefab's own transform. The player
        // is then spawned through PhotonNetwork at the origin.
        var prefab = new GameObject("Player", typeof(PhotonView), typeof(CharacterController), typeof(Animator), typeof(PlayerBreathManager), typeof(Move));
        prefab.GetComponent<PlayerBreathManager>().enabled = false;
        prefab.GetComponent<Move>().groundCheck = prefab.transform;
        Resources.Register("Player", prefab);
        return PhotonNetwork.Instantiate("Player", Vector3.zero, Quaternion.identity).GetComponent<Move>();
    }
}
