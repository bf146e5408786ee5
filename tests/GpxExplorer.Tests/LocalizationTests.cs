/*
 * Tests the localization manager against an in-memory provider, the language name type, and the
 * shipped English and Czech string files. The manager is one shared instance, so each manager test
 * first calls SetProvider and sets Language, and nothing from an earlier test carries over. The
 * resource test reads the compiled WPF resources of the application assembly. It parses each
 * language file through the provider's private ParseXml, called by reflection, and checks the
 * result against keys pulled from the application source by regular expressions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;
using Calririx.GpxExplorer.Localization;
using Calririx.GpxExplorer.ViewModel;
using Xunit;

namespace Calririx.GpxExplorer.Tests
{
    public class LocalizationManagerTests
    {
        /// <summary>
        /// Serves string tables from Strings, keyed by the upper-case language code. One custom
        /// table serves every language. Each language whose custom strings are saved is recorded,
        /// so a test can see which language an edit was saved under.
        /// </summary>
        class FakeProvider : ILocalizationDataProvider
        {
            public Dictionary<string, Dictionary<string, string>> Strings = new Dictionary<string, Dictionary<string, string>>();
            public Dictionary<string, string> Custom = new Dictionary<string, string>();
            public List<string> SavedLanguages = new List<string>();

            /// <summary>
            /// Indexing throws KeyNotFoundException for a language that has no table in Strings.
            /// </summary>
            public IDictionary<string, string> GetStrings(IsoLanguageName language) { return Strings[(string)language]; }
            public IDictionary<string, string> GetCustomStrings(IsoLanguageName language) { return Custom; }
            public void UpdateCustomStrings(IsoLanguageName language, IDictionary<string, string> strings) { SavedLanguages.Add((string)language); }
            public IsoLanguageName GetNearestAvailableLanguage(IsoLanguageName language)
            {
                // A language without a table falls back to ENG; for example "deu" gives ENG, which
                // the second test expects to read back from Language.
                return Strings.ContainsKey((string)language) ? language : new IsoLanguageName("ENG");
            }
            public IEnumerable<IsoLanguageName> GetAvailableLanguages() { return Strings.Keys.Select(k => new IsoLanguageName(k)); }
        }

        /// <summary>
        /// ENG has both keys and CES has only "yes". Each call gives fresh tables and an empty save
        /// history.
        /// </summary>
        static FakeProvider Provider()
        {
            var provider = new FakeProvider();
            provider.Strings["ENG"] = new Dictionary<string, string> { { "yes", "Yes" }, { "no", "No" } };
            provider.Strings["CES"] = new Dictionary<string, string> { { "yes", "Ano" } };
            return provider;
        }

        [Fact]
        public void GetStringPrefersTheCustomStringThenTheStringThenTheKey()
        {
            var provider = Provider();
            provider.Custom["no"] = "Nope";
            // Instance is shared across tests, so the provider and language are set here before
            // anything is read.
            var manager = LocalizationManager.Instance;
            manager.SetProvider(provider);
            manager.Language = new IsoLanguageName("ENG");

            Assert.Equal("Yes", manager["yes"]);
            Assert.Equal("Nope", manager.GetString("no"));
            // A key found in neither table comes back as the key itself.
            Assert.Equal("missingKey", manager.GetString("missingKey"));

            // After Resume("no") the custom "Nope" no longer wins, and the table's "No" is
            // returned.
            manager.Resume("no");
            Assert.Equal("No", manager.GetString("no"));
        }

        [Fact]
        public void LanguageSwitchesTheStringsAndFallsBackToTheNearestAvailableLanguage()
        {
            var manager = LocalizationManager.Instance;
            manager.SetProvider(Provider());
            var changed = new List<string>();
            manager.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // Lower-case "ces" is accepted and reads back as "CES", because the cast to string
            // upper-cases the name, as the equality test below shows.
            manager.Language = new IsoLanguageName("ces");
            Assert.Equal("Ano", manager.GetString("yes"));
            Assert.Equal("CES", (string)manager.Language);
            Assert.Contains("Language", changed);

            // There is no table for "deu", so the provider's fallback gives ENG and the English
            // strings.
            manager.Language = new IsoLanguageName("deu");
            Assert.Equal(new IsoLanguageName("ENG"), manager.Language);
            Assert.Equal("Yes", manager.GetString("yes"));
        }

        [Fact]
        public void EditedStringsAreSavedUnderTheLanguageAndProviderTheyWereEditedIn()
        {
            var first = Provider();
            var manager = LocalizationManager.Instance;
            manager.SetProvider(first);
            manager.Language = new IsoLanguageName("ENG");
            manager.Update("yes", "Yeah");

            // The edit made under ENG is saved under ENG when the language changes, not under the
            // new CES.
            manager.Language = new IsoLanguageName("CES");
            Assert.Equal("ENG", first.SavedLanguages.Last());

            var second = Provider();
            // Replacing the provider saves through the old provider, under the current CES. The
            // new provider has saved nothing.
            manager.SetProvider(second);
            Assert.Equal("CES", first.SavedLanguages.Last());
            Assert.Empty(second.SavedLanguages);
        }
    }

    public class IsoLanguageNameTests
    {
        [Fact]
        public void EqualityIgnoresTheCaseTheCultureAndTheFilesUse()
        {
            // Culture codes come in lower case and file names in upper case. Both must compare and
            // hash alike, so either one works as a dictionary key or in Contains.
            var fromCulture = new IsoLanguageName("ces");
            var fromFiles = new IsoLanguageName("CES");

            Assert.Equal(fromFiles, fromCulture);
            Assert.Equal(fromFiles.GetHashCode(), fromCulture.GetHashCode());
            Assert.Contains(fromCulture, new List<IsoLanguageName> { new IsoLanguageName("ENG"), fromFiles });
            Assert.NotEqual(new IsoLanguageName("ENG"), fromFiles);
            Assert.Equal("CES.xml", (string)fromCulture + ".xml");
            // The default value holds no name, so it is not valid and is equal to no real
            // language.
            Assert.False(default(IsoLanguageName).IsValid);
            Assert.NotEqual(default(IsoLanguageName), fromFiles);
        }
    }

    public class LocalizationResourcesTests
    {
        /// <summary>
        /// Opens the "&lt;assembly name&gt;.g.resources" manifest stream and maps each resource
        /// path to its stream. The lookups below use paths such as "localization/eng.xml".
        /// </summary>
        static Dictionary<string, Stream> ReadWpfResources()
        {
            var assembly = typeof(XmlLocalizationDataProvider).Assembly;
            var result = new Dictionary<string, Stream>();
            using (var reader = new ResourceReader(assembly.GetManifestResourceStream(assembly.GetName().Name + ".g.resources")))
            {
                foreach (DictionaryEntry entry in reader)
                    result[(string)entry.Key] = (Stream)entry.Value;
            }
            return result;
        }

        /// <summary>
        /// Climbs up from the test output directory until a parent holds a GpxExplorer folder; if
        /// none does, dir becomes null and the loop throws. It then scans every .cs and .xaml file
        /// below that folder. The first pattern takes the literal key in GetString("key") or
        /// GetBinding("key"). The second takes the key from markup such as {l:Loc key} or
        /// {l:LocExtension Key=key}.
        /// </summary>
        static IEnumerable<string> KeysTheCodeAsksFor()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "GpxExplorer")))
                dir = dir.Parent;
            var patterns = new[]
            {
                new Regex(@"(?:GetString|GetBinding)\(""([^""]+)""\)"),
                new Regex(@"\{\w+:Loc(?:Extension)?\s+(?:Key=)?([\w.]+)")
            };
            // Keys built at run time are not matched by the patterns, so "graph" plus each
            // TrackPointAttribute member name is added first; a member X gives "graphX".
            var keys = new HashSet<string>(Enum.GetNames(typeof(TrackPointAttribute)).Select(a => "graph" + a));
            foreach (var file in Directory.GetFiles(Path.Combine(dir.FullName, "GpxExplorer"), "*.*", SearchOption.AllDirectories)
                         .Where(f => f.EndsWith(".cs") || f.EndsWith(".xaml")))
            {
                string text = File.ReadAllText(file);
                foreach (var pattern in patterns)
                    foreach (Match m in pattern.Matches(text))
                        keys.Add(m.Groups[1].Value);
            }
            return keys;
        }

        [Fact]
        public void EnglishAndCzechShipWithEveryKeyTheCodeAsksFor()
        {
            var resources = ReadWpfResources();
            var parseXml = typeof(XmlLocalizationDataProvider).GetMethod("ParseXml", BindingFlags.NonPublic | BindingFlags.Instance);
            // The provider is built with null only to be the receiver of the private ParseXml
            // call.
            var provider = new XmlLocalizationDataProvider(null);
            var keys = KeysTheCodeAsksFor().ToList();
            // These two known keys must be found, so a wrong path or a broken pattern fails here
            // instead of passing with an empty key set.
            Assert.Contains("questionUseGcGpx", keys);
            Assert.Contains("mainWindowTitle", keys);

            // The file lists the language names separated by ';'.
            var languages = new StreamReader(resources["localization/availablelanguages.txt"]).ReadToEnd().Split(';')
                .Select(n => new IsoLanguageName(n)).ToList();
            Assert.Contains(new IsoLanguageName("ENG"), languages);
            Assert.Contains(new IsoLanguageName("CES"), languages);

            foreach (var language in new[] { "eng", "ces" })
            {
                // The comparer ignores case, so keys that differ from the code only in case still
                // count as present.
                var strings = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
                parseXml.Invoke(provider, new object[] { resources["localization/" + language + ".xml"], strings });
                // Comparing with an empty array makes a failure list every key that is missing or
                // blank.
                Assert.Equal(new string[0], keys.Where(k => !strings.ContainsKey(k) || string.IsNullOrWhiteSpace(strings[k])).ToArray());
            }
        }
    }
}
