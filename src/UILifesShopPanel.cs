/*
 * Lives shop with a countdown to the next life, refreshed on every late update and once on show.
 * Purchases spend premium currency using the price parsed from the label, and the coins shop is
 * queued when spending fails. Each purchase is reported to analytics with the 1-based level, the
 * lives added and the price, where a video counts as free.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILifesShopPanel : UIBasePanel
{
    public Text oneLifePrice;
    public Text refillLifePrice;
    public Button watchVideoBtn;
    public Text timerText;

    public static UILifesShopPanel current { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        current = this;
    }

    protected override void OnShow()
    {
        base.OnShow();
        LateUpdate();
    }

    void LateUpdate()
    {
        RefreshTimerText();
    }

    void RefreshTimerText()
    {
        if (timerText == null) { return; }
        // The timer is hidden when lives are full, and its text is set only while it is active and
        // a next-life time exists.
        timerText.gameObject.SetActive(!GameSave.inst.isFullLife);

        if (timerText.isActiveAndEnabled && GameSave.inst.timeNextLife > 0)
        {
            int spanTimeMs = (int)(GameSave.inst.timeNextLife - GameSave.GetRealTime());
            UIUtils.SetLocalizeFormat(timerText, UIGotLifeTime.msToTime(spanTimeMs));
        }
    }

    public void OnBuyClick()
    {
        if (!GameSave.inst.isFullLife) { Hide(); }
        // The price comes from the label text, so the label must hold a plain integer or int.Parse
        // throws.
        var price = int.Parse(oneLifePrice.text);
        if (GameSave.inst.TrySpendPrem(price))
        {
            Hide();
            GameSave.inst.AddLife(1);
            GameAnalytics.SendBuyLifes(GameSave.inst.currentLevel + 1, 1, price, false);
        }
        else
        {
            UICoinsShopPanel.current.ShowQueue();
        }
    }

    public void OnRefillClick()
    {
        if (!GameSave.inst.isFullLife)
        {
            var price = int.Parse(refillLifePrice.text);
            if (GameSave.inst.TrySpendPrem(price))
            {
                Hide();
                // Tops up to the maximum for a single refill price: with 2 of 5 lives, 3 are
                // added.
                var inc = GameSave.inst.maxLife - GameSave.inst.numLife;
                GameSave.inst.AddLife(inc);
                GameAnalytics.SendBuyLifes(GameSave.inst.currentLevel + 1, inc, price, false);
            }
            else
            {
                UICoinsShopPanel.current.ShowQueue();
            }
        }
    }

    public void OnWatchVideoClick()
    {
        if (!GameSave.inst.isFullLife) { Hide(); }

        // If the ad manager cannot show a video, an error message is queued instead;
        // OnWatchVideoComplete is called only back from the video.
        if (ADManager.inst && !ADManager.inst.ShowRewardedVideo(OnWatchVideoComplete))
        {
            if (UIMsgPanel.inst)
            {
                UIMsgPanel.inst.Set("title_error", "msg_no_reward", null);
                UIMsgPanel.inst.ShowQueue();
            }
        }
    }

    void OnWatchVideoComplete()
    {
        GameSave.inst.AddLife(1);
        Hide();
        GameAnalytics.SendBuyLifes(GameSave.inst.currentLevel + 1, 1, 0, true);
    }
}
