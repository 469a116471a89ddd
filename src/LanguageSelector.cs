/*
 * Restores the saved locale from PlayerPrefs and fills the language dropdown. Only locales with
 * code "en" are listed, and LocaleSelected always switches to the "en" locale and saves its code.
 */
using System.Collections.Generic;
using UnityEngine.Localization.Settings;
using TMPro;
using Michsky.UI.Dark;
using UnityEngine;
using UnityEngine.Localization;

public class LanguageSelector : MonoBehaviour
{
    public CustomDropdown Dropdown;

    void Start()
    {

        // GetString returns an empty string when the key is missing, so with no saved choice the
        // current locale is kept.
        string preferredLocale = PlayerPrefs.GetString("locale");
        if (preferredLocale != "")
        {
            Debug.Log("Locale from prefs is: " + preferredLocale);
            LocalizationSettings.SelectedLocale =
            LocalizationSettings.AvailableLocales.GetLocale(new LocaleIdentifier(preferredLocale));
        }

        var items = new List<CustomDropdown.Item>();
        int current = 0;
        for (int i = 0; i < LocalizationSettings.AvailableLocales.Locales.Count; ++i)
        {
            var locale = LocalizationSettings.AvailableLocales.Locales[i];

            // Only the "en" locale is added, so the dropdown holds at most one item.
            if (locale.Identifier.Code == "en")
            {
                {
                    var item = new CustomDropdown.Item();
                    var e = new UnityEngine.Events.UnityEvent();
                    e.AddListener(LocaleSelected);
                    item.itemName = GetLocaleName(locale.Identifier.Code);
                    item.OnItemSelection = e;
                    items.Add(item);
                    // With at most one listed item, index 0 is always the selected entry.
                    current = 0;
                }
            }
        }

        Dropdown.dropdownItems = items;
        Dropdown.selectedItemIndex = current;
        Dropdown.SetupDropdown();
    }

    public void LocaleSelected()
    {
        {
            for(int i = 0; i < LocalizationSettings.AvailableLocales.Locales.Count; ++i)
            {
                var locale = LocalizationSettings.AvailableLocales.Locales[i];

                // The chosen dropdown item is not consulted: any selection sets the "en" locale if
                // available and stores its code for the next start.
                if (locale.Identifier.Code == "en" )
                {
                    {
                        LocalizationSettings.SelectedLocale = locale;
                        PlayerPrefs.SetString("locale", LocalizationSettings.SelectedLocale.Identifier.Code);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps a locale code to the name shown in the dropdown; any code other than the two handled
    /// throws, so adding a locale to the list needs a case here.
    /// </summary>
    public string GetLocaleName(string code) {

        switch (code)
        {
            case ("en"):
                return "English";

            case("zh-Hans"):
                return "简化字";

            default:
                throw new UnityException("Language not implemented in language dropdown: " + code);
        }
    }
}
