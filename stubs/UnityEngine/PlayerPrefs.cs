// Stand-in for UnityEngine's PlayerPrefs (Unity is not available here): kept in one file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	/// <summary>
	/// Keeps ints and strings in one JSON file and writes it on every set or delete, whereas Unity
	/// writes preferences only on Save or when the application quits.
	/// </summary>
	public static class PlayerPrefs
	{
		class Data
		{
			public Dictionary<string, int> ints = new Dictionary<string, int>();
			public Dictionary<string, string> strings = new Dictionary<string, string>();
		}

		static Data _data;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

		static Data data
		{
			get
			{
				if (_data == null)
					_data = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Data>(File.ReadAllText(FilePath)) : new Data();
				return _data;
			}
		}

		// the host calls this after changing persistentDataPath: the next access reloads
		public static void ResetForHost() { _data = null; }

		static void Remove(string key)
		{
			data.ints.Remove(key);
			data.strings.Remove(key);
		}

		public static void SetInt(string key, int value) { Remove(key); data.ints[key] = value; Save(); }
		public static void SetString(string key, string value) { Remove(key); data.strings[key] = value; Save(); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			int v;
			return data.ints.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string v;
			return data.strings.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void DeleteKey(string key) { Remove(key); Save(); }
		public static void DeleteAll() { _data = new Data(); Save(); }

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(data, Formatting.Indented));
		}
	}
}
