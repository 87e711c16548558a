// Stand-in for I2 Localization's LocalizationManager: the terms come from Resources/I2Terms.csv
// (a header "Key,<language>,..." and one line per term); the chosen language is kept in PlayerPrefs, as I2 does.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		static List<string> _languages;
		static Dictionary<string, TermData> _terms;

		static void Load()
		{
			if (_terms != null)
				return;
			_terms = new Dictionary<string, TermData>();
			var lines = Resources.Load<TextAsset>("I2Terms").text.Split('\n');
			var header = SplitCsv(lines[0]);
			_languages = header.GetRange(1, header.Count - 1);
			for (int i = 1; i < lines.Length; i++)
			{
				if (lines[i].Trim().Length == 0)
					continue;
				var fields = SplitCsv(lines[i]);
				_terms[fields[0]] = new TermData { Languages = fields.GetRange(1, fields.Count - 1).ToArray() };
			}
		}

		// fields split at commas; a quoted field may hold commas and doubled quotes
		static List<string> SplitCsv(string line)
		{
			var fields = new List<string>();
			var field = new StringBuilder();
			bool quoted = false;
			line = line.TrimEnd('\r');
			for (int i = 0; i < line.Length; i++)
			{
				char c = line[i];
				if (quoted && c == '"' && i + 1 < line.Length && line[i + 1] == '"')
					field.Append(line[++i]);
				else if (c == '"')
					quoted = !quoted;
				else if (c == ',' && !quoted)
				{
					fields.Add(field.ToString());
					field.Length = 0;
				}
				else
					field.Append(c);
			}
			fields.Add(field.ToString());
			return fields;
		}

		public static List<string> GetAllLanguages()
		{
			Load();
			return new List<string>(_languages);
		}

		// the language last chosen, else the system's when there are terms for it, else the first
		public static string CurrentLanguage
		{
			get
			{
				Load();
				string language = PlayerPrefs.GetString("I2 Language", string.Empty);
				if (_languages.Contains(language))
					return language;
				language = Application.systemLanguage.ToString();
				return _languages.Contains(language) ? language : _languages[0];
			}
			set
			{
				// an unknown language is ignored
				if (value == CurrentLanguage || !_languages.Contains(value))
					return;
				PlayerPrefs.SetString("I2 Language", value);
				foreach (var localize in Object.FindObjectsOfType<Localize>())
					localize.OnLocalize();
			}
		}

		public static TermData GetTermData(string term)
		{
			Load();
			TermData data;
			_terms.TryGetValue(term, out data);
			return data;
		}

		// null for an unknown term
		public static string GetTermTranslation(string term)
		{
			var data = GetTermData(term);
			if (data == null)
				return null;
			int index = _languages.IndexOf(CurrentLanguage);
			return index < data.Languages.Length ? data.Languages[index] : null;
		}
	}
}
