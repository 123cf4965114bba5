// Stand-in for I2 Localization's LocalizationManager (I2.Loc): a working replacement that reads the
// terms from Resources/I2Languages.csv beside the program (header "Key,<language>,<language>...").
// CurrentLanguage is the first language until one is set; like the plug-in it is remembered in the
// "I2 Language" pref, and every set raises OnLocalizeEvent so texts are rebuilt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		const string languagePrefKey = "I2 Language";

		public delegate void OnLocalizeCallback();
		public static event OnLocalizeCallback OnLocalizeEvent;

		static List<string> languages;
		static Dictionary<string, string[]> terms;

		public static string CurrentLanguage
		{
			get
			{
				Load();
				string saved = PlayerPrefs.GetString(languagePrefKey, "");
				return languages.Contains(saved) ? saved : languages[0];
			}
			set
			{
				Load();
				string language = FindLanguage(value, true);
				if (language == null)
				{
					Debug.Log("LocalizationManager: no language " + value);
					return;
				}
				PlayerPrefs.SetString(languagePrefKey, language);
				if (OnLocalizeEvent != null)
					OnLocalizeEvent();
			}
		}

		/// <summary>Whether the table has that language. With allowDiscardingRegion, a region in
		/// brackets or after a dash is ignored ("English (Canada)" finds "English").</summary>
		public static bool HasLanguage(string language, bool allowDiscardingRegion, bool initialize)
		{
			Load();
			return FindLanguage(language, allowDiscardingRegion) != null;
		}

		/// <summary>The term's text in the current language (the first language's text where that cell
		/// is empty), or null for an unknown term. No language here is right-to-left, so the RTL
		/// arguments change nothing.</summary>
		public static string GetTermTranslation(string term, bool fixForRTL, int maxLineLengthForRTL)
		{
			Load();
			string[] row;
			if (term == null || !terms.TryGetValue(term, out row))
			{
				Debug.Log("LocalizationManager: missing term " + term);
				return null;
			}
			string text = row[languages.IndexOf(CurrentLanguage)];
			return text.Length > 0 ? text : row[0];
		}

		/// <summary>Stand-in only (host, between runs): drops every listener of OnLocalizeEvent.</summary>
		public static void HostReset()
		{
			OnLocalizeEvent = null;
		}

		static string FindLanguage(string language, bool allowDiscardingRegion)
		{
			if (string.IsNullOrEmpty(language))
				return null;
			foreach (string known in languages)
				if (string.Equals(known, language, StringComparison.OrdinalIgnoreCase))
					return known;
			if (allowDiscardingRegion)
			{
				string wanted = WithoutRegion(language);
				foreach (string known in languages)
					if (string.Equals(WithoutRegion(known), wanted, StringComparison.OrdinalIgnoreCase))
						return known;
			}
			return null;
		}

		static string WithoutRegion(string language)
		{
			int end = language.IndexOfAny(new[] { '(', '[', '-' });
			return (end < 0 ? language : language.Substring(0, end)).Trim();
		}

		static void Load()
		{
			if (terms != null)
				return;
			string path = Path.Combine(AppContext.BaseDirectory, "Resources", "I2Languages.csv");
			List<List<string>> rows = ParseCsv(File.ReadAllText(path, Encoding.UTF8));
			if (rows.Count == 0 || rows[0].Count < 2)
				throw new InvalidDataException(path + " needs a header: Key, then one column a language");

			var loadedLanguages = rows[0].GetRange(1, rows[0].Count - 1);
			var loadedTerms = new Dictionary<string, string[]>();
			for (int i = 1; i < rows.Count; i++)
			{
				List<string> row = rows[i];
				if (row[0].Length == 0)
					continue;
				var texts = new string[loadedLanguages.Count];
				for (int j = 0; j < texts.Length; j++)
					texts[j] = j + 1 < row.Count ? row[j + 1] : "";
				loadedTerms[row[0]] = texts;
			}
			languages = loadedLanguages;
			terms = loadedTerms;
		}

		/// <summary>RFC 4180 rows: fields split by commas; a quoted field may hold commas, line breaks
		/// and doubled quotes.</summary>
		static List<List<string>> ParseCsv(string csv)
		{
			var rows = new List<List<string>>();
			var row = new List<string>();
			var field = new StringBuilder();
			bool inQuotes = false;
			int i = csv.Length > 0 && csv[0] == '\uFEFF' ? 1 : 0;
			for (; i < csv.Length; i++)
			{
				char c = csv[i];
				if (inQuotes)
				{
					if (c != '"')
						field.Append(c);
					else if (i + 1 < csv.Length && csv[i + 1] == '"')
						field.Append(csv[++i]);
					else
						inQuotes = false;
				}
				else if (c == '"')
					inQuotes = true;
				else if (c == ',')
				{
					row.Add(field.ToString());
					field.Clear();
				}
				else if (c == '\r' || c == '\n')
				{
					if (c == '\r' && i + 1 < csv.Length && csv[i + 1] == '\n')
						i++;
					row.Add(field.ToString());
					field.Clear();
					rows.Add(row);
					row = new List<string>();
				}
				else
					field.Append(c);
			}
			if (field.Length > 0 || row.Count > 0)
			{
				row.Add(field.ToString());
				rows.Add(row);
			}
			return rows;
		}
	}
}
