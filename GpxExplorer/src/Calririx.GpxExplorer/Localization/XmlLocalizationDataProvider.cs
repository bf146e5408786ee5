/*
 * Loads localization strings from XML files named after a language, looked up first as application
 * resources under Localization/ relative to the base URI and then as files in the Localization
 * folder beside the executable. GetStrings merges the requested language, then "ENG", then "CES",
 * following each file's baseLanguage chain, and the first value found for a key wins. One shared
 * list of loaded languages keeps any file from being read twice and ends cycles in the chain.
 * Custom strings live only in memory, and updating them can export a merged XML document to the
 * clipboard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using System.IO;
using System.Windows.Markup;
using System.Windows.Resources;

namespace Calririx.GpxExplorer.Localization
{
	public class XmlLocalizationDataProvider : ILocalizationDataProvider
	{
		private Uri baseUri;

		/// <summary>
		/// Replaced whole by UpdateCustomStrings; GetCustomStrings returns this same instance
		/// whatever language is asked for.
		/// </summary>
		private IDictionary<string, string> customStrings = new Dictionary<string,string>();

		public XmlLocalizationDataProvider(Uri baseUri)
		{
			this.baseUri = baseUri;
		}

		public IDictionary<string, string> GetStrings(IsoLanguageName ISOLanguageName)
		{
			// Keys ignore case, so "Title" and "title" count as one entry.
			Dictionary<string, string> strings = new Dictionary<string,string>(StringComparer.InvariantCultureIgnoreCase);
			List<IsoLanguageName> loaded = new List<IsoLanguageName>();

			// The order sets priority: the requested language fills keys first, and "ENG" and
			// "CES" only supply keys still missing.
			LoadLocFile(ISOLanguageName, strings, loaded);
			LoadLocFile(new IsoLanguageName("ENG"), strings, loaded);
			LoadLocFile(new IsoLanguageName("CES"), strings, loaded);

			return strings;
		}

		private void LoadLocFile(IsoLanguageName ISOLanguageName, Dictionary<string, string> strings, List<IsoLanguageName> loaded)
		{
			IsoLanguageName currentLoad = ISOLanguageName;
			// Follows baseLanguage links until a language is already loaded or has no file.
			while(true)
			{
				if(loaded.Contains(currentLoad))
					return;

				Stream stream = GetStream(currentLoad);
				if (stream == null)
					return;

				// Marked before parsing, so a file naming itself as its base ends the loop on the
				// next pass.
				loaded.Add(currentLoad);
				// The base language is upper-cased before it becomes the next language to load.
				using(stream)
					currentLoad = new IsoLanguageName(ParseXml(stream, strings).ToUpper());
			}
		}

		private string ParseXml(Stream stream, Dictionary<string, string> strings)
		{
			XDocument document = XDocument.Load(stream);
			XElement root = document.Root;
			// A different root element adds no strings and ends the chain.
			if(root.Name != "LocalizationData")
				return string.Empty;

			XAttribute baseLanguage = root.Attribute("baseLanguage");

			var locStrings = root.Elements("LocalizationStrings").Elements("s");
			foreach(var loc in locStrings)
			{
				XAttribute n = loc.Attribute("n");
				// Existing keys are kept, so earlier languages override later ones; `s` elements
				// without an `n` attribute are skipped.
				if(n != null && !strings.ContainsKey(n.Value))
					strings[n.Value] = loc.Value;
			}

			if(baseLanguage == null)
				return string.Empty;

			return baseLanguage.Value;
		}

		private Stream GetStream(IsoLanguageName ISOLanguageName)
		{
			string fileName = (string)ISOLanguageName + ".xml";

			Uri uri = new Uri(baseUri, new Uri(@"Localization/" + fileName, UriKind.Relative));
			StreamResourceInfo resourceInfo = null;
			try
			{
				// An IOException here only means the resource is absent, so the disk is tried
				// next.
				resourceInfo = Application.GetResourceStream(uri);
			}
			catch(IOException)
			{
				//Not in the build: WPF throws instead of returning null
			}
			if(resourceInfo != null)
				return resourceInfo.Stream;

			string baseDir = AppDomain.CurrentDomain.BaseDirectory;
			string path = Path.Combine(baseDir, @"Localization\" + fileName);
			// The caller owns the returned stream; LoadLocFile disposes it.
			if (File.Exists(path))
				return new FileStream(path, FileMode.Open, FileAccess.Read);

			return null;
		}

		public IDictionary<string, string> GetCustomStrings(IsoLanguageName ISOLanguageName)
		{
			return customStrings;
		}

		public void UpdateCustomStrings(IsoLanguageName ISOLanguageName, IDictionary<string, string> strings)
		{
			customStrings = strings;

			HashSet<string> keys = new HashSet<string>();
			XDocument doc = new XDocument();
			XElement root = new XElement("LocalizationData");
			XElement locStrings = new XElement("LocalizationStrings");

			// Custom strings come first, so the key set lets them override the values freshly
			// loaded from files.
			foreach(var kvp in customStrings.Concat(GetStrings(ISOLanguageName)))
			{
				if(!keys.Contains(kvp.Key))
				{
					keys.Add(kvp.Key);
					XElement s = new XElement("s");
					s.SetAttributeValue("n", kvp.Key);
					s.Add(kvp.Value);
					locStrings.Add(s);
				}
			}

			root.Add(locStrings);
			doc.Add(root);
			// With no custom strings, nothing is shown and the built document is discarded.
			if(customStrings.Count != 0 && MessageBox.Show("Došlo ke změně lokalizačních textů. Chcete exportovat všechny lokalizační text do schránky? V opačném případě budou změny ztraceny.", "", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
			{
				Clipboard.SetText(doc.ToString());
				MessageBox.Show("Lokalizační data byly vloženy do schránky (Clipboard)");
			}
		}

		public IsoLanguageName GetNearestAvailableLanguage(IsoLanguageName language)
		{
			List<IsoLanguageName> availableLanguages = GetAvailableLanguages().ToList();
			if (availableLanguages.Contains(language))
				return language; //All ok -> language localization exists

			// Any language not listed falls back to "ENG".
			return new IsoLanguageName("ENG");
		}

		public IEnumerable<IsoLanguageName> GetAvailableLanguages()
		{
			Uri uri = new Uri(baseUri, new Uri("Localization/AvailableLanguages.txt", UriKind.Relative));
			StreamResourceInfo resourceInfo = Application.GetResourceStream(uri);
			if (resourceInfo != null)
			{
				string content;
				using(StreamReader sr = new StreamReader(resourceInfo.Stream))
					content = sr.ReadToEnd();
				// The resource is one semicolon-separated list, and each piece becomes a language.
				string[] available = content.Split(';');
				return from n in available
				       let  language = new IsoLanguageName(n)
				       select language;
			}

			return null;
		}
	}
}
