// Stand-in for the Flurry Analytics plug-in: sessions and events are written to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace FlurryAnalytics
{
	public class Flurry : MonoBehaviour
	{
		static Flurry _instance;

		// made on first use, on its own object that outlives scene loads
		public static Flurry Instance
		{
			get
			{
				if (_instance == null)
				{
					var go = new GameObject("Flurry");
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<Flurry>();
				}
				return _instance;
			}
		}

		public void StartSession(string iOSApiKey, string androidApiKey)
		{
			Debug.Log("Flurry: session " + androidApiKey);
		}

		public EventRecordStatus LogEvent(string eventName)
		{
			Debug.Log("Flurry: " + eventName);
			return EventRecordStatus.Recorded;
		}

		public EventRecordStatus LogEvent(string eventName, Dictionary<string, object> parameters)
		{
			Debug.Log("Flurry: " + eventName + " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}");
			return EventRecordStatus.Recorded;
		}
	}
}
