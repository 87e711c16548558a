using System;
using UnityEngine;
using Ads;

/// <summary>
/// Rewarded videos and interstitials from the ad network, within the limits GameSave keeps.
/// </summary>
public class ADManager : MonoBehaviour
{
	public static ADManager inst { get; private set; }

	const string kVideoPlacement = "rewardedVideo";
	const string kInterstitialPlacement = "video";

	void Awake()
	{
		if (inst != null)
			return;

		inst = this;
	}

	/// <summary>
	/// False when no video can be shown (the hourly limit is used up or the network has none). onComplete
	/// runs only for a video watched to the end.
	/// </summary>
	public bool ShowRewardedVideo(Action onComplete)
	{
		bool isReady = GameSave.inst.CanWatchVideoAd() && Advertisement.IsReady(kVideoPlacement);
		GameAnalytics.SendShowAd(isReady ? 1 : 0, "video");
		if (!isReady)
			return false;

		Advertisement.Show(kVideoPlacement, new ShowOptions { resultCallback = result =>
		{
			if (result != ShowResult.Finished)
				return;

			GameSave.inst.OnWatchVidioAd();
			GameAnalytics.SendAdEarn(1, "video");
			if (onComplete != null)
				onComplete();
		}});
		return true;
	}

	/// <summary>
	/// False when no interstitial can be shown. The caller records the watch; onComplete runs when the ad ends.
	/// </summary>
	public bool ShowInterstitial(Action onComplete)
	{
		bool isReady = GameSave.inst.CanWatchInterstitialAd() && Advertisement.IsReady(kInterstitialPlacement);
		GameAnalytics.SendShowAd(isReady ? 1 : 0, "interstitial");
		if (!isReady)
			return false;

		int level = GameSave.inst.currentLevel + 1;
		GameAnalytics.SendInterstitialAdStart(level);
		Advertisement.Show(kInterstitialPlacement, new ShowOptions { resultCallback = result =>
		{
			GameAnalytics.SendInterstitialAdComplete(level);
			if (onComplete != null)
				onComplete();
		}});
		return true;
	}
}
