// Stand-in for an ad network's SDK: the object that "plays" the ad shown by Advertisement.
using UnityEngine;

namespace Ads
{
	public class AdPlayer : MonoBehaviour
	{
		public static AdPlayer playing { get; private set; }

		string _placementId;
		ShowOptions _options;
		float _endTime;

		public static void Play(string placementId, ShowOptions options)
		{
			var go = new GameObject("Ad " + placementId);
			DontDestroyOnLoad(go);
			playing = go.AddComponent<AdPlayer>();
			playing._placementId = placementId;
			playing._options = options;
			playing._endTime = Time.unscaledTime + Advertisement.adLength;
		}

		void Update()
		{
			if (Time.unscaledTime < _endTime)
				return;
			Debug.Log("Ads: " + _placementId + " finished");
			playing = null;
			Destroy(gameObject);
			// Always reports Finished after adLength seconds, while Unity Ads can also report
			// Skipped or Failed.
			if (_options != null && _options.resultCallback != null)
				_options.resultCallback(ShowResult.Finished);
		}
	}
}
