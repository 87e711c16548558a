using System;
using UnityEngine;
using UnityEngine.UI;
using Match3;

/// <summary>
/// The Game scene (the level: board, HUD, mode HUDs, boosters and the level's panels), the board
/// object that the editor and bot scenes share, and the TestMatch3 bench.
/// </summary>
public static partial class Scenes
{
	// the boosters used inside the level; Del, Broom and Boer go on the next tapped cell
	static readonly ItemManager.ItemType[] gameBoosters = { ItemManager.ItemType.Mix, ItemManager.ItemType.Del,
		ItemManager.ItemType.Broom, ItemManager.ItemType.Boer, ItemManager.ItemType.FireworkGame };

	#region Game
	/// <summary>
	/// The level of LevelManager.selectLevel. The board and Level come first: Level's Start loads
	/// the board, whose mode swaps its goal icon before the HUD's Start reads it.
	/// </summary>
	static void BuildGame()
	{
		Persistent();
		var root = Node("Game").transform;
		Add<Camera>(root, "Main Camera").gameObject.tag = "MainCamera";
		MakeGameField(root);
		var level = Add<Level>(root, "Level");

		var hud = Node("HUD", root).transform;
		var steps = Add<UIStepsCounter>(hud, "Steps");
		steps.stepText = Txt(steps.transform, "Count");
		steps.EndEffect = Node("EndEffect", steps.transform);
		Txt(hud, "Score", "0").gameObject.AddComponent<UITextCounter>().statName = "t_score";
		Add<UIRequirementBar>(hud, "Goals").ReqItemPrefab = GoalPrefab();
		ModeHud(hud);
		Add<Animator>(hud, "Girl").gameObject.AddComponent<UICharAnims>();

		var popup = Add<UIPopupGameText>(hud, "Popup");
		popup.textObj = Node("Text", popup.transform);
		Term(popup.textObj.transform, "Label");
		JsonUtility.FromJsonOverwrite("{\"matchTexts\":[{\"count\":6,\"text\":\"popup_good\"},{\"count\":9,\"text\":\"popup_great\"},{\"count\":12,\"text\":\"popup_excellent\"}]}", popup);
		var reqFx = Add<UILevelReqCompleteFx>(hud, "GoalsCompleteFx");
		Set(reqFx, "endFx", Node("EndFx", reqFx.transform));
		Btn(hud, "Pause", () =>
		{
			GameUI.current.PausePanel.Show();
			Level.current.Pause(true);
		});

		var ui = Add<GameUI>(root, "GameUI");
		var panels = ui.transform;
		var splash = Add<Animator>(hud, "FinishSplash", false);
		splash.gameObject.AddComponent<UIFinishSplash>();
		level.finishSplash = splash.gameObject;
		level.outStepsPanel = OutStepsPanel(panels);

		// boosters: a count, or a plus that opens the shop; locked until their level
		var boosters = Node("Boosters", hud).transform;
		foreach (var type in gameBoosters)
		{
			var info = Add<UIBonusInfo>(boosters, type.ToString());
			info.itemType = type;
			info.ActiveGr = Node("Active", info.transform);
			info.LockGr = Node("Lock", info.transform);
			var booster = type;
			Btn(info.ActiveGr.transform, "Use", () => UseBooster(info, booster));
			info.count = Node("Count", info.ActiveGr.transform);
			Txt(info.count.transform, "Text").gameObject.AddComponent<UIBonusText>().itemType = type;
			info.plus = Btn(info.ActiveGr.transform, "Plus", info.OnClick).gameObject;
		}

		// pause: sound and music, replay, exit
		var pause = Add<UIPausePanel>(panels, "PausePanel");
		pause.musicToggle = Tgl(pause.transform, "Music", true, pause.ToggleMusic);
		pause.sfxToggle = Tgl(pause.transform, "Sound", true, pause.ToggleSfx);
		pause.fullscreenToggle = Tgl(pause.transform, "FullScreen", false, pause.ToggleFullscreen);
		Btn(pause.transform, "Resume", pause.Resume);
		Btn(pause.transform, "Replay", pause.OnClickReplayBtn);
		Btn(pause.transform, "Exit", pause.OnClickExitBtn);
		ui.PausePanel = pause;

		var loseLife = Add<UILoseLifePanel>(panels, "LoseLifePanel");
		Txt(loseLife.transform, "Text", "You will lose a life!");
		Btn(loseLife.transform, "Ok", loseLife.OnOkClick);
		Btn(loseLife.transform, "Cancel", loseLife.OnCancelClick);
		ui.LosLifePanel = loseLife;

		// the result: failed, or the win panel with score, stars and the first reward
		var summary = Add<UILevelSummaryPanel>(panels, "SummaryPanel");
		Txt(summary.transform, "Title", "Level failed");
		Btn(summary.transform, "Close", summary.OnCloseClick);
		ui.SummaryPanel = summary;
		var win = Add<UILevelResultWin>(panels, "WinPanel");
		var levelText = Term(win.transform, "Level");
		levelText.GetComponent<I2.Loc.Localize>().Term = "level_num";
		Set(win, "levelText", levelText);
		var score = Txt(Node("Score", win.transform).transform, "Value", "0");
		score.gameObject.AddComponent<Fx.EffectProc>();
		Set(win, "scoreText", score);
		var stars = Node("Stars", win.transform).transform;
		for (int i = 1; i <= 3; i++)
			Add<Image>(stars, "Star" + i);
		Set(win, "stars", stars);
		Set(win, "rewardCountText", Txt(Node("Reward", win.transform).transform, "Count"));
		Btn(win.transform, "Close", summary.OnCloseClick);
		summary.winPanel = win;

		// coins over the out-of-steps and booster panels, and the shops they open
		var player = Add<UIPlayerPanel>(panels, "PlayerPanel");
		PlayerCoins(player);

		GameCoinsShop(panels);
		Close(Msg(panels, "MsgBuySeccessPanel", "msg_buy_success"));
		Close(Msg(panels, "MsgBuyFailPanel", "msg_buy_fail"));

		BuyBonusPanel(panels);

		MsgPanel(panels);

		GameHelpers(root);
	}

	/// <summary>
	/// The Use button of a booster: Mix and the firework act at once, Del, Broom and Boer wait for
	/// a tap on the board (GameField charges them); with none left the shop opens.
	/// </summary>
	static void UseBooster(UIBonusInfo info, ItemManager.ItemType type)
	{
		var items = ItemManager.inst;
		if (!items.CanUse(type))
			info.OnClick();
		else if (type == ItemManager.ItemType.Del || type == ItemManager.ItemType.Broom || type == ItemManager.ItemType.Boer)
			items.selectItemType = items.selectItemType == type ? ItemManager.ItemType.None : type;
		else
			items.UseBonus(type);
	}

	/// <summary>A goal of the HUD: its icon, what is left, and the tick once it is met.</summary>
	static UIRequirement GoalPrefab()
	{
		var goal = Prefab("Goal", typeof(UIRequirement)).GetComponent<UIRequirement>();
		Set(goal, "icon", Add<Image>(goal.transform, "Icon"));
		Set(goal, "label", Txt(goal.transform, "Count"));
		goal.tick = Node("Tick", goal.transform);
		goal.isResidue = true;
		return goal;
	}

	/// <summary>
	/// One HUD per level mode, in Match3LevelMode order (Pyramid2 uses Pyramid's, Beam has none);
	/// UIGameMode keeps the level's one.
	/// </summary>
	static void ModeHud(Transform hud)
	{
		var modes = Add<UIGameMode>(hud, "Mode");
		var tr = modes.transform;
		modes.mods = new GameObject[10];
		modes.mods[0] = Node("Normal", tr);

		var batle = Add<UICharEnemyAnims>(tr, "Batle");
		batle.gameObject.AddComponent<Animator>();
		batle.hartAnimator = Add<Animator>(batle.transform, "Heart");
		batle.hpSlider = Sld(batle.transform, "HP", 0f, 1f, 1f);
		batle.stickPick = Node("StickPick", batle.transform).transform;
		modes.mods[1] = batle.gameObject;

		var pyramid = Add<UIPyramid>(tr, "Pyramid");
		for (int i = 1; i <= 10; i++)
			Add<Image>(pyramid.transform, "Part" + i);
		modes.mods[2] = pyramid.gameObject;

		var well = Add<UIWellLogic>(tr, "Well");
		well.girl = Node("Girl", well.transform, false);
		well.rope = Node("Rope", well.transform).GetComponent<RectTransform>();
		well.ropeBucket = Node("RopeBucket", well.transform).GetComponent<RectTransform>();
		well.ropeBucket.sizeDelta = new Vector2(10, 100);
		well.bucket = Node("Bucket", well.transform).GetComponent<RectTransform>();
		well.bucket.anchoredPosition = new Vector2(0, 61);
		modes.mods[3] = well.gameObject;

		var sfinks = Add<UISfinksLogic>(tr, "Sfinks");
		for (int i = 1; i <= 4; i++)
			Add<Image>(sfinks.transform, "Part" + i);
		modes.mods[4] = sfinks.gameObject;

		var totem = Add<UITotemLogic>(tr, "Totem");
		totem.girl = Node("Girl", totem.transform, false);
		totem.totems = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			totem.totems[i] = Node("Totem" + (i + 1), totem.transform);
			Add<Image>(totem.totems[i].transform, "Eye");
			Node("Key", totem.totems[i].transform);
		}
		modes.mods[5] = totem.gameObject;

		var rock = Add<UIRockLogic>(tr, "Rock");
		rock.girl = Node("Girl", rock.transform, false);
		rock.rope = Node("Rope", rock.transform).GetComponent<RectTransform>();
		rock.ropeWeight = Node("RopeWeight", rock.transform).GetComponent<RectTransform>();
		rock.ropeWeight.sizeDelta = new Vector2(10, 100);
		rock.weight = Node("Weight", rock.transform).GetComponent<RectTransform>();
		rock.weight.anchoredPosition = new Vector2(0, -39);
		modes.mods[7] = rock.gameObject;

		var india = Add<UIIndiaManLogic>(tr, "IndiaMan");
		india.handPoint = Node("Hand", india.transform).transform;
		modes.mods[9] = india.gameObject;
	}

	/// <summary>Out of steps: buy steps for coins, watch a video, or give up.</summary>
	static UIOutStepsPanel OutStepsPanel(Transform panels)
	{
		var panel = Add<UIOutStepsPanel>(panels, "OutStepsPanel");
		var t = panel.transform;
		var goals = Term(t, "Goals");
		goals.GetComponent<I2.Loc.Localize>().Term = "out_steps_goals";
		panel.textGoalsPercent = goals;
		panel.textCount = Txt(t, "Count");
		panel.textPrice = Txt(Btn(t, "Buy", panel.OnBuyStepsClick).transform, "Price");
		panel.btnAd = Btn(t, "Video", panel.OnWatchVideoClick).gameObject;
		Btn(t, "Close", panel.OnClickClose);
		return panel;
	}

	/// <summary>The coins shop that a short purse opens in the level.</summary>
	static void GameCoinsShop(Transform panels)
	{
		var shop = Add<UICoinsShopPanel>(panels, "CoinsShopPanel");
		CoinPacks(shop);
		Close(shop);
	}
	#endregion

	#region developer panel, orientation, effects
	// the levels played from the editor (and their next, previous and replay) show the developer panel's button
	static bool levelFromEditor;

	/// <summary>
	/// The developer panel of a level played from the editor (hidden until its button shows it), the HUD's
	/// holders and offsets for the orientation, the popup over the board, the goals' end fx and the flags of
	/// the PC and editor builds.
	/// </summary>
	static void GameHelpers(Transform root)
	{
		var hud = root.Find("HUD");
		var edit = Add<UIEditGame>(root.Find("GameUI"), "EditGame");
		var t = edit.transform;
		edit.numLevelText = Txt(t, "Level", "Level");
		Btn(t, "Edit", edit.EditCurLevel, "Edit");
		Btn(t, "Prev", edit.EditPrevLevel, "<");
		Btn(t, "Next", edit.EditNextLevel, ">");
		Btn(t, "Replay", edit.EditReplayLevel, "Replay");
		var speed = Sld(t, "Speed", 0.1f, 5f, 1f, edit.SliderValueChanged);
		var label = Txt(speed.transform, "Value").gameObject.AddComponent<UITestSyncSlider>();
		label.text = label.GetComponent<Text>();
		label.slider = speed;
		edit.sliderComplexity = Sld(t, "Complexity", 0f, 1f, 0f, edit.DefSliderValueChanged);
		Btn(hud, "Dev", () => edit.gameObject.SetActive(true), "Dev").gameObject.SetActive(levelFromEditor);

		// the score goes under the holder of the orientation; the goals move aside and shrink in landscape
		var swap = hud.gameObject.AddComponent<OrientationSwapObjects>();
		swap.Portrait = Node("Portrait", hud).transform;
		swap.Landscape = Node("Landscape", hud).transform;
		swap.target = hud.Find("Score");
		var goals = hud.Find("Goals").gameObject.AddComponent<OrientationChangeTransform>();
		goals.Portrait = goals.iPadPortrait = new OrientationChangeTransform.Change();
		goals.Landscape = goals.iPadLandscape = new OrientationChangeTransform.Change { offset = new Vector3(-700f, -200f, 0f), scale = Vector3.one * 0.8f };

		hud.Find("Popup").gameObject.AddComponent<UIReposByField>();
		var endFx = hud.Find("GoalsCompleteFx/EndFx").gameObject;
		endFx.AddComponent<Image>();
		endFx.AddComponent<DestroyDelay>().delay = 2f;

		root.Find("GameUI/PausePanel/FullScreen").gameObject.AddComponent<PCVisible>().visible = true;
		Txt(hud, "Debug", "debug").gameObject.AddComponent<EditorVisible>();
	}
	#endregion

	#region board
	/// <summary>
	/// The board as the Game scene holds it: the Spawner with its own Assets of the board's
	/// prefabs (awake before the mode components that swap them), and the object "GameField"
	/// with the rules, the analysis, the down elements, specials, snake, digger and ladybugs.
	/// </summary>
	public static GameField MakeGameField(Transform parent)
	{
		var spawner = Node("Spawner", parent);
		var assets = spawner.AddComponent<Assets>();
		BoardPrefabs(assets);
		if (assets.GetPrefab("Bug") == null)
			assets.data.Add(new Assets.Data { name = "Bug", prefab = BugPrefab() });
		if (assets.GetPrefab("DownArrow") == null)
			assets.data.Add(new Assets.Data { name = "DownArrow", prefab = Prefab("DownArrow") });
		spawner.AddComponent<Spawner>();

		var go = Node("GameField", parent);
		var gf = go.AddComponent<GameField>();
		go.AddComponent<Match3Logic>();
		go.AddComponent<Match3Analize>();
		go.AddComponent<JewelDownLogic>();
		go.AddComponent<SpecialController>();
		go.AddComponent<SnakeController>();
		Digger(go.AddComponent<DiggerLogic>());
		go.AddComponent<LadybugController>();
		return gf;
	}

	/// <summary>The soil over Box cells: its sprite, blank textures of the sizes it reads, debris and grass.</summary>
	static void Digger(DiggerLogic digger)
	{
		digger.sprite = Add<SpriteRenderer>(digger.transform, "Soil");
		digger.partMask = new Texture2D(32, 32);
		digger.diggerBG = new Texture2D(128, 128);
		digger.diggerFrame = new Texture2D(4, 4);
		digger.alphaPartTexs = new[] { new Texture2D(4, 4), new Texture2D(4, 4), new Texture2D(4, 4) };
		digger.PartPrefab = Prefab("DiggerPart", typeof(SpriteRenderer));
		for (int i = 0; i < 3; i++)
			Node("Part" + i, digger.PartPrefab.transform);
		digger.GrassPrefab = Prefab("Grass");
		for (int i = 0; i < 2; i++)
			Add<SpriteRenderer>(digger.GrassPrefab.transform, "Grass" + i);
	}
	#endregion

	#region TestMatch3
	/// <summary>The match-3 bench: a 9x9 board of Elements, its combo text and its buttons.</summary>
	static void BuildTestMatch3()
	{
		Persistent();
		var root = Node("TestMatch3").transform;
		Add<Camera>(root, "Main Camera").gameObject.tag = "MainCamera";

		var element = Prefab("Element");
		var types = Node("types", element.transform);
		for (int i = 0; i < 10; i++)
			Node(i.ToString(), types.transform);
		var bonus = Node("bonus", element.transform);
		foreach (BonusType b in Enum.GetValues(typeof(BonusType)))
			if (b != BonusType.None)
				Node(b.ToString(), bonus.transform);
		var elem = element.AddComponent<Element>();
		Set(elem, "typeGr", types);
		Set(elem, "bonusGr", bonus);

		var bench = Add<TestMatch3>(root, "Field");
		bench.ElementPrefab = elem;
		bench.textAnalize = Txt(root, "Analize");
		var typeCount = Add<InputField>(root, "TypeCount");
		typeCount.text = "6";
		Btn(root, "Apply", () => bench.ApplyTypeCount(typeCount));
		Btn(root, "Fill", bench.FillField);
		Btn(root, "Test", bench.TestBtnClick);
	}
	#endregion
}
