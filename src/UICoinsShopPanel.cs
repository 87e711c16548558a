/*
 * Runs the coin shop. On show it checks for a coin offer and switches the purchase items and
 * groups between sale mode and normal mode, and LateUpdate keeps the offer countdown current.
 * Purchase results close the wait panel and show a success or failure message. A finished rewarded
 * video adds Params.inst.videoAdCoins premium currency.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UICoinsShopPanel : UIBasePanel {

    public static UICoinsShopPanel current { get; private set; }

    [SerializeField] private Text _offerTimerText;
    [SerializeField] private GameObject _offerGroup;
    [SerializeField] private GameObject _adGroup;
    [SerializeField] private GameObject _coinsNumGroup;

    protected override void Awake() {
        base.Awake();
        current = this;
    }

    protected override void OnShow() {
        base.OnShow();
        var offer = Game.OffersManager.inst.GetCoinsOffer();
        bool isSale = offer != null;

        List<UIPurchaseCoinsItem> items = new List<UIPurchaseCoinsItem>();
        // Inactive children are skipped, so only the items shown right now get the sale flag.
        GetComponentsInChildren(false, items);
        foreach (var item in items)
        {
            item.isSale = isSale;
            item.Refresh();
        }

        if (_offerGroup)
        {
            _offerGroup.SetActive(isSale);
        }

        if (_coinsNumGroup)
        {
            // The three conditions are exclusive: the offer group when on sale, else the ad group
            // when videos give coins, else the coin-count group. For example, no offer and
            // videoAdCoins 0 shows the coin-count group.
            _coinsNumGroup.SetActive(Params.inst.videoAdCoins <= 0 && !isSale);
        }
        if (_adGroup)
        {
            _adGroup.SetActive(Params.inst.videoAdCoins > 0 && !isSale);
        }

        RefreshOfferTimer();
    }

    void LateUpdate()
    {
        RefreshOfferTimer();
    }

    private void RefreshOfferTimer()
    {
        // Skipped while the text is hidden or no offer is running.
        if (_offerTimerText && _offerTimerText.isActiveAndEnabled)
        {
            var offer = Game.OffersManager.inst.GetCoinsOffer();
            if (offer != null)
            {
                UIUtils.SetLocalizeFormat(_offerTimerText, UIUtils.ToTimeFormat(offer.GetSpan()));
            }
        }
    }

    public void OnBuySeccess()
    {
        UIWaitPanel.inst.Hide();
        var panel = PanelManager.GetPanel("MsgBuySeccessPanel");
        if (panel)
        {
            // Success replaces the shown panel, while failure is queued.
            panel.ShowSwap();
        }
    }

    public void OnBuyFail()
    {
        UIWaitPanel.inst.Hide();
        var panel = PanelManager.GetPanel("MsgBuyFailPanel");
        if (panel)
        {
            panel.ShowQueue();
        }
    }

    public void OnWatchVideoClick()
    {
        if (ADManager.inst && !ADManager.inst.ShowRewardedVideo(OnWatchVideoComplete))
        {
            if (UIMsgPanel.inst)
            {
                UIMsgPanel.inst.Set("title_error", "msg_no_reward");
                UIMsgPanel.inst.ShowQueue();
            }
        }
    }

    private void OnWatchVideoComplete()
    {
        // Read when the video ends, so the amount in force at that moment is both granted and
        // logged.
        int coinsAdd = Params.inst.videoAdCoins;
        if (Level.current)
        {
            GameAnalytics.SendRewardCoins(Level.current.index + 1, GameSave.inst.GetLevelTryCount(Level.current.index), (int)Level.current.stepsReq.val, coinsAdd);
        }
        else
        {
            GameAnalytics.SendRewardCoins(-1, 0, 0, coinsAdd);
        }
        GameAnalytics.d2dCurrencyAccrual(1, "coins", false);
        GameSave.inst.AddPrem(coinsAdd);
        Hide();
    }
}
