using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Panel for the roulette. A spin is free once the timer is over; it gives a random prize and locks the
/// roulette for rouletteTimeSpinFree minutes.
/// </summary>
public class UIRoulettePanel : UIBasePanel
{
    /// <summary>
    /// Set in Awake, so it stays null until the panel object has awoken; UIBonusHuntText checks for
    /// that.
    /// </summary>
    public static UIRoulettePanel current { get; private set; }

    public GameObject spinBtn;
    public GameObject thanksBtn;
    public Text itemDescription;
    public Text itemName;
    public Transform wheel;
    public Transform prizeContainer;

    /// <summary>
    /// Notificator reads the same key to remind of the next free spin.
    /// </summary>
    public const string kTimerKey = "rl_time";
    private DateTime _unlockDataTime = DateTime.MinValue;

    private Animator _wheelAnimator;

    protected override void Awake()
    {
        base.Awake();
        current = this;
        _wheelAnimator = wheel.GetComponent<Animator>();

        // Written in the invariant culture in OnClickSpinBtn.
        string timestamp = GameSave.GetData(kTimerKey, string.Empty);
        if (!string.IsNullOrEmpty(timestamp))
        {
            _unlockDataTime = DateTime.Parse(timestamp, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
        thanksBtn.SetActive(false);
        RefreshBtns();
    }

    void LateUpdate()
    {
        // The spin button comes back as soon as the timer ends while the panel is open.
        RefreshBtns();
    }

    public bool IsLockTimer()
    {
        return GameController.timeNow < _unlockDataTime;
    }

    public DateTime GetUnlockDataTime()
    {
        return _unlockDataTime;
    }

    private void RefreshBtns()
    {
        // While the thanks button shows the prize just won, the spin button stays hidden.
        spinBtn.SetActive(!IsLockTimer() && !thanksBtn.activeSelf);
    }

    public void OnClickSpinBtn()
    {
        if (IsLockTimer())
            return;

        _unlockDataTime = GameController.timeNow.AddMinutes(Params.inst.rouletteTimeSpinFree);
        GameSave.SetData(kTimerKey, _unlockDataTime.ToString(System.Globalization.CultureInfo.InvariantCulture));

        GameStatistic.SendVar(StatID.SpinRoulette, 1);
        GameAnalytics.SendUseRoulette(GameSave.inst.currentLevel + 1, 0);
        Sounds.inst.TakePrize();

        // Clears the previous prize visuals; Destroy is deferred, so the loop skips none.
        for (int i = 0; i < prizeContainer.childCount; ++i)
        {
            Destroy(prizeContainer.GetChild(i).gameObject);
        }
        PrizeManager.Prize prizeData = PrizeManager.inst.GetRandomPrize();
        PrizeManager.inst.AcceptPrize(prizeData);

        itemDescription.GetComponent<I2.Loc.Localize>().Term = prizeData.desc;
        itemName.GetComponent<I2.Loc.Localize>().Term = prizeData.name;

        GameObject prizeObj = Instantiate(prizeData.Prefab);
        prizeObj.transform.SetParent(prizeContainer, false);

        _wheelAnimator.Play("spin");
        spinBtn.SetActive(false);
        thanksBtn.SetActive(true);
    }

    /// <summary>
    /// Called from the thanks button: hides it; the spin button stays hidden until the timer ends.
    /// </summary>
    public void AcceptPrize()
    {
        thanksBtn.SetActive(false);
        RefreshBtns();
    }
}
