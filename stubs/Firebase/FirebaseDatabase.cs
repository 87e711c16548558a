// Stand-in for the Firebase Realtime Database: one in-memory tree for the whole process, with value listeners.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Firebase.Database
{
	public class FirebaseDatabase
	{
		static FirebaseDatabase _default = new FirebaseDatabase();

		public static FirebaseDatabase DefaultInstance { get { return _default; } }

		// tests start from the data file's database
		public static void ResetForHost()
		{
			_default = new FirebaseDatabase();
		}

		// the tree starts with what the other players wrote: the data file FirebaseData in Resources
		Dictionary<string, object> _root = Parse(JObject.Parse(UnityEngine.Resources.Load<UnityEngine.TextAsset>("FirebaseData").text));

		static Dictionary<string, object> Parse(JObject json)
		{
			var map = new Dictionary<string, object>();
			foreach (var p in json.Properties())
				map[p.Name] = p.Value is JObject ? Parse((JObject)p.Value) : ((JValue)p.Value).Value;
			return map;
		}
		List<KeyValuePair<Query, EventHandler<ValueChangedEventArgs>>> _listeners = new List<KeyValuePair<Query, EventHandler<ValueChangedEventArgs>>>();

		public DatabaseReference RootReference { get { return new DatabaseReference(this, new string[0]); } }

		internal static string[] Split(string path)
		{
			return path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
		}

		// maps become Dictionary<string, object>, so readers never share the tree's own nodes
		static object Copy(object value)
		{
			var map = value as System.Collections.IDictionary;
			if (map == null)
				return value;
			var copy = new Dictionary<string, object>();
			foreach (System.Collections.DictionaryEntry e in map)
				copy[(string)e.Key] = Copy(e.Value);
			return copy;
		}

		internal object Get(string[] path)
		{
			object node = _root;
			foreach (var key in path)
			{
				var map = node as Dictionary<string, object>;
				if (map == null || !map.TryGetValue(key, out node))
					return null;
			}
			return Copy(node);
		}

		internal void Set(string[] path, object value)
		{
			var map = _root;
			for (int i = 0; i < path.Length - 1; i++)
			{
				object next;
				if (!map.TryGetValue(path[i], out next) || !(next is Dictionary<string, object>))
					map[path[i]] = next = new Dictionary<string, object>();
				map = (Dictionary<string, object>)next;
			}
			if (value == null)
				map.Remove(path[path.Length - 1]);
			else
				map[path[path.Length - 1]] = Copy(value);
		}

		internal void Listen(Query query, EventHandler<ValueChangedEventArgs> handler)
		{
			_listeners.Add(new KeyValuePair<Query, EventHandler<ValueChangedEventArgs>>(query, handler));
			handler(query, new ValueChangedEventArgs(query.Snapshot()));
		}

		internal void Unlisten(Query query, EventHandler<ValueChangedEventArgs> handler)
		{
			_listeners.RemoveAll(l => l.Key == query && l.Value == handler);
		}

		// listeners on, above or below a written path hear of it; a query with EqualTo watches only that child
		internal void Changed(List<string[]> written)
		{
			foreach (var l in _listeners.ToArray())
			{
				var watched = l.Key.equalTo == null ? l.Key.path : l.Key.path.Concat(new[] { l.Key.equalTo }).ToArray();
				foreach (var path in written)
				{
					if (Overlap(watched, path))
					{
						l.Value(l.Key, new ValueChangedEventArgs(l.Key.Snapshot()));
						break;
					}
				}
			}
		}

		static bool Overlap(string[] a, string[] b)
		{
			for (int i = 0; i < a.Length && i < b.Length; i++)
				if (a[i] != b[i])
					return false;
			return true;
		}
	}
}
