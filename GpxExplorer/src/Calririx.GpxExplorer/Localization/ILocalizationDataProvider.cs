/*
 * Declares a provider of key-to-text dictionaries for each IsoLanguageName. It has getters for the
 * base set and the custom set, a method that replaces the custom set for a language, a method that
 * maps a requested language to another IsoLanguageName, and an enumeration of the languages
 * offered.
 */
namespace Calririx.GpxExplorer.Localization {
    
    
    /// <summary>
    /// ILocalizationDataProvider
    /// </summary>
    public interface ILocalizationDataProvider {
        
        System.Collections.Generic.IDictionary<string, string> GetStrings(Calririx.GpxExplorer.Localization.IsoLanguageName language);
        
        System.Collections.Generic.IDictionary<string, string> GetCustomStrings(Calririx.GpxExplorer.Localization.IsoLanguageName language);
        
        void UpdateCustomStrings(Calririx.GpxExplorer.Localization.IsoLanguageName language, System.Collections.Generic.IDictionary<string, string> strings);
        
        Calririx.GpxExplorer.Localization.IsoLanguageName GetNearestAvailableLanguage(Calririx.GpxExplorer.Localization.IsoLanguageName language);
        
        System.Collections.Generic.IEnumerable<Calririx.GpxExplorer.Localization.IsoLanguageName> GetAvailableLanguages();
    }
}
