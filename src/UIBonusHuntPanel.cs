/*
 * Runs the bonus chest. The first open in each cycle is free and starts a cooldown of
 * Params.inst.chestTimeSpawnFree minutes. Further opens before the cooldown ends cost premium
 * currency, and the price changes by priceUnlockNext with each open. The open count and the
 * cooldown end are saved through GameSave, so both survive restarts, and LateUpdate clears the
 * count once the cooldown has passed, which brings back the free button. Opening replaces the
 * shown prize with a random one from awards, grants it and raises the thanks button, and
 * AcceptPrize returns the panel to its buttons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class UIBonusHuntPanel : UIBasePanel
{
    public static UIBonusHuntPanel current { get; private set; }

    public GameObject getBtn;
    public GameObject unlockBtn;
    public GameObject thanksBtn;
    public Text costUnlock;
    public Text itemDescription;
    public Text itemName;
    public Transform ches;
    public Transform prizeContainer;
    /// <summary>
    /// Number of opens in the current cooldown; 0 means the next open is free.
    /// </summary>
    private int countLock
    {
        get { return GameSave.GetData("bh_cl", 0); }
        set { GameSave.SetData("bh_cl", value); }
    }
    private int currPriceUnlock
    {
        // Price of the next paid open: with countLock 1 it is priceFirstUnlock, and with countLock
        // 3 it is priceFirstUnlock + 2 × priceUnlockNext.
        get { return Params.inst.priceFirstUnlock + (countLock - 1) * Params.inst.priceUnlockNext; }
    }
    public const string kTimerKey = "bh_time";
    /// <summary>
    /// Stays MinValue when no time is saved, so IsLockTimer returns false.
    /// </summary>
    private DateTime _unlockDataTime = DateTime.MinValue;

    private Animator _chestAnimator;

    protected override void Awake()
    {
        base.Awake();
        current = this;
        _chestAnimator = ches.GetComponent<Animator>();

        // The saved time is written and parsed back in the invariant culture (OnClickGetBtn).
        string timestamp = GameSave.GetData(kTimerKey, string.Empty);       
        if (!string.IsNullOrEmpty(timestamp))
        {
            _unlockDataTime = DateTime.Parse(timestamp, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
        _chestAnimator.Play("closed");
        thanksBtn.SetActive(false);
        RefreshTimer();
        RefreshBtns();
    }

    public bool IsLockTimer()
    {
        return GameController.timeNow < GetTimeNextBonus();
    }

    void LateUpdate()
    {
        RefreshTimer();
    }

    private void RefreshTimer()
    {
        // Resets only after at least one open, and only once the cooldown end has passed.
        if ((countLock > 0) && !IsLockTimer())
        {
            countLock = 0;
            RefreshBtns();
        }
    }

    public DateTime GetTimeNextBonus()
    {
        return _unlockDataTime;
    }

    private void RefreshBtns()
    {
        bool isTimer = countLock > 0;
        // While the thanks button is up, neither open button is shown.
        getBtn.SetActive(!isTimer && !thanksBtn.activeSelf);
        unlockBtn.SetActive(isTimer && !thanksBtn.activeSelf);
        costUnlock.text = currPriceUnlock.ToString();
    }

    public void TryUnlock()
    {
        if (GameSave.inst.TrySpendPrem(currPriceUnlock))
        {
            // currPriceUnlock is read before OnClickGetBtn increments countLock, so the logged
            // price is the one just paid.
            GameAnalytics.SendUseMagicBox(GameSave.inst.currentLevel + 1, currPriceUnlock);

            OnClickGetBtn();
        }
        else
        {
            // When there is not enough currency, the coin shop opens instead.
            UICoinsShopPanel.current.ShowQueue();
        }
    }

    public void OnClickGetBtn()
    {
        countLock++;
        // Only the free open starts the cooldown; paid opens leave its end unchanged.
        if (countLock == 1)
        {
            _unlockDataTime = GameController.timeNow.AddMinutes(Params.inst.chestTimeSpawnFree);
            GameSave.SetData(kTimerKey, _unlockDataTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        Sounds.inst.TakePrize();

        GameStatistic.SendVar(StatID.OpenBox, 1);
        // Destroy takes effect at the end of the frame, so childCount and the indexes stay stable
        // in this loop; the "shine" child is kept.
        for (int i = 0; i < prizeContainer.childCount; ++i)
        {
            Transform prize = prizeContainer.GetChild(i);
            if (prize.name != "shine")
            {
                Destroy(prize.gameObject);
            }
        }
        PrizeManager.Prize prizeData = PrizeManager.inst.GetRandomPrizeByNames(awards);
        PrizeManager.inst.AcceptPrize(prizeData);
        
        if (itemDescription)
        {
            itemDescription.GetComponent<I2.Loc.Localize>().Term = prizeData.desc;
        }

        if (itemName)
        {
            itemName.GetComponent<I2.Loc.Localize>().Term = prizeData.name;
        }
        
        GameObject prizeObj = Instantiate(prizeData.Prefab);
        prizeObj.transform.SetParent(prizeContainer, false);

        // The open buttons stay hidden until AcceptPrize hides the thanks button and calls
        // RefreshBtns.
        _chestAnimator.Play("open");
        getBtn.SetActive(false);
        unlockBtn.SetActive(false);
        thanksBtn.SetActive(true);
    }

    public void AcceptPrize()
    {
        thanksBtn.SetActive(false);
        _chestAnimator.Play("show");
        RefreshBtns();
    }

    public List<string> awards;
}
