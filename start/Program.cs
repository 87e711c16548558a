/*
 * Runs the game from standard input. Main sets the data folder and screen size from environment
 * variables, boots a scene, then reads one command per line, echoes it and prints what Run
 * returns. Run splits the line into words, dispatches through Do, turns a thrown exception into
 * the command's output line and runs one frame unless the command already ran its own. UI commands
 * find objects by slash-separated paths in the form PrintScreen writes, with "#k" for same-named
 * siblings, and apply their change inside a frame through InFrame. An Application.Quit request
 * seen after a command ends the run as quit does.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Match3;

/// <summary>
/// The start: reads the settings, opens the first scene and turns the typed commands, one a line, into the
/// player's taps and keys; what a command shows goes to standard output (the game's logs go to standard error).
/// </summary>
public static class Program
{
	/// <summary>
	/// Appended to every argument error and to the unknown-command reply.
	/// </summary>
	const string help = "commands: frames N | wait SECONDS | click PATH | toggle PATH on|off | slider PATH VALUE | input PATH [TEXT]"
		+ " | dropdown PATH INDEX | tap I J | key back | pause | resume | screen | field | png PATH FILE | quit";

	/// <summary>
	/// Numbers are parsed and printed this way so "wait 0.5" means half a second whatever the
	/// machine's locale.
	/// </summary>
	static readonly CultureInfo inv = CultureInfo.InvariantCulture;
	/// <summary>
	/// Set by quit or by a quit request; it stops the read loop and keeps Main from quitting the
	/// host a second time.
	/// </summary>
	static bool _quit;

	public static void Main(string[] args)
	{
		Console.OutputEncoding = Encoding.UTF8;
		// GAME_DATA: the persistent data folder; GAME_SCREEN: WIDTHxHEIGHT
		string data = Environment.GetEnvironmentVariable("GAME_DATA");
		// Without GAME_DATA the folder is "save" under the current directory.
		EngineHost.persistentDataPath = Path.GetFullPath(string.IsNullOrEmpty(data) ? "save" : data);
		Directory.CreateDirectory(EngineHost.persistentDataPath);
		PlayerPrefs.ResetForHost();
		string screen = Environment.GetEnvironmentVariable("GAME_SCREEN");
		if (!string.IsNullOrEmpty(screen))
		{
			// "1280x720" or "1280X720" gives width 1280 and height 720.
			var size = screen.ToLowerInvariant().Split('x');
			EngineHost.screenWidth = int.Parse(size[0], inv);
			EngineHost.screenHeight = int.Parse(size[1], inv);
		}

		// The first argument names the first scene.
		Boot(args.Length > 0 ? args[0] : "Preloader");
		string line;
		while (!_quit && (line = Console.ReadLine()) != null)
		{
			// Blank lines get no echo, no output and no frame.
			if (line.Trim().Length == 0)
				continue;
			// The echo lets a reader pair each output block with its command.
			Console.WriteLine("> " + line.Trim());
			Console.Write(Run(line));
			// Flushed so a process reading the pipe sees the output before it sends the next
			// command.
			Console.Out.Flush();
		}
		// the end of input ends the run as quit does
		if (!_quit)
			EngineHost.Quit();
	}

	/// <summary>Registers the scenes and opens the first one, as the player does at launch.</summary>
	public static void Boot(string scene)
	{
		_quit = false;
		Scenes.RegisterAll();
		UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
		EngineHost.Frame();
	}

	/// <summary>Does one command and returns what it printed; at least one frame runs after it.</summary>
	public static string Run(string command)
	{
		var sb = new StringBuilder();
		// Empty entries are dropped, so "tap  2   3" gives ["tap", "2", "3"].
		var words = new List<string>(command.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
		string name = words.Count > 0 ? words[0] : "";
		bool ran = false;
		try
		{
			ran = Do(name, words, command, sb);
		}
		catch (Exception e)
		{
			// A failed command reports "name: message"; ran stays false, so a frame still runs
			// below.
			sb.AppendLine(name + ": " + e.Message);
		}
		if (!ran && !_quit)
			EngineHost.Frame();
		// Application.Quit (the exit confirmation): the application ends as after quit
		if (EngineHost.quitRequested && !_quit)
		{
			EngineHost.Quit();
			_quit = true;
		}
		return sb.ToString();
	}

	// true when the command ran its own frames
	static bool Do(string name, List<string> words, string line, StringBuilder sb)
	{
		switch (name)
		{
			case "frames":
				// "frames 0" or a negative count still runs one frame.
				EngineHost.Frames(Math.Max(1, int.Parse(Arg(words, 1), inv)));
				return true;
			case "wait":
				// A wait shorter than one frame step is raised to one step.
				EngineHost.Seconds(Math.Max(EngineHost.frameStep, float.Parse(Arg(words, 1), inv)));
				return true;
			case "click":
				// The path is cut from the raw line, so object names containing spaces keep their
				// exact spacing.
				return Click(Rest(line, 1), sb);
			case "toggle":
			{
				// The path is looked up before the on/off check, so a missing object is reported
				// first.
				var t = Find<Toggle>(Middle(words), sb);
				string v = Arg(words, words.Count - 1);
				if (t == null) return false;
				if (v != "on" && v != "off") { sb.AppendLine("toggle: say on or off"); return false; }
				return InFrame(() => t.isOn = v == "on");
			}
			case "slider":
			{
				var s = Find<Slider>(Middle(words), sb);
				if (s == null) return false;
				float v = float.Parse(Arg(words, words.Count - 1), inv);
				return InFrame(() => s.value = v);
			}
			case "dropdown":
			{
				var d = Find<Dropdown>(Middle(words), sb);
				if (d == null) return false;
				int v = int.Parse(Arg(words, words.Count - 1), inv);
				// The index is checked against the options so an out-of-range value is refused
				// rather than set.
				if (v < 0 || v >= d.options.Count) { sb.AppendLine("dropdown: " + v + " is not one of its " + d.options.Count + " options"); return false; }
				return InFrame(() => d.value = v);
			}
			case "input":
			{
				var f = Find<InputField>(Arg(words, 1), sb);
				if (f == null) return false;
				// The path is a single word; the text is the rest of the raw line, empty when
				// absent.
				string text = words.Count > 2 ? Rest(line, 2) : "";
				return InFrame(() =>
				{
					f.text = text;
					// Setting text alone does not raise onEndEdit, which handlers that act on a
					// finished edit listen to.
					f.onEndEdit.Invoke(text);
				});
			}
			case "tap":
				return Tap(int.Parse(Arg(words, 1), inv), int.Parse(Arg(words, 2), inv), sb);
			case "key":
				if (Arg(words, 1) != "back") { sb.AppendLine("key: only 'key back'"); return false; }
				// Escape is the back key; one frame lets GameController see it.
				EngineHost.PressKey(KeyCode.Escape);
				EngineHost.Frame();
				return true;
			case "pause":
				// Returns false so Run advances a frame with the new pause state.
				EngineHost.Pause(true);
				return false;
			case "resume":
				EngineHost.Pause(false);
				return false;
			case "screen":
				PrintScreen(sb);
				return false;
			case "field":
				PrintField(sb);
				return false;
			case "png":
				Png(Middle(words), Arg(words, words.Count - 1), sb);
				return false;
			case "quit":
				EngineHost.Quit();
				_quit = true;
				// True so Run runs no frame after the host has quit.
				return true;
			default:
				sb.AppendLine("unknown command '" + name + "'; " + help);
				return false;
		}
	}

	#region arguments
	static string Arg(List<string> words, int i)
	{
		// Index 0 is the command name, so only 1 and above are arguments.
		if (i < 1 || i >= words.Count)
			throw new ArgumentException("missing argument; " + help);
		return words[i];
	}

	// the words between the command and its last argument
	static string Middle(List<string> words)
	{
		if (words.Count < 3)
			throw new ArgumentException("missing argument; " + help);
		// "toggle Menu/Sound Icon on" gives "Menu/Sound Icon".
		return string.Join(" ", words.GetRange(1, words.Count - 2));
	}

	// the line from its n-th word on
	static string Rest(string line, int n)
	{
		// For "input Menu/Name  Hello  world" and n = 2 this skips "input" and "Menu/Name" and
		// returns "Hello  world", inner spaces kept.
		string rest = line.Trim();
		for (int i = 0; i < n; i++)
		{
			int sp = rest.IndexOf(' ');
			if (sp < 0) throw new ArgumentException("missing argument; " + help);
			rest = rest.Substring(sp + 1).TrimStart();
		}
		return rest;
	}
	#endregion

	#region objects
	/// <summary>The object at PATH: a root object's name, then its children's names.</summary>
	static GameObject Find(string path, StringBuilder sb)
	{
		// Roots are tried in order; a root whose name matches but whose path does not resolve lets
		// the next same-named root be tried.
		var names = path.Split('/');
		foreach (var root in EngineHost.GetRootObjects())
		{
			if (root.name != names[0])
				continue;
			var tr = root.transform;
			for (int n = 1; n < names.Length && tr != null; n++)
				tr = Child(tr, names[n]);
			if (tr == null)
				continue;
			// A found but inactive object is reported at once; no other root is tried.
			if (!tr.gameObject.activeInHierarchy)
			{
				sb.AppendLine(path + " is not active");
				return null;
			}
			return tr.gameObject;
		}
		sb.AppendLine("no object at " + path);
		return null;
	}

	/// <summary>The child of that name; "Name#3" is the third child of that name, as `screen` prints it.</summary>
	static Transform Child(Transform parent, string name)
	{
		// "Button#2" looks for the second child named "Button"; "#2" alone (at 0) or a non-numeric
		// suffix keeps the whole name with k = 1, and "#0" matches nothing.
		int at = name.LastIndexOf('#'), k = 1;
		if (at > 0 && int.TryParse(name.Substring(at + 1), out k))
			name = name.Substring(0, at);
		else
			k = 1;
		foreach (Transform child in parent)
			if (child.name == name && --k == 0)
				return child;
		return null;
	}

	/// <summary>The child's name in a path: "Name#k" for the k-th child of the same name from the second on.</summary>
	static string PathName(Transform child)
	{
		// Counts same-named siblings up to and including this child, so the first keeps its bare
		// name, matching Child's default k = 1.
		int k = 0;
		foreach (Transform sibling in child.parent)
		{
			if (sibling.name == child.name)
				k++;
			if (sibling == child)
				break;
		}
		return k > 1 ? child.name + "#" + k : child.name;
	}

	static T Find<T>(string path, StringBuilder sb) where T : Component
	{
		var go = Find(path, sb);
		if (go == null)
			return null;
		var c = go.GetComponent<T>();
		if (c == null)
			sb.AppendLine(path + " has no " + typeof(T).Name);
		return c;
	}

	/// <summary>Runs the action inside a frame, where Unity's input events happen.</summary>
	static bool InFrame(Action action)
	{
		// Declared first so the lambda can remove itself; the action then runs in exactly one
		// frame.
		Action<float> once = null;
		once = dt =>
		{
			EngineHost.OnFrame -= once;
			action();
		};
		EngineHost.OnFrame += once;
		EngineHost.Frame();
		return true;
	}
	#endregion

	#region commands
	static bool Click(string path, StringBuilder sb)
	{
		var go = Find(path, sb);
		if (go == null)
			return false;
		var button = go.GetComponent<Button>();
		if (button != null)
		{
			// A disabled or non-interactable button is refused, as a player could not press it.
			if (!button.interactable || !button.enabled)
			{
				sb.AppendLine(path + " is not interactable");
				return false;
			}
			return InFrame(() => button.onClick.Invoke());
		}
		// Map level markers are clicked through their own OnClick, having no Button.
		var level = go.GetComponent<UIMapLevel>();
		if (level != null)
			return InFrame(level.OnClick);
		sb.AppendLine(path + " has no Button");
		return false;
	}

	/// <summary>A tap on board cell I,J: the mouse goes to its screen point, and the board gets OnMouseDown.</summary>
	static bool Tap(int i, int j, StringBuilder sb)
	{
		GameObject target = null;
		GameField gf = null;
		// The match-3 test bench, when present, wins over the editor and game boards.
		var bench = UnityEngine.Object.FindObjectOfType<Match3.TestMatch3>();
		if (bench && Camera.main)
		{
			// the match-3 test bench is its own board
			EngineHost.mousePosition = Camera.main.WorldToScreenPoint(bench.transform.TransformPoint(bench.IndexToWorldPoint(new Match3.Index(i, j))));
			return InFrame(() => bench.OnMouseDown());
		}
		// The editor board gets the tap while it is active; otherwise the first GameField found.
		if (EditorField.inst && EditorField.inst.isActiveAndEnabled)
		{
			target = EditorField.inst.gameObject;
			gf = EditorField.inst.gf;
		}
		else
		{
			gf = UnityEngine.Object.FindObjectOfType<GameField>();
			if (gf) target = gf.gameObject;
		}
		if (!gf)
		{
			sb.AppendLine("tap: no board in the open scenes");
			return false;
		}
		if (!Camera.main)
		{
			sb.AppendLine("tap: no camera in the open scenes");
			return false;
		}
		// The cell's point is local to the board, so the board's transform makes it a world point
		// before the camera turns it into screen pixels.
		Vector3 world = gf.transform.TransformPoint(gf.IndexToWorldPoint(new Match3.Index(i, j)));
		EngineHost.mousePosition = Camera.main.WorldToScreenPoint(world);
		// DontRequireReceiver keeps a target without OnMouseDown from raising an error.
		return InFrame(() => target.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver));
	}

	/// <summary>The active objects of the open scenes that show something, by path.</summary>
	static void PrintScreen(StringBuilder sb)
	{
		string scene = null;
		foreach (var root in EngineHost.GetRootObjects())
		{
			var lines = new StringBuilder();
			Walk(root.transform, root.name, lines);
			string rootScene = root.scene.name;
			// A header is written when the root's scene differs from the last one printed and it
			// has lines to show or is the current scene.
			if (rootScene != scene && (lines.Length > 0 || rootScene == GameController.currentSceneName))
			{
				scene = rootScene;
				sb.AppendLine("== " + scene + " ==");
			}
			sb.Append(lines);
		}
	}

	static void Walk(Transform tr, string path, StringBuilder sb)
	{
		var go = tr.gameObject;
		// Stops at the first inactive object, skipping its whole subtree.
		if (!go.activeSelf)
			return;
		string what = Describe(go);
		// An object that shows nothing gets no line, but its children are still walked.
		if (what.Length > 0)
			sb.AppendLine(path + what);
		foreach (Transform child in tr)
			Walk(child, path + "/" + PathName(child), sb);
	}

	static string Describe(GameObject go)
	{
		var s = new StringBuilder();
		var panel = go.GetComponent<UIBasePanel>();
		if (panel) s.Append(" [panel]");
		var text = go.GetComponent<Text>();
		// Newlines are escaped so every object stays on one output line.
		if (text && text.enabled) s.Append(" \"" + text.text.Replace("\n", "\\n") + "\"");
		var button = go.GetComponent<Button>();
		if (button) s.Append(button.interactable ? " [button]" : " [button off]");
		var level = go.GetComponent<UIMapLevel>();
		if (level) s.Append(" [level]");
		var toggle = go.GetComponent<Toggle>();
		if (toggle) s.Append(toggle.isOn ? " [toggle on]" : " [toggle off]");
		var slider = go.GetComponent<Slider>();
		if (slider) s.Append(" [slider " + slider.value.ToString("0.##", inv) + "]");
		var input = go.GetComponent<InputField>();
		if (input) s.Append(" [input \"" + input.text + "\"]");
		var dropdown = go.GetComponent<Dropdown>();
		// The option's text is added only when the index is within the options.
		if (dropdown) s.Append(" [dropdown " + dropdown.value + (dropdown.value >= 0 && dropdown.value < dropdown.options.Count ? " " + dropdown.options[dropdown.value].text : "") + "]");
		var image = go.GetComponent<Image>();
		if (image && image.enabled) s.Append(image.sprite ? " [image " + image.sprite.name + "]" : " [image]");
		return s.ToString();
	}

	/// <summary>The board: per cell its jewel type (. empty, # blank), bonus letter and * for flags, then the flags.</summary>
	static void PrintField(StringBuilder sb)
	{
		var gf = UnityEngine.Object.FindObjectOfType<GameField>();
		var bench = UnityEngine.Object.FindObjectOfType<Match3.TestMatch3>();
		if (!gf && !bench)
		{
			sb.AppendLine("field: no board in the open scenes");
			return;
		}
		// The test bench's board is printed in preference to a GameField.
		var f = bench ? bench.field : gf.field;
		sb.AppendLine("board " + f.cols + "x" + f.rows + " (bonus: h hline, v vline, x cross, b bomb, s super, B bomb2; * flags)");
		var flags = new StringBuilder();
		// Rows j are outer and columns i inner, so the output reads row by row.
		for (int j = 0; j < f.rows; j++)
		{
			var row = new StringBuilder();
			for (int i = 0; i < f.cols; i++)
			{
				int itr = f.IndexToItr(new Match3.Index(i, j));
				var cell = f.GetCell(itr);
				string token = f.IsBlank(itr) ? "#" : cell.type < 0 ? "." : cell.type.ToString(inv);
				// The letter is taken at the bonus's integer value in the string, so value 1 adds
				// "h".
				if (cell.bonus != BonusType.None) token += "-hvxbsB"[(int)cell.bonus];
				// Blank is shown as "#" already, so it is left out of the flags.
				var flag = cell.flag & ~CellFlag.Blank;
				if (flag != CellFlag.None)
				{
					token += "*";
					flags.AppendLine("  " + i + "," + j + ": " + flag);
				}
				// Padding to 4 aligns columns; the row's trailing padding is trimmed below.
				row.Append(token.PadRight(4));
			}
			sb.AppendLine(row.ToString().TrimEnd());
		}
		if (flags.Length > 0)
			sb.Append("flags:\n" + flags);
	}

	static void Png(string path, string file, StringBuilder sb)
	{
		var image = Find<Image>(path, sb);
		if (image == null)
			return;
		if (!image.sprite || image.sprite.texture == null)
		{
			sb.AppendLine(path + " shows no sprite");
			return;
		}
		var tex = image.sprite.texture;
		// The sprite's whole texture is written, so a sprite from an atlas writes the full atlas.
		File.WriteAllBytes(file, tex.EncodeToPNG());
		sb.AppendLine("wrote " + file + " (" + tex.width + "x" + tex.height + ")");
	}
	#endregion
}
