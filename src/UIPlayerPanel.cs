/*
 * Top player bar with the coin counter and the life and coin shop buttons, reachable through the
 * static current that Awake sets. It hides itself at Start in the game scene. While enabled, it
 * listens to the life player data so the life-plus button shows only below the maximum.
 * AddRewardFx clones a reward object, flies the clone to the coin button, and animates the coin
 * counter from the old total to the new one.
 */
using UnityEngine;

public class UIPlayerPanel : UIBasePanel 
{
	public static UIPlayerPanel current
	{
		get;
		private set;
	}

    public GameObject menuBtn;
    public GameObject lifePlusBtn;
    public GameObject moneyPlusBtn;    
	public UnityEngine.UI.Text moneyText;

	protected override void Awake()
	{
		base.Awake ();
		current = this;
	}

	void Start()
	{
		if (GameController.IsGameScene) {
			visible = false;
		}

        RefreshLifeBtn (GameSave.inst.numLife);
	}
	
	private void RefreshLifeBtn(float numLife)
	{
        if (lifePlusBtn) 
        {
            lifePlusBtn.SetActive(numLife < GameSave.inst.maxLife);
        }
	}

	public void AddRewardFx(Transform from, int money, bool isScreen)
	{		
		// A screen-space source is converted to world space with the main camera; otherwise its
		// position is used directly.
		Vector3 srcPos = isScreen ? Camera.main.ScreenToWorldPoint (from.position) : from.position;
		Vector3 dstPos = moneyPlusBtn.transform.parent.position;

		// The clone keeps its world position under this panel and gets its own overriding canvas
		// on the UI_over layer so it draws above the panel.
		Transform clone = GameObject.Instantiate (from, this.gameObject.transform, true);			
		clone.position = srcPos;
		Canvas canvas = clone.GetComponent<Canvas>();
		if (canvas == null) 
		{
			canvas = clone.gameObject.AddComponent<Canvas>();
		}
		canvas.overrideSorting = true;
		canvas.sortingLayerName = "UI_over";
		canvas.sortingOrder = 2;

		Fx.EffectProc proc = Fx.FxManager.GetEffectProc (clone.gameObject);
        // A screen-space clone is flattened to z 0 and shrunk to 0.78. A world clone first pulses
        // to 1.3 times its scale and waits 0.2 seconds before moving.
        if (isScreen) 
        {
            clone.localPosition = new Vector3(clone.localPosition.x, clone.localPosition.y, 0);
            clone.localScale = Vector3.one * 0.78f;
        } 
        else 
        {
            proc.AddEffect (new Fx.FxScale (clone.gameObject, 0.5f) { isNext = true, 
                from = clone.localScale, to = clone.localScale * 1.3f, 
                transitionFunction = Fx.Transitions.sin00 });
            proc.AddEffect (new Fx.Effect (null, 0.2f));
        }
		proc.AddEffect (new Fx.FxMoveTo (clone.gameObject, 1f) { to = dstPos, transitionFunction = Fx.Transitions.easeInOut });
		// The clone is destroyed at the end of its effect chain.
		proc.AddEffect(new Fx.FxDestroy(clone.gameObject, 0f));
		proc.UpdateEffects (0);
        // The save already holds the new total, so the old one is found by subtracting the reward.
        // With 150 coins and a reward of 50, the counter shows 100, waits one second, then counts
        // to 150.
        int prevMoney = GameSave.inst.numPrem - money;

        proc = Fx.FxManager.GetEffectProc (moneyText.gameObject);
		proc.AddEffect (new Fx.UICounterFx (moneyText, 0, prevMoney));
		proc.AddEffect (new Fx.Effect (null, 1f));
        proc.AddEffect (new Fx.UICounterFx (moneyText, 1, GameSave.inst.numPrem) { isNext = true });

        var iconTransform = Fx.Effect.FindChild ("icon", moneyPlusBtn.transform.parent);
		// The coin icon pulses five times, each pulse with a click sound.
		for (int i = 0; i < 5; i++) {
			proc.AddEffect (new Fx.FxScaleTo (iconTransform.gameObject, 0.2f) { to = Vector2.one * 1.5f, transitionFunction = Fx.Transitions.sin00 });
			proc.AddEffect (new Fx.FxPlaySound (0, "common_click"));
		}
	}

    protected override void OnDisable()
    {
        base.OnDisable();
        Exp.PlayerData.Unregister("life", RefreshLifeBtn);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        Exp.PlayerData.Register("life", RefreshLifeBtn);
    }
   
    public void OnClickBackBtn()
    {
		UILoadingPanel.inst.Load ("MainMenu");
    }

    public void OnClickLifePlus()
    {
        // Nothing happens when lives are full; otherwise the life shop is queued.
        if (GameSave.inst.isFullLife) {
        } else {
                UILifesShopPanel.current.ShowQueue();
        }
    }

    public void OnClickPremPlus()
    {
        UICoinsShopPanel.current.ShowQueue();
    }

	public void OnClickLogin()
	{
		SocialManager.inst.Login ();
	}

	public void OnClickLogout()
	{
		SocialManager.inst.Logout ();
	}

	public void OnClickExit()
    {
        var exitPanel = PanelManager.GetPanel("ExitConfirmPanel") as UIConfirmPanel;
        if (exitPanel) {
			exitPanel.ShowConfirm(GameController.Quit, null);
        }
    }

    
}
