/*
 * Serves localized strings from a single lazily created instance, backed by an
 * ILocalizationDataProvider. SetProvider must be called first; until then GetString returns keys
 * unchanged. The provider supplies base strings and user-edited custom strings per language.
 * Custom strings override base ones, are changed through Update and Resume, and are written back
 * by SaveChanges before the provider or the language changes. Views bind to the indexer through
 * GetBinding. Each reload or edit raises PropertyChanged with an empty name, so WPF re-reads every
 * binding, including the indexer ones.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using Calririx.Common;
using System.Globalization;

namespace Calririx.GpxExplorer.Localization
{
    public class LocalizationManager : INotifyPropertyChanged
    {
        private LocalizationManager() { }

        IsoLanguageName language;
        ILocalizationDataProvider provider;
        IEnumerable<IsoLanguageName> availableLanguages;
        IDictionary<string, string> customStrings;
        IDictionary<string, string> strings;
        static LocalizationManager instance;


        private void LoadStrings()
        {
            if (provider == null)
            {
                strings = null;
            }
            else 
            {
                strings = provider.GetStrings(language);
                customStrings = provider.GetCustomStrings(language);
            }
            // An empty property name tells WPF that all properties changed. This refreshes every
            // "[key]" binding at once.
            OnPropertyChanged(string.Empty);
        }

        private string GetCurrentLanguage()
        {
            return System.Globalization.CultureInfo.CurrentUICulture.ThreeLetterISOLanguageName;
        }

        public IsoLanguageName Language 
        {
            get { return language; }
            set {
                // Edits are saved under the old language before switching. Otherwise they would be
                // stored against the new one.
                SaveChanges();
                SetLanguage(new IsoLanguageName((string)value));
                LoadStrings();
                OnPropertyChanged("Language");
            }
        }

        public IEnumerable<IsoLanguageName> AvailableLanguages { get { return availableLanguages; } }

        private void SetLanguage(IsoLanguageName isoLanguageName) 
        {
            if (provider != null)
            {
                // When the requested language isn't in the list, the provider maps it to its
                // nearest available language. With no provider, the language stays unchanged.
                if (availableLanguages != null && availableLanguages.Contains(isoLanguageName))
                    language = isoLanguageName;
                else
                    language = provider.GetNearestAvailableLanguage(isoLanguageName);
            }
        }

        public void SetProvider(ILocalizationDataProvider provider)
        {
            if (object.ReferenceEquals(provider, this.provider))
                return;

            if (provider == null)
                throw new ArgumentNullException("provider");

            SaveChanges();
            this.provider = provider;

            // The starting language comes from the UI culture's three-letter ISO name. On the
            // first call availableLanguages is still null, so GetNearestAvailableLanguage picks
            // the language.
            SetLanguage(new IsoLanguageName(GetCurrentLanguage()));
            availableLanguages = provider.GetAvailableLanguages().ToList();
            OnPropertyChanged("AvailableLanguages");

            LoadStrings();
        }

        /// <summary>
        /// Lookup order: an empty key gives a marker text; with no strings loaded, the key comes
        /// back; then the custom strings; then the base strings; and finally the key itself. If
        /// both dictionaries hold a key, the custom value wins.
        /// </summary>
        public string GetString(string key)
        {
            if (string.IsNullOrEmpty(key))
                return "Empty localization key!!";

            if (strings == null)
                return key;

            if (customStrings.ContainsKey(key))
             {
                return customStrings[key];
            }

            if (strings.ContainsKey(key))
            {
                return strings[key];
            }

            return key;
        }

        public void Update(string key, string newValue)
        {
            customStrings[key] = newValue;
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Removes the custom override, so the base string for the key shows again after the
        /// refresh.
        /// </summary>
        public void Resume(string key)
        {
            customStrings.Remove(key);
            OnPropertyChanged(string.Empty);
        }

        public void SaveChanges()
        {
            if (customStrings != null)
                provider.UpdateCustomStrings(language, customStrings);
        }

        public static LocalizationManager Instance
        {
            get
            {
                if (instance == null)
                    instance = new LocalizationManager();
                return instance;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public Binding GetBinding(string key)
        {
            // The "[key]" path binds to this class's indexer, which calls GetString. For example,
            // key "unset" becomes the path "[unset]".
            return new Binding("[" + key + "]") { Source = this };
        }

        public string this[string key]
        {
            get { return GetString(key); }
        }
    }
}
