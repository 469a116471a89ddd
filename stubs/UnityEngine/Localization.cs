// Stand-in for the engine's Localization package: a string comes back as its entry key (the string tables are assets we don't have), and the locales are "en" and "zh-Hans".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.Localization.Tables;

namespace UnityEngine.Localization.Tables
{
    [Serializable]
    public struct TableReference
    {
        public string TableCollectionName { get; private set; }
        public static implicit operator TableReference(string tableCollectionName) => new TableReference { TableCollectionName = tableCollectionName };
    }

    [Serializable]
    public struct TableEntryReference
    {
        public string Key { get; private set; }
        public static implicit operator TableEntryReference(string key) => new TableEntryReference { Key = key };
    }
}

namespace UnityEngine.Localization.SmartFormat.PersistentVariables
{
    public interface IVariable { }
}

namespace UnityEngine.Localization
{
    [Serializable]
    public class LocalizedString
    {
        public LocalizedString() { }
        public LocalizedString(TableReference tableReference, TableEntryReference entryReference) => SetReference(tableReference, entryReference);

        public TableReference TableReference { get; set; }
        public TableEntryReference TableEntryReference { get; set; }
        public bool IsEmpty => string.IsNullOrEmpty(TableReference.TableCollectionName) || string.IsNullOrEmpty(TableEntryReference.Key);

        public void SetReference(TableReference table, TableEntryReference entry)
        {
            TableReference = table;
            TableEntryReference = entry;
        }

        public string GetLocalizedString() => TableEntryReference.Key ?? "";

        // Fills "{0}" from the arguments by position and "{name}" from any dictionary among them; other placeholders stay as they are.
        public string GetLocalizedString(params object[] arguments)
        {
            string format = GetLocalizedString();
            if (arguments == null || arguments.Length == 0 || !format.Contains('{')) return format;
            return Regex.Replace(format, @"\{(\w+)\}", m =>
            {
                string name = m.Groups[1].Value;
                if (int.TryParse(name, out int index) && index < arguments.Length && arguments[index] is not IDictionary) return Convert.ToString(arguments[index]);
                foreach (object argument in arguments)
                    if (argument is IDictionary dictionary && dictionary.Contains(name)) return Convert.ToString(dictionary[name]);
                return m.Value;
            });
        }
    }

    [Serializable]
    public struct LocaleIdentifier : IEquatable<LocaleIdentifier>
    {
        public LocaleIdentifier(string code) => Code = code;
        public string Code { get; }
        public bool Equals(LocaleIdentifier other) => Code == other.Code;
        public override bool Equals(object obj) => obj is LocaleIdentifier other && Equals(other);
        public override int GetHashCode() => Code?.GetHashCode() ?? 0;
        public static bool operator ==(LocaleIdentifier a, LocaleIdentifier b) => a.Equals(b);
        public static bool operator !=(LocaleIdentifier a, LocaleIdentifier b) => !a.Equals(b);
    }

    public class Locale
    {
        public LocaleIdentifier Identifier { get; set; }
        public string LocaleName { get; set; }
    }
}

namespace UnityEngine.Localization.Settings
{
    public class LocalesProvider
    {
        public List<Locale> Locales { get; } = new List<Locale>
        {
            new Locale { Identifier = new LocaleIdentifier("en"), LocaleName = "English" },
            new Locale { Identifier = new LocaleIdentifier("zh-Hans"), LocaleName = "Chinese (Simplified)" },
        };

        public Locale GetLocale(LocaleIdentifier id) => Locales.Find(locale => locale.Identifier == id);
    }

    public class LocalizationSettings
    {
        private static readonly LocalesProvider availableLocales = new LocalesProvider();
        /// <summary>
        /// Starts at the first locale with no startup selection; Unity chooses the starting locale
        /// through the project's startup locale selectors.
        /// </summary>
        private static Locale selectedLocale = availableLocales.Locales[0];

        public static event Action<Locale> SelectedLocaleChanged;
        public static LocalesProvider AvailableLocales => availableLocales;

        public static Locale SelectedLocale
        {
            get => selectedLocale;
            set
            {
                if (ReferenceEquals(selectedLocale, value)) return;
                selectedLocale = value;
                SelectedLocaleChanged?.Invoke(value);
            }
        }

        /// <summary>
        /// Not part of the public class: goes back to the first locale without raising
        /// SelectedLocaleChanged and drops every subscriber.
        /// </summary>
        internal static void Reset() { selectedLocale = availableLocales.Locales[0]; SelectedLocaleChanged = null; }
    }
}
