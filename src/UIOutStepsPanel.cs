/*
 * Panel shown when a level runs out of steps. The player can buy extra steps with coins, watch a
 * rewarded video for steps, or close and lose. Closing hides this panel and the player panel, then
 * schedules the field spill and the summary panel with their configured delays, and may show an
 * interstitial ad. The _adWatching flag is set after a finished video; while it is set, the video
 * button stays hidden on later shows.
 */
using UnityEngine;

public class UIOutStepsPanel : UIBasePanel 
{
	public UnityEngine.UI.Text textCount;
	public UnityEngine.UI.Text textPrice;
	public UnityEngine.UI.Text textGoalsPercent;
	public GameObject btnAd;

	private bool _adWatching;

	public void OnBuyStepsClick()
	{
		// When the steps cannot be added, the coin shop is queued instead and this panel stays
		// open.
		if (Level.current.TryAddSteps())
		{
			HideAll ();
		}
		else
		{
			UICoinsShopPanel.current.ShowQueue ();
		}
	}

	public void OnClickClose()
	{		
		HideAll ();
        
		GameSfx.SpillField();
		ProcessDelay.Cell(GameObject.FindObjectOfType<Match3.Match3Logic>().SpillField, Params.inst.spillFieldDelay);

		ProcessDelay.Cell(GameUI.current.SummaryPanel.Show, Params.inst.summaryShowDelay);

		// An interstitial is considered only when the save allows one and no in-app purchase flag
		// is stored. It then needs at least interstitialLoseCan failures in total, and after that
		// every interstitialLoseRest-th failure, or every failure when that value is zero or less.
		// With 3 and 2, failure 3 is skipped because 3 % 2 is 1, while 4, 6 and 8 qualify.
		if (GameSave.inst.CanWatchInterstitialAd () && !GameSave.GetData("InAppPurchase", false)) {
			int countFail = GameSave.inst.GetCountFailAllLevel ();
			if (countFail >= Params.inst.interstitialLoseCan) {
				if (Params.inst.interstitialLoseRest <= 0 || countFail % Params.inst.interstitialLoseRest == 0) {
					if (ADManager.inst && ADManager.inst.ShowInterstitial (null)) {
						// Only an interstitial that actually started is recorded.
						GameSave.inst.OnWatchInterstitialAd ();
					}
				}
			}
		}
	}

	protected override void OnKeyBack() 
	{
		OnClickClose ();
	}

	private void HideAll() 
	{
		if (UIPlayerPanel.current) {
            UIPlayerPanel.current.Hide();
        }
        this.Hide();
	}

    protected override void OnShow()
    {
        base.OnShow();
        if (UIPlayerPanel.current) {
            ProcessDelay.Cell(UIPlayerPanel.current.Show, 0.25f);
        }
        textCount.text = "+" + Params.inst.stepsAddOfBuy;
		textPrice.text = Level.current.priceSteps.ToString ();

		if (btnAd) {
			btnAd.SetActive (!_adWatching);
		}
        if (textGoalsPercent)
        {           
            UIUtils.SetLocalizeFormat(textGoalsPercent, (int)(Level.current.percentComplete * 100));
        }
    }

    protected override void OnHide()
    {
        base.OnHide();
    }

	public void OnWatchVideoClick()
	{
		if (ADManager.inst && !ADManager.inst.ShowRewardedVideo (OnWatchVideoComplete))
		{
			if (UIMsgPanel.inst) {
				UIMsgPanel.inst.Set ("title_error", "msg_no_reward", null);
				UIMsgPanel.inst.ShowQueue ();
			}
		}		
	}

	private void OnWatchVideoComplete()
	{        
        // This count is computed only for analytics; the steps themselves are granted by
        // AddAdditionalSteps.
        var CountReward = Level.current.buyStepsCount / Params.inst.addStepsByBonus;

        GameAnalytics.SendRewardSteps(Level.current.index, CountReward, GameSave.inst.numPrem);
        _adWatching = true;
        Level.current.AddAdditionalSteps();
        HideAll();
	}
}
