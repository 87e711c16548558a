/*
 * Builds three developer scenes: the level editor, the bot runner and the bot's graphs. Each
 * builder first calls Persistent, which only builds the shared managers if GameController.inst is
 * not yet set, then builds its objects under one root with a camera tagged MainCamera. The editor
 * and bot scenes get their board from MakeGameField, the same builder the Game scene uses, and
 * attach their own controller to the GameField object. Buttons, sliders and inputs are wired
 * straight to the controllers' methods and fields, or through Set with a field's name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Match3;

/// <summary>
/// The developer's scenes: the level editor (EditorScene), the test bot (Bot) and the bot's graphs
/// (BotGraph).
/// </summary>
public static partial class Scenes
{
	// the goals that the editor offers, after "-" (no goal)
	static readonly string[] editorGoals = { "t_score", "t_elem0", "t_elem1", "t_elem2", "t_elem3", "t_elem4", "t_elem5", "t_elem6",
		"t_under", "t_freeze", "t_brick", "t_downElem", "t_special", "t_bag", "t_box", "t_stars" };

	#region EditorScene
	/// <summary>
	/// The board with EditorField on it, the tools, the level's actions, the settings panel, a
	/// counter per colour and the analysis text.
	/// </summary>
	static void BuildEditor()
	{
		Persistent();
		// This static flag outlives the scene: GameHelpers reads it when a Game scene is built
		// later, so levels started from here show the Dev button.
		levelFromEditor = true;
		var root = Node("Editor").transform;
		Add<Camera>(root, "Main Camera").gameObject.tag = "MainCamera";
		var gf = MakeGameField(root);
		var editor = gf.gameObject.AddComponent<EditorField>();
		editor.gf = gf;

		// tools: one at a time
		var tools = Node("Tools", root).transform;
		// Seven jewel tools, indices 0 to 6, the same colours as the seven counters below.
		for (int i = 0; i < 7; i++)
		{
			// Copying the loop variable gives each lambda its own value; capturing i itself would
			// make every button pass 7, its value after the loop.
			int type = i;
			Btn(tools, "Jewel" + i, () => editor.OnSelectJewel(type));
		}
		for (int i = 0; i < 4; i++)
		{
			int type = i;
			Btn(tools, "Bug" + i, () => editor.OnSelectBug(type));
		}
		Btn(tools, "Delete", editor.OnDelSelect);
		// One button per CellFlag except None, named like "Flag" plus the flag's name, handing its
		// integer value to OnSelectFlag.
		foreach (CellFlag flag in Enum.GetValues(typeof(CellFlag)))
		{
			if (flag == CellFlag.None)
				continue;
			int value = (int)flag;
			Btn(tools, "Flag" + flag, () => editor.OnSelectFlag(value));
		}
		Btn(tools, "Special", editor.OnSelectSpecial);
		// As with the flags, one button per BonusType except None, passing the enum's integer
		// value.
		foreach (BonusType bonus in Enum.GetValues(typeof(BonusType)))
		{
			if (bonus == BonusType.None)
				continue;
			int value = (int)bonus;
			Btn(tools, "Bonus" + bonus, () => editor.OnSelectBonus(value));
		}

		// the level
		var actions = Node("Actions", root).transform;
		editor.numLevelLabel = Txt(actions, "Level", "1");
		Btn(actions, "Prev", editor.EditPrevLevel, "<");
		Btn(actions, "Next", editor.EditNextLevel, ">");
		var move = EditorInput(actions, "MoveLevel", "");
		// The listener ignores the typed text and hands over the InputField itself, so
		// SubmitMoveLevel reads the field directly.
		move.onEndEdit.AddListener(text => editor.SubmitMoveLevel(move));
		Btn(actions, "Clear", editor.OnClearDown, "Clear");
		Btn(actions, "Fill", editor.FillField, "Fill");
		Btn(actions, "Save", editor.Save, "Save");
		Btn(actions, "Play", editor.PlayGame, "Play");
		Btn(actions, "Bot", editor.StartBot, "Bot");
		Btn(actions, "Map", editor.GotoMap, "Map");
		Btn(actions, "ClearSave", editor.ClearSave, "Clear save");

		SettingLevelPanel(root);

		var counts = Node("Counts", root).transform;
		// UIElemCount's type is its index, so counter i pairs with jewel tool i.
		for (int i = 0; i < 7; i++)
		{
			var count = Add<UIElemCount>(counts, "Elem" + i);
			count.type = i;
			count.text = Txt(count.transform, "Count", "0");
		}

		// the column numbers along the board
		var numCells = Node("NumCells", root, false);
		for (int i = 0; i < 9; i++)
			Txt(numCells.transform, "Num" + i);
		// The component is added while its object is inactive, so its Awake runs only at
		// SetActive(true), after all nine column labels exist.
		numCells.AddComponent<UIEditNumCells>();
		numCells.SetActive(true);

		var analize = Add<UIAnalizeOut>(root, "Analize");
		analize.analizator = gf.analize;
		analize.outText = Txt(analize.transform, "Text");
	}

	static UISettingLevelPanel SettingLevelPanel(Transform root)
	{
		var panel = Add<UISettingLevelPanel>(root, "Settings");
		var tr = panel.transform;
		// The options are the enum's names in declaration order, so option index i is the i-th
		// declared mode.
		panel.mode = EditorDropdown(tr, "Mode", Enum.GetNames(typeof(Match3LevelMode)));
		panel.steps = EditorInput(tr, "Steps", "0");

		// The "-" entry at index 0 shifts every goal by one: "t_score" is option 1 and "t_stars"
		// option 16.
		var goals = new List<string> { "-" };
		goals.AddRange(editorGoals);
		panel.goalStats = new Dropdown[4];
		panel.goalNeeds = new InputField[4];
		// Four goal rows, each a stat dropdown and a needed amount, stored at the same index in
		// both arrays.
		for (int g = 0; g < 4; g++)
		{
			var goal = Node("Goal" + g, tr).transform;
			panel.goalStats[g] = EditorDropdown(goal, "Stat", goals.ToArray());
			panel.goalNeeds[g] = EditorInput(goal, "Need", "0");
		}

		panel.chanceTicks = new Toggle[7];
		panel.chances = new InputField[7];
		// Seven chance rows, one per colour, each a tick and a value at the same index.
		for (int i = 0; i < 7; i++)
		{
			var chance = Node("Chance" + i, tr).transform;
			panel.chanceTicks[i] = Tgl(chance, "Tick", false);
			panel.chances[i] = EditorInput(chance, "Value", "0");
		}

		panel.stars = new InputField[3];
		for (int i = 0; i < 3; i++)
			panel.stars[i] = EditorInput(tr, "Star" + (i + 1), "0");

		var rewardEx = Add<UIEditRewardExPanel>(tr, "RewardEx");
		rewardEx.coeff = EditorInput(rewardEx.transform, "Coeff", "0");
		rewardEx.count = EditorInput(rewardEx.transform, "Count", "0");
		rewardEx.coins = EditorInput(rewardEx.transform, "Coins", "0");
		panel.rewardEx = rewardEx;

		panel.rewards = Node("Rewards", tr).transform;
		Btn(tr, "AddReward", () => panel.AddReward(), "+");
		// The reward row template, kept as rewardPrefab; its type dropdown offers only Coins.
		var item = Prefab("RewardItem").AddComponent<UIEditRewardItem>();
		item.dropdownType = EditorDropdown(item.transform, "Type", new[] { RewardType.Coins.ToString() });
		item.inputCount = EditorInput(item.transform, "Count", "0");
		Btn(item.transform, "Delete", item.OnDelClick, "x");
		panel.rewardPrefab = item;
		return panel;
	}

	/// <summary>The ladybug: a jewel whose Bug shows the child of its colour.</summary>
	static GameObject BugPrefab()
	{
		// JewelPrefab gives the bug seven graphics children named "0" to "6", so types[i] is the
		// child for colour i.
		var go = JewelPrefab("Bug", 7, typeof(Bug));
		var bug = go.GetComponent<Bug>();
		bug.animator = go.AddComponent<Animator>();
		var graphics = go.transform.Find("graphics");
		bug.types = new GameObject[graphics.childCount];
		for (int i = 0; i < bug.types.Length; i++)
			bug.types[i] = graphics.GetChild(i).gameObject;
		return go;
	}

	static InputField EditorInput(Transform parent, string name, string text)
	{
		var input = Add<InputField>(parent, name);
		input.text = text;
		return input;
	}

	/// <summary>
	/// Options are appended to whatever the new Dropdown already holds; its selected value is left
	/// untouched.
	/// </summary>
	static Dropdown EditorDropdown(Transform parent, string name, string[] options)
	{
		var dropdown = Add<Dropdown>(parent, name);
		foreach (var option in options)
			dropdown.options.Add(new Dropdown.OptionData { text = option });
		return dropdown;
	}
	#endregion

	#region Bot
	/// <summary>
	/// The level as the Game scene plays it, with Match3Bot on the board, and the bot's controls:
	/// simple run, pass settings, speed, records and the way to the graphs.
	/// </summary>
	static void BuildBot()
	{
		Persistent();
		// BotStaistic gets its own root object, beside the "Bot" root rather than under it.
		Node("BotStaistic").AddComponent<BotStaistic>();
		var root = Node("Bot").transform;
		Add<Camera>(root, "Main Camera").gameObject.tag = "MainCamera";
		var gf = MakeGameField(root);
		// Match3Bot sits on the GameField object, beside the board's logic components.
		var bot = gf.gameObject.AddComponent<Match3Bot>();

		// The bot plays through a Level with its finish splash (built inactive), an out-of-steps
		// panel and a summary panel, as the Game scene has.
		var level = Add<Level>(root, "Level");
		level.finishSplash = Node("FinishSplash", root, false);
		var outSteps = Add<UIOutStepsPanel>(root, "OutStepsPanel");
		outSteps.textCount = Txt(outSteps.transform, "Count");
		outSteps.textPrice = Txt(outSteps.transform, "Price");
		level.outStepsPanel = outSteps;
		var gameUI = Add<GameUI>(root, "GameUI");
		gameUI.SummaryPanel = Add<UILevelSummaryPanel>(gameUI.transform, "SummaryPanel");

		var ui = Add<UIBotController>(root, "UI");
		var tr = ui.transform;
		ui.botLogic = bot;
		ui.numLevelText = Txt(tr, "Level", "1");
		ui.recordText = Txt(tr, "Records");
		Btn(tr, "Prev", ui.EditPrevLevel, "<");
		Btn(tr, "Next", ui.EditNextLevel, ">");
		Btn(tr, "Edit", ui.EditCurLevel, "Edit");
		Btn(tr, "Graph", () => ui.GotoScene("BotGraph"), "Graph");
		// Speed runs from 0.1 to 20 and starts at 1.
		ui.timeSlider = Sld(tr, "Speed", 0.1f, 20f, 1f, ui.OnSpeedSliderChanged);
		// at the bot's own default, so a saved value other than it reaches the bot
		ui.passBotDifSlider = Sld(tr, "BotDif", 0f, 1f, bot.botDif, ui.OnBotDifChanged);
		Btn(tr, "StartSimple", ui.OnClickStartSimple, "Start");
		Btn(tr, "Stop", ui.OnClickStop, "Stop");

		var pass = Node("Pass", tr).transform;
		// A pass defaults to level 1 through level 1, 10 runs, difficulty 0.5.
		ui.passStart = EditorInput(pass, "Start", "1");
		ui.passEnd = EditorInput(pass, "End", "1");
		ui.passCount = EditorInput(pass, "Count", "10");
		ui.passLevelDiffSlider = Sld(pass, "LevelDiff", 0f, 1f, 0.5f);
		ui.passIsDiffToggle = Tgl(pass, "IsDiff", false);
		ui.passComment = EditorInput(pass, "Comment", "");
		ui.passVerDropdown = Add<Dropdown>(pass, "Version");
		Btn(pass, "StartPass", ui.OnClickStartPass, "Start pass");
		Btn(pass, "TestThis", ui.OnClickTestThis, "Test this");

		var analize = Add<UIAnalizeOut>(root, "Analize");
		analize.analizator = gf.analize;
		analize.outText = Txt(analize.transform, "Text");
	}
	#endregion

	#region BotGraph
	/// <summary>
	/// The graph image drawn by GraphBuilder, and three rows that each choose a pass, up to three
	/// metrics in their colours, and steps on or off.
	/// </summary>
	static void BuildBotGraph()
	{
		Persistent();
		Node("BotStaistic").AddComponent<BotStaistic>();
		var root = Node("BotGraph").transform;
		Add<Camera>(root, "Main Camera").gameObject.tag = "MainCamera";

		// The graph's image is 800 by 600 units.
		var image = Add<Image>(root, "Graph");
		image.rectTransform.sizeDelta = new Vector2(800, 600);
		var graph = image.gameObject.AddComponent<GraphBuilder>();
		// GraphBuilder draws its labels from this digit strip.
		graph._fontTex = DigitsFont();

		var ui = Add<UIBotGraph>(root, "UI");
		ui.graphBuilder = graph;
		Btn(root, "Back", ui.BackToBot, "Back");
		// Nine colours, three per row: row i, metric j takes colors[i * 3 + j], so row 1's third
		// metric takes index 5, (0, 0.7, 0.7).
		Color[] colors = { new Color(1f, 0f, 0f), new Color(0f, 0.7f, 0f), new Color(0f, 0f, 1f), new Color(1f, 0.5f, 0f), new Color(0.8f, 0f, 0.8f),
			new Color(0f, 0.7f, 0.7f), Color.black, new Color(0.5f, 0.5f, 0.5f), new Color(0.7f, 0.7f, 0f) };
		var metrics = new List<UIBotGraph.MetricVerData>();
		for (int i = 0; i < 3; i++)
		{
			var row = Node("Ver" + i, ui.transform).transform;
			var ver = new UIBotGraph.MetricVerData();
			ver.selectVer = Add<Dropdown>(row, "Version");
			ver.comment = Txt(row, "Comment");
			// The delete button gets no listener here; only the reference is stored in the row's
			// data.
			ver.delVer = Btn(row, "Delete", null, "x");
			ver.withStepsToggele = Tgl(row, "WithSteps", false);
			for (int j = 0; j < 3; j++)
			{
				var metric = Add<Dropdown>(row, "Metric" + j);
				metric.gameObject.AddComponent<Image>().color = colors[i * 3 + j];
				ver.metricsVer.Add(metric);
			}
			metrics.Add(ver);
		}
		// The rows reach UIBotGraph through Set with the field name "_metrics", in row order 0 to
		// 2.
		Set(ui, "_metrics", metrics);
	}

	/// <summary>The digits 0-9 side by side, white on clear, 4x7 pixels each (the graph's labels).</summary>
	static Texture2D DigitsFont()
	{
		// 3x5 glyphs, rows from the top
		string[] glyphs = {
			"111101101101111", "010110010010111", "111001111100111", "111001111001111", "101101111001001",
			"111100111001111", "111100111101111", "111001001010010", "111101111101111", "111101111001111" };
		// Each digit takes 4 columns (3 of glyph, 1 gap) and 7 rows (5 of glyph, 1 blank above and
		// below): 10 x 4 = 40 wide.
		var tex = new Texture2D(40, 7);
		// Every pixel is set to clear first, so nothing rests on the new texture's initial
		// contents.
		for (int x = 0; x < tex.width; x++)
			for (int y = 0; y < tex.height; y++)
				tex.SetPixel(x, y, new Color(0f, 0f, 0f, 0f));
		// Texture rows count up from the bottom, so glyph row r goes to y = 5 - r: the top row (r
		// = 0) lands at y 5 and the last (r = 4) at y 1. Digit d fills columns 4d to 4d + 2, so
		// digit 9 uses x 36 to 38.
		for (int d = 0; d < 10; d++)
			for (int r = 0; r < 5; r++)
				for (int c = 0; c < 3; c++)
					if (glyphs[d][r * 3 + c] == '1')
						tex.SetPixel(d * 4 + c, 5 - r, Color.white);
		// Apply uploads the SetPixel changes to the GPU; without it the graph would draw the
		// texture as it was before.
		tex.Apply();
		return tex;
	}
	#endregion
}
