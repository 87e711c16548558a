using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;
using Match3;

/// <summary>
/// The scenes list, the persistent managers (the Preloader's DontDestroyOnLoad objects), the placeholder
/// assets, and the Preloader and comics scenes.
/// </summary>
public static partial class Scenes
{
	// the clip names that the Sounds and AudioPlaylist components held
	[Serializable]
	class ClipNames
	{
		public string[] clips;
		public string[] music;
	}

	// the statistics definitions that GameStatistic held
	[Serializable]
	class StatDefs
	{
		public GameStatistic.StatDef[] stats;
	}

	public static void RegisterAll()
	{
		EngineHost.RegisterScene("Preloader", BuildPreloader);
		EngineHost.RegisterScene("ComicsStart", BuildComicsStart);
		EngineHost.RegisterScene("ComicsEnd", BuildComicsEnd);
		EngineHost.RegisterScene("Map", BuildMap);
		EngineHost.RegisterScene("Game", BuildGame);
		EngineHost.RegisterScene("TestMatch3", BuildTestMatch3);
		EngineHost.RegisterScene("EditorScene", BuildEditor);
		EngineHost.RegisterScene("Bot", BuildBot);
		EngineHost.RegisterScene("BotGraph", BuildBotGraph);
	}

	#region persistent
	/// <summary>
	/// The managers that the Preloader keeps with DontDestroyOnLoad, made once, in the order their Awake
	/// needs: LevelManager before GameSave (countLevels), and the managers that GameSave.Load loads before it.
	/// </summary>
	public static void Persistent()
	{
		if (GameController.inst)
			return;

		// inactive while it is filled, so that no Awake runs before the fields are set
		var root = Node("GameController", null, false);
		root.AddComponent<DontDestroyObject>();
		var tr = root.transform;
		root.AddComponent<GameController>();
		Icons(root.AddComponent<Assets>());

		Json(Add<Params>(tr, "Params"), "Params");
		Add<LevelManager>(tr, "LevelManager");
		Add<TutorialMan>(tr, "TutorialMan");
		Json(Add<GameStatistic>(tr, "GameStatistic"), "Statistics");
		Add<Game.OffersManager>(tr, "OffersManager");
		var tasks = Json(Add<GameTaskManager>(tr, "GameTaskManager"), "Tasks");
		foreach (var task in (List<GameTaskManager.TaskData>)Get(tasks, "_listTask"))
			task.icon = Icon("task_" + task.name);
		var levelTask = (GameTaskManager.TaskData)Get(tasks, "_levelTask");
		levelTask.icon = Icon("task_" + levelTask.name);
		var items = Json(Add<ItemManager>(tr, "ItemManager"), "Items");
		foreach (var item in (List<ItemManager.ItemData>)Get(items, "_items"))
			item.icon = Icon("item_" + item.type);
		var prizes = Json(Add<PrizeManager>(tr, "PrizeManager"), "Prizes");
		foreach (var prize in prizes.listPrize)
			prize.Prefab = Prefab(prize.name);
		Set(Add<GameSave>(tr, "GameSave"), "audioMixer", new AudioMixer { name = "AudioMixer" });

		var names = JsonUtility.FromJson<ClipNames>(Resources.Load<TextAsset>("Sounds").text);
		var sounds = Json(Add<Sounds>(tr, "Sounds"), "Sounds");
		Set(sounds, "audioSource", sounds.gameObject.AddComponent<AudioSource>());
		Set(sounds, "audioClips", Array.ConvertAll(names.clips, Clip));
		var playlist = Add<AudioPlaylist>(tr, "AudioPlaylist");
		Set(playlist, "_audioSource", playlist.gameObject.AddComponent<AudioSource>());
		var tracks = (Array)Get(Json(playlist, "AudioPlaylist"), "_clips");
		for (int i = 0; i < tracks.Length; i++)
			Set(tracks.GetValue(i), "clip", Clip(names.music[i]));

		Add<Notificator>(tr, "Notificator");
		Add<SocialManager>(tr, "SocialManager");
		Add<DBProc>(tr, "DBProc");
		// Flurry.Instance makes its own DontDestroyOnLoad object on first use
		Add<GameAnalytics>(tr, "GameAnalytics");
		Add<ADManager>(tr, "ADManager");
		Json(Add<InAppPurchase>(tr, "InAppPurchase"), "InAppPurchase");
		Add<SweetHouseServer>(tr, "SweetHouseServer");

		var loading = Add<UILoadingPanel>(tr, "UILoadingPanel");
		loading.OnStartLoadScene = new UnityEvent();
		var panel = Node("panel", loading.transform);
		Node("left", panel.transform);
		Node("right", panel.transform);
		Txt(panel.transform, "hint", "Loading...");
		Set(loading, "panel", panel);
		Set(loading, "progressBar", Sld(panel.transform, "progress", 0f, 1f, 0f));

		var wait = Add<UIWaitPanel>(tr, "UIWaitPanel");
		Txt(wait.transform, "Text", "Please wait...");
		var migrate = Add<UIMigrateRewardPanel>(tr, "UIMigrateRewardPanel");
		migrate.rewardText = Txt(Node("Reward", migrate.transform).transform, "Count", "0");

		// the start-bonus icons fly in on the map and are used in the level
		var bonuses = Add<UIMigrateBonuses>(tr, "UIMigrateBonuses");
		foreach (var type in new[] { ItemManager.ItemType.Steps, ItemManager.ItemType.Firework, ItemManager.ItemType.Bomb, ItemManager.ItemType.Twist })
			Add<UIStartBonus>(bonuses.transform, "StartBonus" + type).itemType = type;

		Add<ProcessDelay>(tr, "ProcessDelay");
		Add<ScreenOrientationsController>(tr, "ScreenOrientationsController");

		root.SetActive(true);
	}

	/// <summary>A public or private serialised field's value, as the scene held it.</summary>
	public static object Get(object target, string field)
	{
		for (var type = target.GetType(); type != null; type = type.BaseType)
		{
			var f = type.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			if (f != null)
				return f.GetValue(target);
		}
		throw new MissingFieldException(target.GetType().Name, field);
	}

	static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}
	#endregion

	#region assets
	/// <summary>A blank placeholder sprite of 4x4 pixels, its colour taken from its name.</summary>
	public static Sprite Icon(string name)
	{
		var tex = new Texture2D(4, 4);
		int h = name.GetHashCode();
		var c = new Color((h & 255) / 255f, ((h >> 8) & 255) / 255f, ((h >> 16) & 255) / 255f, 1f);
		for (int y = 0; y < 4; y++)
			for (int x = 0; x < 4; x++)
				tex.SetPixel(x, y, c);
		tex.Apply();
		var sprite = Sprite.Create(tex, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
		sprite.name = name;
		return sprite;
	}

	/// <summary>
	/// The icons and prefabs that the code asks GameController's Assets for: goal icons by stat name,
	/// the modes' goal icons, reward icons, the ladybug icons, the map's unlock fx.
	/// </summary>
	static void Icons(Assets assets)
	{
		var sprites = new List<string> { "PyramidIcon", "RockIcon", "SfinksIcon", "TotemIcon", "WellIcon" };
		foreach (var stat in JsonUtility.FromJson<StatDefs>(Resources.Load<TextAsset>("Statistics").text).stats)
			sprites.Add(stat.name);
		foreach (var reward in Enum.GetNames(typeof(RewardType)))
			sprites.Add(reward + "_icon");
		for (int i = 0; Algorithm.IsValidType(i); i++)
			sprites.Add("BugIcon" + i);
		foreach (var name in sprites)
			assets.data.Add(new Assets.Data { name = name, sprite = Icon(name) });

		var bugIcons = Prefab("BugTaskIcons");
		for (int i = 0; i < 4; i++)
			Add<Image>(bugIcons.transform, "Bug" + i);
		assets.data.Add(new Assets.Data { name = "BugTaskIcons", prefab = bugIcons });
		assets.data.Add(new Assets.Data { name = "NewLevelFx", prefab = Prefab("NewLevelFx", typeof(Image), typeof(Animator), typeof(DestoryByAnimComplete)) });
		BoardPrefabs(assets);
	}

	static List<Assets.Data> _board = new List<Assets.Data>();

	/// <summary>
	/// The board's prefabs (Spawner's Assets): jewels "Jewel0".."Jewel9" with their graphics and bonus
	/// children, the mode jewels, the cell tiles and the digger's damage. Made once per world; each call
	/// adds fresh entries, so that the modes' SwapData on one Assets leaves the others alone.
	/// </summary>
	public static void BoardPrefabs(Assets assets)
	{
		if (_board.Count == 0 || !_board[0].prefab)
		{
			_board.Clear();
			for (int i = 0; i < 10; i++)
				_board.Add(Board(JewelPrefab("Jewel" + i, 1)));
			_board.Add(Board(JewelPrefab("PyramidPart", 4, typeof(PyramidPart))));
			_board.Add(Board(JewelPrefab("JewelSfinks", 4, typeof(SfinksPart))));
			_board.Add(Board(JewelPrefab("JewelRock", 1)));
			_board.Add(Board(JewelPrefab("JewelKey", 1)));
			foreach (CellFlag flag in Enum.GetValues(typeof(CellFlag)))
				if (flag != CellFlag.None)
					_board.Add(Board(Prefab("Tile" + flag)));
			_board.Add(Board(Prefab("DiggerDamage")));
		}
		foreach (var d in _board)
			assets.data.Add(new Assets.Data { name = d.name, prefab = d.prefab });
	}

	static Assets.Data Board(GameObject prefab)
	{
		return new Assets.Data { name = prefab.name, prefab = prefab };
	}

	static GameObject JewelPrefab(string name, int graphics, params Type[] parts)
	{
		var go = Prefab(name);
		var gr = Node("graphics", go.transform);
		for (int i = 0; i < graphics; i++)
			Node(i.ToString(), gr.transform).AddComponent<SpriteRenderer>().sprite = Icon(name + "_" + i);
		var bonus = Node("bonus", go.transform);
		foreach (BonusType b in Enum.GetValues(typeof(BonusType)))
			if (b != BonusType.None)
				Node(b.ToString(), bonus.transform);
		// the bomb's graphic spins
		var bomb = bonus.transform.Find("Bomb").gameObject.AddComponent<BombFx>();
		bomb.gr = Node("gr", bomb.transform).transform;
		var jewel = go.AddComponent<Jewel>();
		Set(jewel, "graphics", gr);
		Set(jewel, "bonusGr", bonus);
		foreach (var part in parts)
			go.AddComponent(part);
		return go;
	}
	#endregion

	#region Preloader, comics
	public static void BuildPreloader()
	{
		Persistent();
		var root = Node("Preloader").transform;
		var preloader = root.gameObject.AddComponent<UIPreloader>();
		preloader.Landscape = Node("Landscape", root);
		Sld(preloader.Landscape.transform, "progress", 0f, 1f, 0f);
		preloader.Portrait = Node("Portrait", root);
		Sld(preloader.Portrait.transform, "progress", 0f, 1f, 0f);
		preloader.playBtn = Btn(root, "Play", preloader.OnClickPlayBtn, "play").gameObject;
		preloader.playBtn.transform.Find("Text").gameObject.AddComponent<UILocalize>();
		// the play button starts the game, and clears the start comics once they are seen
		preloader.canWaitClick = true;
		Add<Text>(root, "Version").gameObject.AddComponent<UIVersion>();
		// the version shows in the QA builds
		root.Find("Version").gameObject.AddComponent<QAVisible>().visible = true;
		Add<Camera>(root, "Main Camera").tag = "MainCamera";

		// SweetHouseServer.Init asks here when the server's save differs from the local one
		ChoiceVersion(root);
	}

	public static void BuildComicsStart()
	{
		Comics(4);
	}

	public static void BuildComicsEnd()
	{
		Comics(3);
	}

	/// <summary>The comic: its moving Animator beside ComicsInteractive, one Animator per slide, and a tap over all.</summary>
	static void Comics(int slides)
	{
		Persistent();
		var root = Node("Comics").transform;
		Add<Camera>(root, "Main Camera").tag = "MainCamera";
		var comics = Node("ComicsInteractive", root);
		comics.AddComponent<Animator>();
		var c = comics.AddComponent<ComicsInteractive>();
		for (int i = 1; i <= slides; i++)
			Add<Animator>(comics.transform, "Slide" + i).gameObject.AddComponent<Image>();
		Btn(root, "Tap", c.OnClick);
	}
	#endregion
}
