// Stand-in for an ad network's SDK (Unity Ads shape): always has an ad, watched to the end after a short while.
using UnityEngine;

namespace Ads
{
	public static class Advertisement
	{
		// how long an ad "plays", in seconds of real time
		public const float adLength = 2f;

		public static bool isShowing { get { return AdPlayer.playing != null; } }

		public static bool IsReady(string placementId)
		{
			return !isShowing;
		}

		public static void Show(string placementId, ShowOptions options)
		{
			Debug.Log("Ads: show " + placementId);
			AdPlayer.Play(placementId, options);
		}
	}
}
