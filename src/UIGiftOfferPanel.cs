/*
 * Offers one social action at most once a day. Check requires a current level of 20 or more, an
 * offer still remaining, a login for invite or share, and more than a day since the last showing.
 * OnShow stores the show time and activates the group whose index matches the offer type. Each
 * button hides the panel, sets isWaitResult and starts its social call, and RewardPlayer clears
 * the flag again.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIGiftOfferPanel : UIBasePanel
{
    public static UIGiftOfferPanel inst { get; private set; }

    [SerializeField] List<GameObject> _offersGroup;

    #region params
    /// <summary>
    /// Stored as an invariant-culture string; if missing or unparseable, MinValue is used, so the
    /// offer counts as due.
    /// </summary>
    private System.DateTime _lastOfferTime
    {
        get
        {
            var date = System.DateTime.MinValue;
            var d = GameSave.GetData("GO.time", string.Empty);
            if (!string.IsNullOrEmpty(d))
            {
                System.DateTime.TryParse(d, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out date);
            }
            return date;
        }
        set
        {
            GameSave.SetData("GO.time", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
    }
    #endregion

    public bool isWaitResult;

    /// <summary>
    /// The offer types that GetOfferType returns.
    /// </summary>
    public static class Type
    {
        public const int FB_ACC = 0;
        public const int INVITE_FB = 1;
        public const int SHARE_FB = 2;
    }

    /// <summary>
    /// Stats are checked in order, so login comes before invite, which comes before share.
    /// int.MaxValue means all three are done: it fails Check's bound and activates no group in
    /// OnShow.
    /// </summary>
    public int GetOfferType()
    {
        if (GameStatistic.inst.GetStatValue("s_fbLogin") == 0)
        {
            return Type.FB_ACC;
        }

        if (GameStatistic.inst.GetStatValue("s_fbinvite") == 0)
        {
            return Type.INVITE_FB;
        }

        if (GameStatistic.inst.GetStatValue("s_fbshare") == 0)
        {
            return Type.SHARE_FB;
        }

        return int.MaxValue;
    }

    protected override void Awake()
    {
        base.Awake();
        inst = this;
    }

    public bool Check()
    {
        var type = GetOfferType();
        if (GameSave.inst.currentLevel >= 20 && type < _offersGroup.Count)
        {
            if (type > Type.FB_ACC && !SocialManager.inst.IsLoggedIn) { return false; }
            // The offer is due only after more than 24 hours since OnShow last stored the time:
            // shown at hour 10, it is due again only after hour 10 the next day.
            if (_lastOfferTime.AddDays(1) < GameController.timeNow) { return true; }
        }
        return false;
    }


    public void RewardPlayer()
    {
        isWaitResult = false;
    }


    protected override void OnShow()
    {
        base.OnShow();
        // Stored on show, so the next offer waits a day even if the player closes the panel
        // without acting.
        _lastOfferTime = GameController.timeNow;
        isWaitResult = false;
       
        var type = GetOfferType();
        for (int i = 0; i < _offersGroup.Count; ++i)
        {
            _offersGroup[i].SetActive(i == type);
        }
    }

    public void OnClickLoginBtn()
    {
        Hide();
        isWaitResult = true;
        if (SocialManager.inst) { SocialManager.inst.Login(); }
    }

    public void OnClickInviteBtn()
    {
        Hide();
        isWaitResult = true;
        if (SocialManager.inst) { SocialManager.inst.Invite(); }
    }

    public void OnClickShareBtn()
    {
        Hide();
        isWaitResult = true;
        if (SocialManager.inst) { SocialManager.inst.Share(); }
    }
}
