using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// The Map scene: MapUI with a button per level (from a prefab), the map HUD and every panel that
	/// the map opens.
	/// </summary>
	static void BuildMap()
	{
		Persistent();
		levelFromEditor = false;

		var map = Add<MapUI>(null, "Map");
		var root = map.transform;
		Add<Camera>(root, "Main Camera");
		map.levels = Node("Levels", root).transform;
		map.levelPrefab = MapLevelPrefab();
		map.taskLevelMark = Add<Image>(root, "TaskLevelMark").gameObject;

		// HUD and panels
		var panels = Node("Panels", root).transform;
		var player = Add<UIPlayerPanel>(root, "PlayerPanel");
		var mainPanel = Add<UIMapMainPanel>(root, "MainPanel");
		// ChangeOrientation hands it the orientation (at Start too); it then shows its LandscapeGO root
		// (MobileLandscape) in either orientation, so the menu is there
		mainPanel.gameObject.AddComponent<ChangeOrientation>();
		mainPanel.Portrait = Node("Portrait", mainPanel.transform);
		mainPanel.Landscape = Node("Landscape", mainPanel.transform);
		var menu = Node("MobileLandscape", mainPanel.transform).transform;
		mainPanel.MobileLandscape = menu.gameObject;

		var startPanel = StartLevelPanel(panels);
		map.startLevelPanel = startPanel;
		var taskPanel = GameTaskPanel(panels);
		map.taskPanel = taskPanel;

		// lives
		var lifesOut = Add<UILifesOutPanel>(panels, "LifesOutPanel");
		Txt(lifesOut.transform, "Timer").gameObject.AddComponent<UIGotLifeTime>();
		Btn(lifesOut.transform, "Wait", lifesOut.OnWaitClick);
		Btn(lifesOut.transform, "Buy", lifesOut.OnBuyClick);

		var lifesShop = Add<UILifesShopPanel>(panels, "LifesShopPanel");
		lifesShop.oneLifePrice = Txt(Btn(lifesShop.transform, "BuyOne", lifesShop.OnBuyClick).transform, "Price", "10");
		lifesShop.refillLifePrice = Txt(Btn(lifesShop.transform, "Refill", lifesShop.OnRefillClick).transform, "Price", "40");
		lifesShop.watchVideoBtn = Btn(lifesShop.transform, "WatchVideo", lifesShop.OnWatchVideoClick);
		lifesShop.timerText = Txt(lifesShop.transform, "Timer", "{0}");
		Close(lifesShop);

		// coins
		var coinsShop = Add<UICoinsShopPanel>(panels, "CoinsShopPanel");
		var offer = Node("Offer", coinsShop.transform);
		Set(coinsShop, "_offerGroup", offer);
		Set(coinsShop, "_offerTimerText", Txt(offer.transform, "Timer", "{0}"));
		CoinPacks(coinsShop);
		Close(coinsShop);
		Close(Msg(panels, "MsgBuySeccessPanel", "msg_buy_success"));
		Close(Msg(panels, "MsgBuyFailPanel", "msg_buy_fail"));

		// bonus chest, roulette, boosters
		var hunt = Add<UIBonusHuntPanel>(panels, "BonusHuntPanel");
		hunt.ches = Add<Animator>(hunt.transform, "Chest").transform;
		hunt.prizeContainer = Node("Prize", hunt.transform).transform;
		Node("shine", hunt.prizeContainer);
		hunt.itemName = Term(hunt.transform, "ItemName");
		hunt.itemDescription = Term(hunt.transform, "ItemDescription");
		hunt.getBtn = Btn(hunt.transform, "Get", hunt.OnClickGetBtn).gameObject;
		hunt.unlockBtn = Btn(hunt.transform, "Unlock", hunt.TryUnlock).gameObject;
		hunt.costUnlock = Txt(hunt.unlockBtn.transform, "Cost");
		hunt.thanksBtn = Btn(hunt.transform, "Thanks", hunt.AcceptPrize).gameObject;
		Txt(hunt.transform, "Opened").gameObject.AddComponent<UITextStat>().statName = "s_openBox";
		Json(hunt, "BonusHuntAwards");
		Close(hunt);

		var roulette = Add<UIRoulettePanel>(panels, "RoulettePanel");
		roulette.wheel = Add<Animator>(roulette.transform, "Wheel").transform;
		roulette.prizeContainer = Node("Prize", roulette.transform).transform;
		roulette.itemName = Term(roulette.transform, "ItemName");
		roulette.itemDescription = Term(roulette.transform, "ItemDescription");
		roulette.spinBtn = Btn(roulette.transform, "Spin", roulette.OnClickSpinBtn).gameObject;
		roulette.thanksBtn = Btn(roulette.transform, "Thanks", roulette.AcceptPrize).gameObject;
		Txt(roulette.transform, "Spins").gameObject.AddComponent<UITextStat>().statName = "s_spinRoul";
		Close(roulette);

		BuyBonusPanel(panels);

		var unlockBonus = Add<UIUnlockBonusPanel>(panels, "UnlockBonusPanel");
		unlockBonus.gameObject.AddComponent<Animator>();
		unlockBonus.bonuses = Node("Bonuses", unlockBonus.transform).transform;
		foreach (RewardType type in new[] { RewardType.Steps, RewardType.Twist, RewardType.Mix, RewardType.Firework, RewardType.Del,
			RewardType.Broom, RewardType.Boer, RewardType.Bomb, RewardType.FireworkGame })
			Node(type.ToString(), unlockBonus.bonuses);
		Btn(unlockBonus.transform, "Ok", unlockBonus.Hide);

		// settings and profiles
		var settings = Add<UISettingsPanel>(panels, "SettingsPanel");
		// the toggles show the stored settings (GameSave keeps the mutes in PlayerPrefs)
		Tgl(settings.transform, "Music", PlayerPrefs.GetInt("musicMute", 0) == 0, v => GameSave.inst.musicMute = !v);
		Tgl(settings.transform, "Sound", PlayerPrefs.GetInt("sfxMute", 0) == 0, v => GameSave.inst.sfxMute = !v);
		Tgl(settings.transform, "FullScreen", Screen.fullScreen, v => GameSave.inst.fullScreen = v);
		var languages = Add<ToggleGroup>(settings.transform, "Languages");
		foreach (var language in LocalizationManager.GetAllLanguages())
		{
			var lt = Tgl(languages.transform, language, false);
			lt.group = languages;
			lt.gameObject.AddComponent<SetLanguage>()._Language = language;
			lt.onValueChanged.AddListener(lt.gameObject.AddComponent<UIToggleChangeLanguge>().OnValueChanged);
		}
		Txt(settings.transform, "Version").gameObject.AddComponent<UIVersion>();
		Close(settings);

		var changeUser = Add<UIChangeUserPanel>(panels, "ChangeUserPanel");
		changeUser.scroll = Add<ScrollRect>(changeUser.transform, "Scroll");
		changeUser.users = Add<ToggleGroup>(changeUser.scroll.transform, "Users").transform;
		var userItem = Add<UIUserNameItem>(changeUser.users, "User");
		userItem.textName = Txt(userItem.transform, "Name");
		userItem.toggle = Tgl(userItem.transform, "Toggle", false, userItem.OnChangedValue);
		userItem.toggle.group = changeUser.users.GetComponent<ToggleGroup>();
		changeUser.createBtn = Btn(changeUser.transform, "Create", changeUser.OnClickCreatePlayerBtn);
		changeUser.deleteBtn = Btn(changeUser.transform, "Delete", changeUser.OnClickDeletePlayerBtn);
		Btn(changeUser.transform, "Ok", changeUser.OnClickOkBtn);
		Close(changeUser, changeUser.OnClickCloseBtn);

		var enterName = Add<UIEnterNamePanel>(panels, "EnterNamePanel");
		enterName.input = Add<InputField>(enterName.transform, "Name");
		enterName.input.onValueChanged.AddListener(enterName.OnNameChanged);
		enterName.okBtn = Btn(enterName.transform, "Ok", enterName.OnClickBtnOk);
		enterName.closeBtn = Close(enterName);

		Confirm(panels, "DeleteUserConfirmPanel", "confirm_delete_user");
		Confirm(panels, "ExitConfirmPanel", "confirm_exit");

		// rate, feedback, support, gift offer
		var rate = Add<UIRatePanel>(panels, "RatePanel");
		rate.stars = Stars(rate.transform, rate.OnClickStars);
		rate.btnPanels = Node("Buttons", rate.transform);
		Btn(rate.btnPanels.transform, "RateNow", rate.OnClickRateNow);
		Btn(rate.btnPanels.transform, "Later", rate.OnClickRateLater);

		var feedback = Add<UIFeedbackPanel>(panels, "FeedbackPanel");
		feedback.stars = Stars(feedback.transform, feedback.OnClickStars);
		feedback.input = Add<InputField>(feedback.transform, "Message");
		Btn(feedback.transform, "Send", feedback.Send);
		Close(feedback);

		var support = Add<UISupportPanel>(panels, "SupportPanel");
		support.txtTile = Add<InputField>(support.transform, "Title");
		support.txtBody = Add<InputField>(support.transform, "Body");
		Btn(support.transform, "Send", support.Send);
		Close(support);

		var gift = Add<UIGiftOfferPanel>(panels, "GiftOfferPanel");
		Set(gift, "_offersGroup", new List<GameObject> {
			Btn(gift.transform, "Login", gift.OnClickLoginBtn).gameObject,
			Btn(gift.transform, "Invite", gift.OnClickInviteBtn).gameObject,
			Btn(gift.transform, "Share", gift.OnClickShareBtn).gameObject });
		Close(gift);

		// messages
		MsgPanel(panels);

		ChoiceVersion(panels);

		var notif = Add<UIMsgIOSConfirmNotifPanel>(panels, "MsgIOSConfirmNotifPanel");
		Btn(notif.transform, "Ok", notif.Hide);

		// the player panel: coins, lives, name, social login
		PlayerCoins(player);
		var lifes = Add<UILifeBinding>(player.transform, "Lifes");
		lifes.life = Node("Life", lifes.transform);
		Txt(lifes.life.transform, "Count").gameObject.AddComponent<UIPlayerDataText>().dataName = "life";
		lifes.unlim = Add<Image>(lifes.transform, "Unlim").gameObject;
		Txt(lifes.transform, "Timer").gameObject.AddComponent<UIGotLifeTime>();
		player.lifePlusBtn = Btn(lifes.transform, "Plus", player.OnClickLifePlus).gameObject;
		Txt(player.transform, "UserName").gameObject.AddComponent<UITextUserName>();
		var social = Add<UIFacebookState>(player.transform, "Facebook");
		social.LoggedInState = Btn(social.transform, "Logout", player.OnClickLogout).gameObject;
		social.LoggedOutState = Btn(social.transform, "Login", player.OnClickLogin).gameObject;

		// the map menu
		var tasks = Btn(menu, "Tasks", taskPanel.ShowQueue);
		Add<UIGameTaskWarn>(tasks.transform, "Warn").warn = Add<Image>(tasks.transform, "Badge").gameObject;
		MenuTimerBtn(menu, "Chest", hunt.ShowQueue, false);
		MenuTimerBtn(menu, "Roulette", roulette.ShowQueue, true);
		var offerState = Add<UIOfferState>(menu, "Offer");
		offerState.Content = Btn(offerState.transform, "Sale", coinsShop.ShowQueue).gameObject;
		var offerTimer = Txt(offerState.Content.transform, "Timer").gameObject.AddComponent<UIOfferCoinsTimer>();
		Set(offerTimer, "_group", offerState.Content);
		Btn(menu, "Settings", settings.ShowQueue);
		Btn(menu, "Profiles", changeUser.ShowQueue);
		Btn(menu, "Feedback", feedback.ShowQueue);
		Btn(menu, "Support", support.ShowQueue);
		Btn(menu, "Rate", rate.ShowQueue);
		Btn(menu, "Exit", player.OnClickExit);

		MapScenery(map);
		MapHelpers(root);
	}

	/// <summary>A level button: locked, current and star states, the number and the friend avatar.</summary>
	static UIMapLevel MapLevelPrefab()
	{
		var level = Prefab("Level", typeof(UIMapLevel), typeof(Button)).GetComponent<UIMapLevel>();
		var t = level.transform;
		level.GetComponent<Button>().onClick.AddListener(level.OnClick);
		level.disabled = Add<Image>(t, "Disabled").gameObject;
		level.current = Add<Image>(t, "Current").gameObject;
		level.star1 = Add<Image>(t, "Star1").gameObject;
		level.star2 = Add<Image>(t, "Star2").gameObject;
		level.star3 = Add<Image>(t, "Star3").gameObject;
		level.shane = Add<Image>(t, "Shine").gameObject;
		level.reward = Add<Image>(t, "Reward").gameObject;
		level.numLabel = Txt(t, "Num");
		level.playerAvatar = Add<Image>(Node("Avatar", t, false).transform, "Photo");
		return level;
	}

	/// <summary>The level start: the goals of the selected level and the boosters to take along.</summary>
	static UITipBonusPanel StartLevelPanel(Transform panels)
	{
		var panel = Add<UITipBonusPanel>(panels, "StartLevelPanel");
		Set(panel, "bonusesElems", new GameObject[0]);
		var goals = Add<UITaskBar>(panel.transform, "Goals");
		goals.gameObject.AddComponent<GridLayoutGroup>();
		var goal = Prefab("Goal", typeof(UITaskItem)).GetComponent<UITaskItem>();
		goal.icon = Add<Image>(goal.transform, "Icon");
		goal.num = Txt(goal.transform, "Num");
		Set(goals, "TaskPrefab", goal);

		panel.bonuses = Node("Bonuses", panel.transform).GetComponent<RectTransform>();
		foreach (var type in new[] { ItemManager.ItemType.Steps, ItemManager.ItemType.Twist, ItemManager.ItemType.Firework, ItemManager.ItemType.Bomb })
		{
			// on (not taken), as the scene holds it; a change of a tip's choice shows the new price
			var tip = Tgl(panel.bonuses, type.ToString(), true, v => panel.RefreshPrice()).gameObject.AddComponent<UIBonusTip>();
			tip.itemType = type;
			tip.count = Txt(tip.transform, "Count").gameObject;
			tip.count.AddComponent<UIBonusText>().itemType = type;
			tip.tick = Node("Tick", tip.transform);
			// the plus buys more of the booster
			var info = Add<UIBonusInfo>(tip.transform, "Info");
			info.itemType = type;
			info.ActiveGr = Node("Active", info.transform);
			info.LockGr = Node("Lock", info.transform);
			info.plus = Btn(info.ActiveGr.transform, "Plus", info.OnClick).gameObject;
		}
		Set(panel, "_priceText", Txt(panel.transform, "Price"));
		Btn(panel.transform, "Play", panel.OnPlayClick);
		Close(panel, panel.OnCloseClick);
		return panel;
	}

	/// <summary>The tasks: a header, then the first task item that the panel copies for more.</summary>
	static UIGameTaskPanel GameTaskPanel(Transform panels)
	{
		var panel = Add<UIGameTaskPanel>(panels, "GameTaskPanel");
		panel.Container = Add<ToggleGroup>(panel.transform, "Tasks").transform;
		panel.Container.GetComponent<ToggleGroup>().allowSwitchOff = true;
		Txt(panel.Container, "Header");
		var item = Add<UIGameTaskItem>(panel.Container, "Task");
		var t = item.transform;
		// its "complete" clip ends with the Anim_TaskComplete event, which takes the item away
		item.gameObject.AddComponent<Animator>();
		var clipEvent = item.gameObject.AddComponent<ClipEvent>();
		clipEvent.state = "complete";
		clipEvent.method = "Anim_TaskComplete";
		var toggle = item.gameObject.AddComponent<Toggle>();
		toggle.group = panel.Container.GetComponent<ToggleGroup>();
		toggle.onValueChanged.AddListener(item.OnValueChanged);
		item.layoutElement = item.gameObject.AddComponent<LayoutElement>();
		item.icon = Add<Image>(t, "Icon");
		item.description = Term(t, "Description");
		item.progress = Txt(t, "Progress");
		item.levelNumText = Txt(t, "Level");
		item.completeState = Node("Complete", t, false);
		item.rewardObj = Node("Reward", t);
		item.rewardIcon = Add<Image>(Node("Icon", item.rewardObj.transform).transform, "Image");
		item.rewardCountText = Txt(item.rewardObj.transform, "Count");
		item.rewardTileText = Txt(item.rewardObj.transform, "Title");
		item.rewardGetBtn = Btn(item.rewardObj.transform, "Get", item.OnClickReciveBtn);
		item.actionBtn = Btn(item.rewardObj.transform, "Action", item.OnClickActionBtn);
		Close(panel);
		return panel;
	}

	/// <summary>A menu button that is locked until its level and shows its timer (chest or roulette).</summary>
	static void MenuTimerBtn(Transform parent, string name, UnityAction onClick, bool isRoulette)
	{
		var btn = Btn(parent, name, onClick).transform;
		// the lock image over the button until its level
		var lockBtn = Add<UILockBtn>(btn, "Lock");
		lockBtn.gameObject.AddComponent<Image>();
		lockBtn.isRoulette = isRoulette;
		lockBtn.isChest = !isRoulette;
		var timer = Node("Timer", btn);
		// on the button, so that it keeps running while it hides its timer
		var text = btn.gameObject.AddComponent<UIBonusHuntText>();
		text.isRoulette = isRoulette;
		Set(text, "text", Txt(timer.transform, "Text"));
		Set(text, "container", timer);
	}

	/// <summary>An animation event at the end of one state's clip (the Animator stand-in ends every clip with OnAnimComplete).</summary>
	public class ClipEvent : MonoBehaviour
	{
		public string state;
		public string method;

		void OnAnimComplete()
		{
			if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state))
				SendMessage(method);
		}
	}

	static Button Close(UIBasePanel panel, UnityAction onClick = null)
	{
		return Btn(panel.transform, "Close", onClick ?? panel.Hide);
	}

	/// <summary>A text whose Localize term the code sets.</summary>
	static Text Term(Transform parent, string name)
	{
		var text = Txt(parent, name);
		text.gameObject.AddComponent<Localize>();
		return text;
	}

	/// <summary>A plain message with its term and a Close button.</summary>
	static UIBasePanel Msg(Transform parent, string name, string term)
	{
		var panel = Add<UIBasePanel>(parent, name);
		Term(panel.transform, "Text").GetComponent<Localize>().Term = term;
		return panel;
	}

	/// <summary>The player panel, always shown, with its coins and the plus that opens the coins shop.</summary>
	static void PlayerCoins(UIPlayerPanel player)
	{
		Set(player, "_visible", true);
		player.useFocus = false;
		var coins = Node("Coins", player.transform).transform;
		Node("icon", coins);
		player.moneyText = Txt(coins, "Count");
		player.moneyText.gameObject.AddComponent<UIPlayerDataText>().dataName = "prem";
		player.moneyPlusBtn = Btn(coins, "Plus", player.OnClickPremPlus).gameObject;
	}

	/// <summary>The booster shop: a booster's name, description, count and price, bought with coins or a video.</summary>
	static void BuyBonusPanel(Transform panels)
	{
		var buyBonus = Add<UIBuyBonusPanel>(panels, "BuyBonusPanel");
		buyBonus.textName = Term(buyBonus.transform, "Name");
		buyBonus.textDesc = Term(buyBonus.transform, "Description");
		buyBonus.textCount = Txt(buyBonus.transform, "Count");
		buyBonus.icon = Add<Image>(buyBonus.transform, "Icon");
		buyBonus.textPrice = Txt(Btn(buyBonus.transform, "Buy", buyBonus.OnClickBuy).transform, "Price");
		Btn(buyBonus.transform, "Video", buyBonus.OnClickPlayVideo);
		Close(buyBonus);
	}

	/// <summary>The message that UIMsgPanel.Show fills with a title and a text.</summary>
	static void MsgPanel(Transform panels)
	{
		var msg = Add<UIMsgPanel>(panels, "MsgPanel");
		msg._tileText = Term(msg.transform, "Title");
		msg._msgText = Term(msg.transform, "Text");
		Btn(msg.transform, "Ok", msg.Hide);
	}

	/// <summary>A yes/no dialog whose body is a term (SetBody fills its {0}).</summary>
	static void Confirm(Transform parent, string name, string term)
	{
		var panel = Add<UIConfirmPanel>(parent, name);
		panel.textTile = Txt(panel.transform, "Title");
		panel.textBody = Term(panel.transform, "Body");
		panel.textBody.GetComponent<Localize>().Term = term;
		Btn(panel.transform, "Ok", panel.OnOkClick);
		Btn(panel.transform, "Cancel", panel.OnCancelClick);
	}

	/// <summary>Five stars that ShowStars turns on, and a button for each (zero-based).</summary>
	static Transform Stars(Transform parent, UnityAction<int> onClick)
	{
		var stars = Node("Stars", parent).transform;
		var buttons = Node("StarButtons", parent).transform;
		for (int i = 0; i < 5; i++)
		{
			int star = i;
			Add<Image>(stars, "Star" + (i + 1));
			Btn(buttons, "Star" + (i + 1), () => onClick(star));
		}
		return stars;
	}

	/// <summary>The coins shop's video and the coin packs of the catalog, with their sale view.</summary>
	static void CoinPacks(UICoinsShopPanel shop)
	{
		var ad = Node("Ad", shop.transform);
		Set(shop, "_adGroup", ad);
		Btn(ad.transform, "WatchVideo", shop.OnWatchVideoClick);
		Set(shop, "_coinsNumGroup", Node("CoinsNum", shop.transform));
		for (int i = 1; i <= 4; i++)
		{
			var item = Add<UIPurchaseCoinsItem>(shop.transform, "Pack" + i);
			item.purchaseID = "coins_" + i;
			item.purchaseSaleID = "coins_" + i + "_sale";
			item.textCoins = Txt(item.transform, "Coins");
			item.groupSale = Node("Sale", item.transform);
			item.textCoinsSale = Txt(item.groupSale.transform, "Coins");
			item.textCoinsOld = Txt(item.groupSale.transform, "OldCoins");
			item.textPrise = Txt(Btn(item.transform, "Buy", item.OnClickBuyBtn).transform, "Price");
		}
	}

	/// <summary>The choice between the local save and the server's, which SweetHouseServer.Init asks for.</summary>
	static void ChoiceVersion(Transform parent)
	{
		var choice = Add<UIChoiceVersionData>(parent, "ChoiceVersionDataPanel");
		choice.localLevelText = Txt(choice.transform, "LocalLevel");
		choice.localDateText = Txt(choice.transform, "LocalDate");
		choice.serverLevelText = Txt(choice.transform, "ServerLevel");
		choice.serverDateText = Txt(choice.transform, "ServerDate");
		Btn(choice.transform, "Local", choice.OnLocalClick);
		Btn(choice.transform, "Server", choice.OnServerClick);
	}

	#region map scenery and helpers
	/// <summary>
	/// The map's art: a background drifting with the levels, its decoration turned off outside the camera
	/// (a bush with variants, flowers), a castle from level 2 on, the road's mesh and the cookies under
	/// the level buttons that fly off when their level unlocks.
	/// </summary>
	static void MapScenery(MapUI map)
	{
		var root = map.transform;
		var back = Add<UIParallax>(root, "Background");
		back.target = map.levels.GetComponent<RectTransform>();
		var decor = Add<UIVisibleInCamera>(back.transform, "Decor");
		decor.camera = root.Find("Main Camera").GetComponent<Camera>();
		var bush = Add<SelectRandomChild>(decor.transform, "Bush");
		for (int i = 1; i <= 3; i++)
			Add<Image>(bush.transform, "Bush" + i);
		Add<Image>(decor.transform, "Flowers").transform.localPosition = new Vector3(0f, 100f, 0f);
		Add<Image>(back.transform, "Castle").gameObject.AddComponent<CurLevelBinding>().level = 1;

		// left and right points along the road, up the first levels' zigzag
		var road = Add<MeshBuilder>(root, "Road");
		road.gameObject.AddComponent<MeshFilter>();
		road._killChilds = true;
		for (int i = 0; i < 8; i++)
			Node("Point" + i, road.transform).transform.localPosition = new Vector3((i % 2 == 0 ? -40f : 40f) + (i / 2 % 4 == 1 ? 150f : i / 2 % 4 == 3 ? -150f : 0f), i / 2 * 200f, 0f);

		// two cookies below each of levels 2 to 4, in the levels' content so that they move with the map
		var cookies = Add<UIMapCookiesFx>(map.levels, "Cookies");
		cookies.levels = map.levels;
		cookies.CoociPrefabPS = Prefab("CookiePS", typeof(ParticleSystem), typeof(DestroyByPSComplete)).transform;
		for (int i = 1; i <= 6; i++)
			Add<Image>(cookies.transform, "Cookie" + i).transform.localPosition = new Vector3(i % 2 == 0 ? 40f : -40f, i * 100f - 40f, 0f);
	}

	/// <summary>The sound toggle's click, the profiles list's scrollbar, and the mobile and release builds' flags.</summary>
	static void MapHelpers(Transform root)
	{
		root.Find("Panels/SettingsPanel/Sound").gameObject.AddComponent<PlaySoundOnClick>();
		Add<Scrollbar>(root.Find("Panels/ChangeUserPanel/Scroll"), "Scrollbar").gameObject.AddComponent<UICnangeScrollSize>();
		// the store's rating is the mobile builds', the social login the release builds'
		root.Find("MainPanel/MobileLandscape/Rate").gameObject.AddComponent<MobileVisible>().visible = true;
		root.Find("PlayerPanel/Facebook").gameObject.AddComponent<ReleaseVisible>().visible = true;
	}
	#endregion
}
