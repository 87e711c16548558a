/*
 * Runs the map's service features through Program commands, as a player would reach them: lives
 * and their shop, coin packs and purchase results, timed coin offers, roulette and chest prizes,
 * feedback and support mail, server saves and levels picked up at the preloader, tasks, profiles,
 * settings, the Facebook login, notifications, analytics output, screen orientation and the
 * comics. OpenMap and Reinstall both reset the world, can point it at an earlier run's data folder
 * so saved files carry over, then boot and run a few frames. Process-wide state changed by a test
 * (culture, the store's paid answer, the error stream, the profile list) is put back before the
 * test ends.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The map's jobs around the services (ads, store, game server, roulette), run through the start as a player
/// reaches them.
/// </summary>
public class ServiceTests
{
	// a fresh world (Facebook and the database too) with the persistent managers, the save at the given level,
	// then the map; a folder given is the data folder of an earlier run
	static void OpenMap(int level = 0, string folder = null)
	{
		// The data folder is set after the reset and before anything boots, so the managers load
		// from the earlier run's files.
		EngineHost.Reset();
		if (folder != null)
			EngineHost.persistentDataPath = folder;
		// The Facebook and database clients are reset along with the engine.
		Facebook.Unity.FB.ResetForHost();
		Firebase.Database.FirebaseDatabase.ResetForHost();
		Scenes.RegisterAll();
		Scenes.Persistent();
		MapUI.ResetStatic();
		// 0 keeps the save's own current level. A positive value becomes the current index, so
		// OpenMap(20) makes index 20 current.
		if (level > 0)
			GameSave.inst.Debug_SetCurrLevel(level);
		Program.Boot("Map");
		// Three frames let the map finish its startup before the test acts.
		Program.Run("frames 3");
	}

	static string Screen()
	{
		return Program.Run("screen");
	}

	[Fact]
	public void LivesGoAtLevelStartAndComeBackFromTheShopByCoinsOrVideo()
	{
		OpenMap();
		Program.Run("click Map/Levels/Level1");
		Program.Run("frames 2");
		Program.Run("click Map/Panels/StartLevelPanel/Play");
		Program.Run("wait 3");
		Assert.Equal("Game", GameController.currentSceneName);
		// Starting a level takes one of five lives and sets the refill time in the future.
		Assert.Equal(4, GameSave.inst.numLife);
		Assert.True(GameSave.inst.timeNextLife > GameSave.GetRealTime());

		OpenMap();
		// Five robs use up every life, so clicking the level brings up the lives-out panel.
		for (int i = 0; i < 5; i++)
			GameSave.inst.RobLife();
		Program.Run("click Map/Levels/Level1");
		Program.Run("frames 2");
		Assert.Same(UILifesOutPanel.current, PanelManager.focus);
		Program.Run("click Map/Panels/LifesOutPanel/Buy");
		Program.Run("frames 2");
		Program.Run("click Map/Panels/LifesShopPanel/BuyOne");
		// One life is bought for coins. The balance drops from 70 to 60, so a life costs 10 here.
		Assert.Equal(1, GameSave.inst.numLife);
		Assert.Equal(60, GameSave.inst.numPrem);

		Program.Run("click Map/PlayerPanel/Lifes/Plus");
		Program.Run("frames 2");
		Program.Run("click Map/Panels/LifesShopPanel/WatchVideo");
		// The video pays only once it has played, so the count stays at 1 until the wait is over.
		Assert.Equal(1, GameSave.inst.numLife);
		Program.Run("wait 3");
		Assert.Equal(2, GameSave.inst.numLife);

		// back after 25 days: the lives are full and the timer stops
		GameSave.inst.rootData.tnl = GameSave.GetRealTime() - 25L * 24 * 60 * 60 * 1000;
		// One frame lets the lives catch up with the back-dated tnl. 25 days is more than any
		// refill needs, so lives stop at 5 and timeNextLife becomes 0.
		Program.Run("frames 1");
		Assert.Equal(5, GameSave.inst.numLife);
		Assert.Equal(0, GameSave.inst.timeNextLife);

		// unlimited lives: no life is taken, also in the next run under another culture
		var culture = CultureInfo.CurrentCulture;
		// Unlimited lives are granted and saved under a culture that writes a decimal comma, then
		// read back under another culture. This checks that the stored value does not depend on
		// number formatting.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		GameSave.inst.ActiveUnlime(30);
		GameSave.inst.RobLife();
		Assert.Equal(5, GameSave.inst.numLife);
		Program.Run("frames 1");
		CultureInfo.CurrentCulture = new CultureInfo("en-US");
		// Reopening on the same folder means the unlimited state must come from the saved data.
		OpenMap(0, Application.persistentDataPath);
		// Puts back the culture the process had before the test.
		CultureInfo.CurrentCulture = culture;
		Assert.True(GameSave.inst.IsUnlimitLife());
	}

	[Fact]
	public void CoinsShopShowsCatalogPricesAndOnlyAPaidPurchaseAddsCoins()
	{
		OpenMap();
		Program.Run("click Map/PlayerPanel/Coins/Plus");
		Program.Run("frames 2");
		string screen = Screen();
		// Pack labels show the catalog price and the coin count.
		Assert.Contains("Map/Panels/CoinsShopPanel/Pack1/Buy/Price \"$0.99\"", screen);
		Assert.Contains("Map/Panels/CoinsShopPanel/Pack4/Coins \"2500\"", screen);

		// the store answers "not paid"
		Program.Run("click Map/Panels/CoinsShopPanel/Pack1/Buy");
		Program.Run("frames 2");
		// A failed purchase shows the fail panel, leaves the coins at 70 and does not set the
		// InAppPurchase flag.
		Assert.True(PanelManager.GetPanel("MsgBuyFailPanel").visible);
		Assert.Equal(70, GameSave.inst.numPrem);
		Assert.False(GameSave.GetData("InAppPurchase", false));

		// a video for coins
		Program.Run("click Map/Panels/MsgBuyFailPanel/Close");
		Program.Run("click Map/PlayerPanel/Coins/Plus");
		Program.Run("frames 2");
		Program.Run("click Map/Panels/CoinsShopPanel/Ad/WatchVideo");
		Program.Run("wait 3");
		// The coin video adds Params.inst.videoAdCoins.
		Assert.Equal(70 + Params.inst.videoAdCoins, GameSave.inst.numPrem);

		// a purchase that the test's own store answers as paid
		StandInStore.answerPaid = true;
		// answerPaid is static, so it is cleared in finally even if a step throws. Later tests
		// keep the unpaid answer.
		try
		{
			Program.Run("click Map/PlayerPanel/Coins/Plus");
			Program.Run("frames 2");
			Program.Run("click Map/Panels/CoinsShopPanel/Pack2/Buy");
			Program.Run("frames 2");
		}
		finally
		{
			StandInStore.answerPaid = false;
		}
		Assert.True(PanelManager.GetPanel("MsgBuySeccessPanel").visible);
		// Pack 2 adds 550 on top of the video's coins, and only this paid purchase sets the flag.
		Assert.Equal(70 + Params.inst.videoAdCoins + 550, GameSave.inst.numPrem);
		Assert.True(GameSave.GetData("InAppPurchase", false));
	}

	[Fact]
	public void CoinOffersStartAtLevels20And40And60AndTheShopShowsTheSaleWithItsTimer()
	{
		OpenMap(20);
		var offers = Game.OffersManager.inst;
		// a level's first completion reports its number
		offers.OnLevelComplete(19);
		// Level 19 is below the first threshold, so there is no offer. Level 20 starts
		// coins_offer0.
		Assert.Null(offers.GetCoinsOffer());
		offers.OnLevelComplete(20);
		Assert.Equal("coins_offer0", offers.GetCoinsOffer().name);

		// Back dismisses the focused panel before the sale button is clicked.
		Program.Run("key back");
		Program.Run("click Map/MainPanel/MobileLandscape/Offer/Sale");
		Program.Run("frames 2");
		string screen = Screen();
		// A new offer shows about twelve hours left, so the timer reads 11:59.
		Assert.Contains("Map/Panels/CoinsShopPanel/Offer/Timer \"11:59:", screen);
		// During the sale, pack 1 shows 150 coins next to its usual 100.
		Assert.Contains("Map/Panels/CoinsShopPanel/Pack1/Sale/Coins \"150\"", screen);
		Assert.Contains("Map/Panels/CoinsShopPanel/Pack1/Sale/OldCoins \"100\"", screen);
		// The video entry is hidden while an offer is shown.
		Assert.DoesNotContain("Map/Panels/CoinsShopPanel/Ad", screen);

		// one offer at a time: level 40's starts once level 20's is over (its start 13 hours back)
		offers.OnLevelComplete(40);
		Assert.False(offers.GetOffer("coins_offer1").IsStarted());
		// Moving the stored start 13 hours back puts coins_offer0 past its time. Load rereads it,
		// and only then does the level-40 report start the next offer. Level 60 follows the same
		// steps.
		GameSave.SetData("coins_offer0", GameController.timeNow.AddHours(-13).ToString());
		offers.Load();
		offers.OnLevelComplete(40);
		Assert.Equal("coins_offer1", offers.GetCoinsOffer().name);
		GameSave.SetData("coins_offer1", GameController.timeNow.AddHours(-13).ToString());
		offers.Load();
		offers.OnLevelComplete(60);
		Assert.Equal("coins_offer2", offers.GetCoinsOffer().name);
	}

	// coins, lives, unlimited lives and boosters: every prize adds to it
	static int Wealth()
	{
		// Unlimited lives count as 1, so granting them raises the sum. Each item type's count is
		// added on top of coins and lives.
		int sum = GameSave.inst.numPrem + GameSave.inst.numLife + (GameSave.inst.IsUnlimitLife() ? 1 : 0);
		foreach (ItemManager.ItemType type in Enum.GetValues(typeof(ItemManager.ItemType)))
			sum += ItemManager.inst.GetCount(type);
		return sum;
	}

	[Fact]
	public void TheRouletteAndTheChestOpenFreeThenLockAndCreditThePrize()
	{
		OpenMap(25);
		// With one life taken, a life prize has room to raise numLife.
		GameSave.inst.RobLife();
		// the prizes are drawn at random: this draw gives two that add to what the player has
		UnityEngine.Random.InitState(1);
		// the rate prompt of level 12 and later comes first
		Program.Run("key back");
		int wealth = Wealth();
		Program.Run("click Map/MainPanel/MobileLandscape/Roulette");
		Program.Run("frames 2");
		Program.Run("click Map/Panels/RoulettePanel/Spin");
		Program.Run("frames 2");
		// One spin counts once in s_spinRoul.
		Assert.Equal(1f, GameStatistic.inst.GetStatValue("s_spinRoul"));
		Assert.True(Wealth() > wealth);
		Assert.True(UIRoulettePanel.current.IsLockTimer());
		// The unlock time is stored under rl_time as its string form. It lies within a minute of
		// rouletteTimeSpinFree minutes from now.
		Assert.Equal(UIRoulettePanel.current.GetUnlockDataTime().ToString(), GameSave.GetData("rl_time", ""));
		Assert.InRange((UIRoulettePanel.current.GetUnlockDataTime() - GameController.timeNow).TotalMinutes, Params.inst.rouletteTimeSpinFree - 1, Params.inst.rouletteTimeSpinFree);
		Program.Run("click Map/Panels/RoulettePanel/Thanks");
		// While the roulette is locked, the spin button is gone.
		Assert.DoesNotContain("RoulettePanel/Spin [button]", Screen());
		Program.Run("click Map/Panels/RoulettePanel/Close");
		Program.Run("frames 2");
		// The map's roulette button counts down from 23:59.
		Assert.Contains("Map/MainPanel/MobileLandscape/Roulette/Timer/Text \"23:59:", Screen());

		// the chest: free, then paid while its timer runs
		Program.Run("click Map/MainPanel/MobileLandscape/Chest");
		Program.Run("frames 2");
		// The chest's first open is free.
		wealth = Wealth();
		Program.Run("click Map/Panels/BonusHuntPanel/Get");
		Assert.True(Wealth() > wealth);
		Program.Run("click Map/Panels/BonusHuntPanel/Thanks");
		Assert.True(UIBonusHuntPanel.current.IsLockTimer());
		// Once the chest is locked, opening it again costs 30 coins.
		Assert.Contains("Map/Panels/BonusHuntPanel/Unlock/Cost \"30\"", Screen());
		Program.Run("click Map/Panels/BonusHuntPanel/Unlock");
		// The paid unlock is the second open, so s_openBox reaches 2.
		Assert.Equal(2f, GameStatistic.inst.GetStatValue("s_openBox"));
	}

	[Fact]
	public void FeedbackAndSupportMailIsStoredByTheServer()
	{
		OpenMap();
		Program.Run("click Map/MainPanel/MobileLandscape/Feedback");
		Program.Run("frames 2");
		Program.Run("click Map/Panels/FeedbackPanel/StarButtons/Star4");
		Program.Run("input Map/Panels/FeedbackPanel/Message Nice game");
		Program.Run("click Map/Panels/FeedbackPanel/Send");
		Program.Run("frames 3");
		Assert.Contains("Map/Panels/MsgPanel/Text \"Your message has been sent. Thank you!\"", Screen());
		Program.Run("click Map/Panels/MsgPanel/Ok");

		Program.Run("click Map/MainPanel/MobileLandscape/Support");
		Program.Run("frames 2");
		Program.Run("input Map/Panels/SupportPanel/Title Lost coins");
		Program.Run("input Map/Panels/SupportPanel/Body Where are they?");
		Program.Run("click Map/Panels/SupportPanel/Send");
		// The support send needs a longer wait than the feedback before its reply shows.
		Program.Run("wait 16");
		Assert.Contains("Map/Panels/MsgPanel/Text \"Your message has been sent. Thank you!\"", Screen());

		// Each sent message is a file under server/mail in the data folder, so two sends make two
		// files.
		var mail = Directory.GetFiles(Path.Combine(Application.persistentDataPath, "server", "mail"));
		Assert.Equal(2, mail.Length);
		// The order of the files is not relied on: both are read together before searching.
		string all = File.ReadAllText(mail[0]) + File.ReadAllText(mail[1]);
		Assert.Contains("Subject: [****]", all);
		Assert.Contains("Nice game", all);
		Assert.Contains("Subject: Lost coins", all);
	}

	// the device loses its local data (the server keeps its saves), then the preloader opens again
	static void Reinstall()
	{
		// The path is read before the reset and set again afterwards, so the server files survive
		// while PlayerPrefs are wiped.
		string folder = Application.persistentDataPath;
		EngineHost.Reset();
		EngineHost.persistentDataPath = folder;
		PlayerPrefs.DeleteAll();
		Program.Boot("Preloader");
		Program.Run("frames 5");
	}

	[Fact]
	public void AfterAReinstallThePlayerTakesTheServersSaveAtThePreloader()
	{
		EngineHost.Reset();
		Program.Boot("Preloader");
		Program.Run("frames 5");
		GameSave.inst.Debug_SetCurrLevel(3);
		// Save stores index 3, which the choice panel shows as Level: 4.
		GameSave.inst.Save();

		Reinstall();
		// The new local save is at index 0, shown as Level: 1 against the server's Level: 4.
		Assert.Equal(0, GameSave.inst.currentLevel);
		string screen = Screen();
		Assert.Contains("Preloader/ChoiceVersionDataPanel/LocalLevel \"Level: 1\"", screen);
		Assert.Contains("Preloader/ChoiceVersionDataPanel/ServerLevel \"Level: 4\"", screen);
		Program.Run("click Preloader/ChoiceVersionDataPanel/Server");
		Program.Run("frames 2");
		// Choosing the server save sets index 3 and writes it to the current user's file, where it
		// is read back as field cl.
		Assert.Equal(3, GameSave.inst.currentLevel);
		Assert.Equal(3, JsonUtility.FromJson<GameSave.DataRoot>(FileData.LoadDataFromFile(UsersController.currentUserName)).cl);
	}

	[Fact]
	public void ThePreloaderCachesTheServersLevelsAndAsksForNoChoiceAtTheSameLevel()
	{
		EngineHost.Reset();
		// the server has level 1 with 33 steps
		var level = JsonUtility.FromJson<LevelManager.LevelData>(Resources.Load<TextAsset>("Levels/level_1").text);
		level.requirements.Find(r => r.stat == "t_steps").need = 33;
		// The preloader reads level_1.json from server/levels and caches it, so level index 0 ends
		// up with 33 steps.
		string levels = Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "server", "levels")).FullName;
		File.WriteAllText(Path.Combine(levels, "level_1.json"), JsonUtility.ToJson(level));
		Program.Boot("Preloader");
		Program.Run("wait 3");
		Assert.Equal(33, LevelManager.inst.GetLevelData(0).GetRequirementNeed("t_steps"));
		Program.Run("click Preloader/Play");

		// the server's save is at the same level, saved at another time
		Reinstall();
		// With the same level on both sides, no choice panel is shown, even though the save times
		// differ.
		Assert.DoesNotContain("ChoiceVersionDataPanel", Screen());
	}

	[Fact]
	public void TasksListProgressClaimBadgeAndActions()
	{
		// At index 6, level 3 is among the won levels. Its task reward is ready, so the badge
		// shows.
		OpenMap(6);
		var badge = GameObject.Find("Badge");
		Assert.True(badge.activeSelf);
		Program.Run("click Map/MainPanel/MobileLandscape/Tasks");
		Program.Run("frames 2");
		string screen = Screen();
		Assert.Contains("Description \"Spin the roulette\"", screen);
		Assert.Contains("Description \"Log in with Facebook\"", screen);

		// level 3 is done: its reward is claimed
		Program.Run("click Map/Panels/GameTaskPanel/Tasks/Task(Clone)/Reward/Get");
		Program.Run("frames 2");
		// The claim adds 20 to the starting 70 coins and clears the badge.
		Assert.Equal(90, GameSave.inst.numPrem);
		Assert.False(badge.activeSelf);

		// the roulette task's action opens the roulette; a spin completes it
		var items = Object.FindObjectsOfType<UIGameTaskItem>();
		var roulette = System.Array.Find(items, it => it.description.text == "Spin the roulette");
		// Progress reads 0/1 before any spin.
		Assert.Equal("0/1", roulette.progress.text);
		// The item's action button is invoked directly. It must open the roulette and give it
		// focus.
		roulette.actionBtn.onClick.Invoke();
		Program.Run("frames 2");
		Assert.Same(UIRoulettePanel.current, PanelManager.focus);
		Program.Run("click Map/Panels/RoulettePanel/Spin");
		Program.Run("click Map/Panels/RoulettePanel/Thanks");
		Program.Run("click Map/Panels/RoulettePanel/Close");
		Program.Run("frames 2");
		// Finishing the spin task makes a reward claimable again, so the badge comes back.
		Assert.True(badge.activeSelf);
	}

	[Fact]
	public void ProfilesAreCreatedSelectedAndDeletedAndTheSaveFollows()
	{
		OpenMap(4);
		string first = UsersController.currentUserName;
		// Unlimited lives go to the first profile, to show they do not carry into a new one.
		GameSave.inst.ActiveUnlime(30);
		Program.Run("click Map/MainPanel/MobileLandscape/Profiles");
		Program.Run("frames 2");
		Program.Run("click Map/Panels/ChangeUserPanel/Create");
		Program.Run("frames 2");
		Program.Run("input Map/Panels/EnterNamePanel/Name Bob");
		Program.Run("click Map/Panels/EnterNamePanel/Ok");
		Program.Run("frames 2");
		Assert.Contains("Bob", UsersController.GetUsersList());
		Program.Run("click Map/Panels/ChangeUserPanel/Ok");
		Program.Run("wait 2");
		// Switching to Bob loads Bob's own save: index 0 and no unlimited lives.
		Assert.Equal("Bob", UsersController.currentUserName);
		Assert.Equal(0, GameSave.inst.currentLevel);
		Assert.False(GameSave.inst.IsUnlimitLife());

		// the first profile is deleted after the confirmation
		Program.Run("click Map/MainPanel/MobileLandscape/Profiles");
		Program.Run("frames 2");
		Program.Run("toggle Map/Panels/ChangeUserPanel/Scroll/Users/User/Toggle on");
		Program.Run("click Map/Panels/ChangeUserPanel/Delete");
		Program.Run("frames 2");
		// The profile stays until the confirmation's Ok is clicked.
		Assert.Contains(first, UsersController.GetUsersList());
		Program.Run("click Map/Panels/DeleteUserConfirmPanel/Ok");
		Program.Run("frames 2");
		Assert.DoesNotContain(first, UsersController.GetUsersList());
		// Deleting another profile leaves Bob current.
		Assert.Equal("Bob", UsersController.currentUserName);

		// the profiles live in a static list: the next tests get the first one back
		UsersController.CreateUser(first);
		UsersController.SelectUser(first);
		UsersController.DeleteUser("Bob");
	}

	[Fact]
	public void SettingsToggleLanguageMusicSoundAndFullScreenAndShowTheVersion()
	{
		OpenMap();
		Program.Run("click Map/MainPanel/MobileLandscape/Settings");
		Program.Run("frames 2");
		Assert.Contains("Map/Panels/SettingsPanel/Version \"ver. ", Screen());
		Program.Run("toggle Map/Panels/SettingsPanel/Music off");
		Program.Run("toggle Map/Panels/SettingsPanel/Sound off");
		Program.Run("toggle Map/Panels/SettingsPanel/FullScreen on");
		// Each toggle sets its save flag at once.
		Assert.True(GameSave.inst.musicMute && GameSave.inst.sfxMute && GameSave.inst.fullScreen);
		Program.Run("toggle Map/Panels/SettingsPanel/Languages/Russian on");
		Program.Run("frames 2");
		Assert.Equal("Russian", I2.Loc.LocalizationManager.CurrentLanguage);
		Program.Run("toggle Map/Panels/SettingsPanel/Languages/English on");
		Program.Run("frames 2");
		Assert.Equal("English", I2.Loc.LocalizationManager.CurrentLanguage);
	}

	[Fact]
	public void FacebookLoginShowsFriendsOnTheMapThenInviteShareAndLogout()
	{
		OpenMap(6);
		Program.Run("click Map/PlayerPanel/Facebook/Login");
		Program.Run("wait 2");
		string screen = Screen();
		Assert.Contains("Map/PlayerPanel/Facebook/Logout [button]", screen);
		// Friends' avatars appear on the buttons of the levels they have reached.
		Assert.Contains("Map/Levels/Level4/Avatar/Photo", screen);
		Assert.Contains("Map/Levels/Level7/Avatar/Photo", screen);
		// the friends' levels come from the database
		Assert.Contains("Map/Levels/Level8/Avatar/Photo", screen);
		// One login counts once in s_fbLogin.
		Assert.Equal(1f, GameStatistic.inst.GetStatValue("s_fbLogin"));
		// a photo that fails to download is neither shown nor kept
		var friend = new SocialManager.SocialUserData { id = "100000000000009", name = "Ann", level = 2 };
		SocialManager.inst.StartCoroutine(SocialManager.inst.LoadPhoto(friend, "https://graph.example/ann.jpg"));
		Program.Run("frames 2");
		Assert.Null(friend.photo);

		Program.Run("key back");
		UIGiftOfferPanel.inst.ShowQueue();
		Program.Run("frames 2");
		Program.Run("click Map/Panels/GiftOfferPanel/Invite");
		Program.Run("frames 2");
		// one for each of the three friends invited
		Assert.Equal(3f, GameStatistic.inst.GetStatValue("s_fbinvite"));
		UIGiftOfferPanel.inst.ShowQueue();
		Program.Run("frames 2");
		Program.Run("click Map/Panels/GiftOfferPanel/Share");
		Program.Run("frames 2");
		Assert.Equal(1f, GameStatistic.inst.GetStatValue("s_fbshare"));

		// Logging out switches the player panel back to the Login button.
		Program.Run("click Map/PlayerPanel/Facebook/Logout");
		Program.Run("frames 2");
		Assert.Contains("Map/PlayerPanel/Facebook/Login [button]", Screen());
	}

	[Fact]
	public void TheFacebookLoginIsKeptForTheNextRunsUntilLogout()
	{
		OpenMap();
		Program.Run("click Map/PlayerPanel/Facebook/Login");
		Program.Run("wait 2");
		string folder = Application.persistentDataPath;
		// Reopening on the same folder keeps the login. After the logout, the next run shows Login
		// again.
		OpenMap(0, folder);
		Assert.Contains("Map/PlayerPanel/Facebook/Logout [button]", Screen());
		Program.Run("click Map/PlayerPanel/Facebook/Logout");
		OpenMap(0, folder);
		Assert.Contains("Map/PlayerPanel/Facebook/Login [button]", Screen());
	}

	[Fact]
	public void NotificationsAreScheduledOnPauseAndCancelledOnResume()
	{
		OpenMap();
		// Three lives are taken, so a refill is pending when the app pauses.
		for (int i = 0; i < 3; i++)
			GameSave.inst.RobLife();
		Program.Run("pause");
		var scheduled = SimpleAndroidNotifications.NotificationManager.scheduled;
		// the lives are full again in an hour
		Assert.Contains(scheduled, n => n.Delay.TotalMinutes > 59 && n.Delay.TotalMinutes <= 60);
		// At least six notifications are scheduled in all.
		Assert.True(scheduled.Count >= 6);
		Program.Run("resume");
		// Resume clears the whole scheduled list.
		Assert.Empty(scheduled);
	}

	[Fact]
	public void AnalyticsEventsReachFlurryAndUnityAnalytics()
	{
		// Both analytics outputs go to the error stream. It is sent to a StringWriter and restored
		// in finally, even if a step throws.
		var log = new StringWriter();
		var err = System.Console.Error;
		System.Console.SetError(log);
		try
		{
			OpenMap();
			Program.Run("click Map/PlayerPanel/Coins/Plus");
			Program.Run("frames 2");
			Program.Run("click Map/Panels/CoinsShopPanel/Pack1/Buy");
		}
		finally
		{
			System.Console.SetError(err);
		}
		// The failed purchase event carries level 1 and pack 1's product id.
		Assert.Contains("Flurry: PURCHASE_FAIL {level=1, productID=coins_1}", log.ToString());
		Assert.Contains("Analytics: PURCHASE_FAIL {level=1, productID=coins_1}", log.ToString());
	}

	[Fact]
	public void TurningTheScreenSwitchesThePreloaderLayoutAndKeepsTheMapMenu()
	{
		EngineHost.Reset();
		Program.Boot("Preloader");
		Program.Run("frames 2");
		// The screen starts in portrait. After it is set to 1920 × 1080, the preloader switches to
		// its landscape root within two frames.
		Assert.Contains("Preloader/Portrait/progress", Screen());
		EngineHost.screenWidth = 1920;
		EngineHost.screenHeight = 1080;
		Program.Run("frames 2");
		Assert.Contains("Preloader/Landscape/progress", Screen());
		Assert.DoesNotContain("Preloader/Portrait/progress", Screen());

		// the map panel shows its mobile root in either orientation
		OpenMap();
		EngineHost.screenWidth = 1920;
		EngineHost.screenHeight = 1080;
		Program.Run("frames 2");
		Assert.Contains("Map/MainPanel/MobileLandscape/Settings [button]", Screen());
		// On the map, the mobile root shows and Portrait stays off.
		Assert.False(UIMapMainPanel.inst.Portrait.activeSelf);
	}

	[Fact]
	public void ComicsAdvanceByTimerAndTapThenGoToTheMap()
	{
		EngineHost.Reset();
		Program.Boot("ComicsStart");
		var slides = Object.FindObjectOfType<ComicsInteractive>().GetComponentsInChildren<Animator>();
		// slides[0] is the moving animator
		Assert.False(slides[2].enabled);
		Program.Run("wait 4.5");
		Assert.True(slides[2].enabled);
		Assert.False(slides[3].enabled);
		// a tap ends the slide, the next tap moves on
		Program.Run("click Comics/Tap");
		Program.Run("click Comics/Tap");
		Assert.True(slides[3].enabled);
		Program.Run("wait 20");
		// Without taps, the comics are still in their own scene after 20 more seconds.
		Assert.Equal("ComicsStart", GameController.currentSceneName);
		Program.Run("click Comics/Tap");
		Program.Run("click Comics/Tap");
		Program.Run("wait 3");
		// The last two taps leave the comics for the map.
		Assert.Equal("Map", GameController.currentSceneName);
	}
}
