using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The statistics of the test bot. A simple run replays the selected level and fills the "user"
/// pass; a pass plays levelStart..levelEnd, count runs each, and is kept by its version. The Bot
/// scene is reloaded between runs, so this object lives with DontDestroyOnLoad, and the passes are
/// kept in a file of the persistent data folder.
/// </summary>
public class BotStaistic : MonoBehaviour {
	const string fileName = "bot_passes.json";

	/// <summary>
	/// One level's results. A win with bought steps counts in winCountBySteps only; the "steps"
	/// values are over the wins.
	/// </summary>
	[Serializable]
	public class LevelRecord {
		public int index;
		public int playCount;
		public int winCount;
		public int winCountBySteps;
		public int loseCount;
		public float winRate;
		public float winRateBySteps;
		public float scoreMax;
		public float scoreMin;
		// steps used by every win, the bought ones too
		public int maxSteps;
		public int minSteps;
		// steps used by the wins without bought steps
		public int useStepsMax;
		public int useStepsMin;
		// steps bought by the wins by steps
		public int minBuySteps;
		public int maxBuySteps;
		// runs in a row without a clean win before one
		public int loseCountToWinMin;
		public int loseCountToWinMax;
		// sum of the goals' share done, over the losses
		public float percentGoals;
		// sum of the board's complexity, over the plays
		public float complexity;

		[SerializeField]
		int _loseCountToWin;
		[SerializeField]
		int _loseInRow;

		/// <summary> Runs without a clean win that came before one </summary>
		public int LoseCountToWin {
			get { return _loseCountToWin; }
		}

		public void AddPlay(bool win, int score, int steps, int buySteps, float percent, float complex) {
			playCount++;
			complexity += complex;
			scoreMax = playCount == 1 ? score : Mathf.Max(scoreMax, score);
			scoreMin = playCount == 1 ? score : Mathf.Min(scoreMin, score);
			if (!win) {
				loseCount++;
				percentGoals += percent;
				_loseInRow++;
			} else {
				int wins = winCount + winCountBySteps;
				maxSteps = wins == 0 ? steps : Mathf.Max(maxSteps, steps);
				minSteps = wins == 0 ? steps : Mathf.Min(minSteps, steps);
				if (buySteps > 0) {
					minBuySteps = winCountBySteps == 0 ? buySteps : Mathf.Min(minBuySteps, buySteps);
					maxBuySteps = winCountBySteps == 0 ? buySteps : Mathf.Max(maxBuySteps, buySteps);
					winCountBySteps++;
					_loseInRow++;
				} else {
					useStepsMax = winCount == 0 ? steps : Mathf.Max(useStepsMax, steps);
					useStepsMin = winCount == 0 ? steps : Mathf.Min(useStepsMin, steps);
					loseCountToWinMin = winCount == 0 ? _loseInRow : Mathf.Min(loseCountToWinMin, _loseInRow);
					loseCountToWinMax = winCount == 0 ? _loseInRow : Mathf.Max(loseCountToWinMax, _loseInRow);
					_loseCountToWin += _loseInRow;
					_loseInRow = 0;
					winCount++;
				}
			}
			winRate = (float)winCount / playCount;
			winRateBySteps = (float)(winCount + winCountBySteps) / playCount;
		}
	}

	/// <summary>
	/// A run over levelStart..levelEnd, one record per level in order. mode 2 buys steps when they
	/// run out; comment is Base64 of the UTF-8 text.
	/// </summary>
	[Serializable]
	public class PlayPass {
		public int version;
		public int levelStart;
		public int levelEnd;
		public int passCount;
		public float levelDiff;
		public int mode = 1;
		public string comment = string.Empty;
		public float botDiff = 1f;
		public List<LevelRecord> levelsRecord = new List<LevelRecord>();

		public void Init(int levelStart, int levelEnd) {
			this.levelStart = levelStart;
			this.levelEnd = levelEnd;
			levelsRecord.Clear();
			for (int i = levelStart; i <= levelEnd; i++) {
				levelsRecord.Add(new LevelRecord { index = i });
			}
		}

		public LevelRecord GetRecord(int levelIndex) {
			return levelsRecord[levelIndex - levelStart];
		}
	}

	[Serializable]
	class SaveData {
		public List<PlayPass> passes = new List<PlayPass>();
		// a pass with no record yet stands for none
		public PlayPass userPass = new PlayPass();
	}

	public static BotStaistic inst { get; private set; }

	public bool isPlayBot { get; private set; }

	private SaveData _data = new SaveData();
	// the pass being played, or the last one; null for the simple runs
	private PlayPass _pass;
	private int _runCount;
	private bool _needReload;

	/// <summary> The free runs of the selected level; null until the first one </summary>
	public PlayPass UserPass {
		get { return _data.userPass.levelsRecord.Count > 0 ? _data.userPass : null; }
	}

	/// <summary> The pass being played, for the bot; null for a simple run </summary>
	public PlayPass currPass {
		get { return isPlayBot ? _pass : null; }
	}

	public LevelRecord currRecord {
		get {
			int level = LevelManager.inst.selectLevel;
			if (_pass != null && level >= _pass.levelStart && level <= _pass.levelEnd) {
				return _pass.GetRecord(level);
			}
			if (UserPass != null) {
				return UserPass.GetRecord(level);
			}
			return new LevelRecord { index = level };
		}
	}

	void Awake() {
		// The scene holds one too; the first stays.
		if (inst != null) {
			Destroy(gameObject);
			return;
		}
		inst = this;
		DontDestroyOnLoad(gameObject);
		Load();
	}

	void LateUpdate() {
		// The run is reloaded once the frame is done, and the level's delayed calls go with it.
		if (_needReload) {
			_needReload = false;
			ProcessDelay.Clear();
			SceneManager.LoadScene("Bot");
		}
	}

	public List<PlayPass> GetAllPasses() {
		return _data.passes;
	}

	public PlayPass GetPass(int version) {
		return _data.passes.Find(p => p.version == version);
	}

	public void RemovePass(PlayPass pass) {
		if (pass == _data.userPass) {
			_data.userPass = new PlayPass();
		}
		_data.passes.Remove(pass);
		if (_pass == pass) {
			_pass = null;
		}
		Save();
	}

	/// <summary> The bot replays the selected level until Stop </summary>
	public void StartSimple() {
		_pass = null;
		if (UserPass == null) {
			_data.userPass.Init(0, LevelManager.inst.countLevels - 1);
		}
		isPlayBot = true;
	}

	/// <summary>
	/// version -1 makes a new pass with the next version; a kept version is played again from
	/// the start.
	/// </summary>
	public void StartPass(int levelStart, int levelEnd, int count, float levelDiff, int mode, string comment, float botDiff, int version) {
		_pass = GetPass(version);
		if (_pass == null) {
			_pass = new PlayPass();
			_pass.version = 1;
			foreach (PlayPass p in _data.passes) {
				_pass.version = Mathf.Max(_pass.version, p.version + 1);
			}
			_data.passes.Add(_pass);
		}
		_pass.Init(levelStart, levelEnd);
		_pass.passCount = count;
		_pass.levelDiff = levelDiff;
		_pass.mode = mode;
		_pass.comment = comment;
		_pass.botDiff = botDiff;
		_runCount = 0;
		isPlayBot = true;
		Save();

		LevelManager.inst.selectLevel = levelStart;
		_needReload = true;
	}

	public void Stop() {
		isPlayBot = false;
		_needReload = false;
	}

	/// <summary>
	/// The bot's result of a run: it goes into the current record, then the next run starts.
	/// </summary>
	public void AddResult(bool win, int score, int steps, int buySteps, float percentGoals, float complexity) {
		if (!isPlayBot) {
			return;
		}
		currRecord.AddPlay(win, score, steps, buySteps, percentGoals, complexity);
		if (_pass != null) {
			_runCount++;
			if (_runCount >= _pass.passCount) {
				_runCount = 0;
				if (LevelManager.inst.selectLevel >= Mathf.Min(_pass.levelEnd, LevelManager.inst.countLevels - 1)) {
					// The pass is done; the scene shows its last record.
					isPlayBot = false;
				} else {
					LevelManager.inst.selectLevel = LevelManager.inst.selectLevel + 1;
				}
			}
		}
		Save();
		_needReload = true;
	}

	void Load() {
		string path = FileUtils.GetFilePath(fileName);
		if (File.Exists(path)) {
			_data = JsonUtility.FromJson<SaveData>(File.ReadAllText(path));
		}
	}

	void Save() {
		File.WriteAllText(FileUtils.GetFilePath(fileName), JsonUtility.ToJson(_data));
	}
}
