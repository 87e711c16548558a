/*
 * Rate-the-game prompt reachable through the static inst. Check allows it once checkLevel is at
 * least 12 and the stored rateNextDay has come, compared by day of year. When shown, the panel
 * restores the saved star choice and shows the buttons once a star is picked. Rating opens a store
 * page and stops further prompts, while later postpones the prompt by one day.
 */
using UnityEngine;

public class UIRatePanel : UIBasePanel 
{
	public static UIRatePanel inst
	{
		get;
		private set;
	}

	public GameObject btnPanels;
	public Transform stars;

    public static int checkLevel = -1;

    /// <summary>
    /// Условия показа 
    /// </summary>
    public static bool Check()
    {
        if (inst == null || checkLevel < 12) return false;

        return inst.rateNextDay <= GameController.timeNow.DayOfYear;
    }

    public int rateNextDay
    {
        get
        {
            // With no stored value, the default is today, so the first check passes at once.
            return GameSave.GetData("rateNextDay", GameController.timeNow.DayOfYear);
        }
        set
        {
            GameSave.SetData("rateNextDay", value);
        }
    }

	protected override void Awake()
	{ 
		base.Awake ();
		inst = this;
	}

	protected override void OnShow()
	{
		base.OnShow ();
		btnPanels.SetActive (false);
        ShowStars(GameSave.inst.rateStars);
        if (GameSave.inst.rateStars > 0) {
            ShowBtns();
		}
	}

    private void ShowStars(int c)
    {       
		for (int i = 0; i < stars.childCount; i++) 
		{
			stars.GetChild (i).gameObject.SetActive (c >= i + 1);
		}
	}

	public void OnClickStars(int c)
	{
        // Star buttons pass a zero-based index: index 2 shows three stars and saves 3.
        var numStars = c + 1;
        ShowStars(numStars);
		GameSave.inst.rateStars = numStars;
        ShowBtns();
	}

	private void ShowBtns()
	{
		btnPanels.SetActive (true);
	}

	public void OnClickRateNow()
	{
        GameAnalytics.SendRate(GameSave.inst.rateStars);
        string url = string.Empty;
        // One build identifier gets its own store page; every other build opens the store listing
        // for its own identifier.
        if (Application.identifier == "com.teldevel.gingerbreadstoryfreeamzn") {
            url = "https://www.amazon.com/TELDEVEL-Gingerbread-Story/dp/B0749K1DQ1/ref=sr_1_1?ie=UTF8&qid=1503320018&sr=8-1&keywords=Gingerbread+Story";
        } else {
            url = "https://play.google.com/store/apps/details?id=" + Application.identifier;
        }
        Application.OpenURL(url);
		Hide ();
        // No day of year can reach int.MaxValue, so Check stays false from now on.
        rateNextDay = int.MaxValue;
	}

	public void OnClickRateLater()
	{
        GameAnalytics.SendRateLater();
		Hide ();
        // Stores tomorrow's day of year.
        rateNextDay = GameController.timeNow.AddDays(1).DayOfYear;
	}
   
    protected override void OnKeyBack()
    {
        OnClickRateLater();
    }
}
