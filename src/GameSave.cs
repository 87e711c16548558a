/*
 * Holds the current user's save: a DataRoot with level results, the life timer and the start date,
 * plus free key/value pairs. Numbers and bools go in Exp.PlayerData and strings go in a static
 * dictionary. Load parses the JSON or builds defaults, reloads the other managers, and applies
 * audio, screen and language settings. Changes set a dirty flag, and LateUpdate then writes the
 * whole save once per frame. Save has the other managers write into the key/value stores, copies
 * both stores into DataRoot, and stores the JSON locally under the user name and, when a server
 * component exists, sends it there too.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Globalization;
using UnityEngine.Audio;

public class GameSave : MonoBehaviour
{
	static string _BuildVersion;
	public static string BuildVersion
	{
		get
		{
			if (string.IsNullOrEmpty(_BuildVersion))
			{
				// Read once and cached, falling back to 0.0.0 when the asset is missing.
				var version = Resources.Load<TextAsset>("version");
				_BuildVersion = version ? version.text : "0.0.0";
			}
			return _BuildVersion;
		}
	}

	public static GameSave inst { get; private set; }
	public UnityEngine.Audio.AudioMixer audioMixer;
	/// <summary>
	/// Per-level results. As used below, i is the level index, s the best score, t the best time
	/// and st the best stars.
	/// </summary>
	[System.Serializable]
	public class LevelResultData
	{
		public int i;
		public float t;
		public int s;
		public int st;
		public int tc;    //try count
		public int sc;	//start count
		public int cc;    //complete count
		public int fc;	//fail count

		public bool isComplete
					{
			get
			{
				// Judged by score or stars rather than cc, so a completion counts here only if it
				// recorded a positive score or star count.
				return s > 0 || st > 0;
			}
		}
	}

	/// <summary>
	/// Float entries are kept as a list because JsonUtility does not serialize dictionaries.
	/// </summary>
	[System.Serializable]
	public class SaveData
	{
		public string k;
		public float d;
	}

	[System.Serializable]
	public class SaveDataStr
	{
		public string k;
		public string d;
	}

	/// <summary>
	/// Root of the JSON save. Save rewrites v, di, t, data and dataStr each time, while st keeps
	/// the first start in GetRealTime milliseconds.
	/// </summary>
	[System.Serializable]
	public class DataRoot
	{
		public string v = "0.0.0";
		public long st;
		public int cl;
		public long tnl;
		public string t = string.Empty;
		public string di = string.Empty;
		public string utl = string.Empty;

		public List<LevelResultData> levelResult = new List<LevelResultData>();
		public List<SaveData> data = new List<SaveData>();
		public List<SaveDataStr> dataStr = new List<SaveDataStr>();
	}



		#region Variables
	DataRoot _root;

	public const string version = "0.0.1";

	/// <summary>
	/// Set by persisted changes and cleared by Save, so many changes in one frame cost a single
	/// write.
	/// </summary>
	bool _dirtSave = false;

	public int maxLife = 5;
	/// <summary>
	/// Milliseconds needed to regain one life: 20 minutes.
	/// </summary>
	public int timeGotLife = 20 * 60 * 1000;
	DateTime _unlimTimeLife = DateTime.MinValue;

	#endregion

	#region Properites

	public DateTime unlimTimeLife
	{
		get { return _unlimTimeLife; }
		private set
		{
			_unlimTimeLife = value;
			// Stored and read back in Load with the invariant culture, so any device culture reads it.
			_root.utl = _unlimTimeLife.ToString(CultureInfo.InvariantCulture);
			_dirtSave = true;
		}
	}

	public DataRoot rootData { get { return _root; } }
	public int newLevelIndex {get; set;}

	/// <summary>
	/// Absolute due time of the next life, in GetRealTime milliseconds; 0 means no timer is
	/// running.
	/// </summary>
	public long timeNextLife
	{
		get { return _root.tnl; }
		private set
		{
			_root.tnl = value;
			_dirtSave = true;
		}
	}
	public int currentLevel
	{
		get { return _root.cl; }
		private set
		{
			_root.cl = value;

			if (SocialManager.inst)
			{
				SocialManager.inst.SetSelfLevel(value);
			}
			
			_dirtSave = true;
		}
	}

	public void Debug_SetCurrLevel(int level)
	{
		currentLevel = level;
		CheckCountLevels();
		for (int i = 0; i < _root.levelResult.Count; i++)
		{
			_root.levelResult[i].cc = level > i ? 1 : 0;
		}
	}

	public bool isFullLife
	{
		get { return numLife >= maxLife; }
	}

	public int numLife
	{
		// Kept in the float store rather than DataRoot. It reads as full when absent, and the
		// setter clamps it to 0..maxLife.
		get { return GetData("life", maxLife); }
		private set
		{
			SetData("life", Mathf.Clamp(value, 0, maxLife));
		}
	}

	public bool canShowStartComics
	{
		get { return GetData("canShowStartComics", true); }
		set
		{
			SetData("canShowStartComics", value);
		}
	}

	public int numPrem
	{
		get { return GetData("prem", 0); }
		private set
		{
			SetData("prem", Mathf.Max(value, 0));
		}
	}

	
	public int rateStars
	{
		get { return GetData("rateStars", 0); }
		set
		{
			SetData("rateStars", Mathf.Max(value, 0));
		}
	}

	public bool fullScreen
	{
		get { return Screen.fullScreen; }
		set
		{
			UISettingsPanel.sToggleFullscreen(value);
		}
	}

	public bool musicMute
	{
		// Kept directly in PlayerPrefs, outside the per-user save. -80 dB on the mixer parameter
		// silences the music.
		get { return (PlayerPrefs.GetInt("musicMute", 0) == 1); }
		set
		{
			PlayerPrefs.SetInt("musicMute", value ? 1 : 0);
	
			audioMixer.SetFloat("music", value ? -80f : 0f);
		}
	}

	public string currentLanguage
	{
		get 
		{
			return GetData("Language", I2.Loc.LocalizationManager.CurrentLanguage);
		}
		set
		{
			I2.Loc.LocalizationManager.CurrentLanguage = value;
			// Reads the language back after assigning it, so the stored value is whatever the
			// localization manager accepted.
			SetData("Language", I2.Loc.LocalizationManager.CurrentLanguage);
			
		}
	}

	public bool sfxMute
	{
		get { return (PlayerPrefs.GetInt("sfxMute", 0) == 1); }
		set
		{
			PlayerPrefs.SetInt("sfxMute", value ? 1 : 0);
			
			audioMixer.SetFloat("sfx", value ? -80f : 0f);
		}
	}

	public bool canPlay { get { return numLife > 0; } }

	#endregion

	#region Unity
	/// <summary>
	/// A duplicate returns early without loading. After loading, CheckCountLevels pads the level
	/// results to the current level count.
	/// </summary>
	void Awake()
	{
		if(inst != null)
			return;

		inst = this;
		newLevelIndex = -1;
		LoadLocal();
        CheckCountLevels();
	}

	void Start()
	{
		ApplySettings();
	}

	void LateUpdate()
	{
		// Life regeneration and unlimited-life expiry run only on map or game scenes, but saving
		// happens on any scene.
		if (GameController.IsMapScene || GameController.IsGameScene)
		{
			if (timeNextLife > 0 && GetRealTime() >= timeNextLife)
			{
				CalcLife();
			}

			if (unlimTimeLife != DateTime.MinValue && GameController.timeNow > unlimTimeLife)
			{
				unlimTimeLife = DateTime.MinValue;
			}
		}

		if (_dirtSave)
			Save();
	}
	#endregion

	void ApplySettings()
	{
		// Assigning each property to itself runs its setter, which pushes the stored values to the
		// mixer, the screen and localization.
		musicMute = musicMute;
		sfxMute = sfxMute;
		fullScreen = fullScreen;
		currentLanguage = currentLanguage;
	}

	#region Public
	/// <summary>
	/// Credits every life earned since the timer fired. When lives are full it stops the timer, and
	/// when no timer is running it lets GetLife start one.
	/// </summary>
	void CalcLife()
	{	
		if (isFullLife && timeNextLife > 0)
			timeNextLife = 0;

		if (!isFullLife && timeNextLife > 0)
		{
			long time = GetRealTime();
			if (time > timeNextLife)
			{
				// Example: timeNextLife passed 45 minutes ago, so 2,700,000 ms gives addLife = 1 +
				// 2 = 3 and the timer moves 60 minutes later.
				long milliseconds = time - timeNextLife;
				int addLife = 1 + (int)(milliseconds / timeGotLife);
				numLife = Mathf.Min(numLife + addLife, maxLife);
				// Moving the timer forward by whole periods, instead of restarting it from now,
				// keeps the partial progress toward the next life.
				if (!isFullLife)
					timeNextLife += addLife * timeGotLife;
				else
					timeNextLife = 0;
			}
		} else  {
			GetLife();
		}
	}

	public bool IsUnlimitLife()
	{
		return unlimTimeLife > GameController.timeNow;
	}

	public void AddPrem(int count)
	{
		numPrem = numPrem + count;
	}

	/// <summary>
	/// When the balance is short, returns false and changes nothing. On success it reports the
	/// spend and plays the purchase sound before deducting.
	/// </summary>
	public bool TrySpendPrem(int count)
	{
		int balance = numPrem;
		if (balance >= count)
		{
			GameStatistic.SendVar(StatID.MoneyUsed, count);
			Sounds.inst.BuySuccess();
			balance -= count;
			numPrem = balance;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Unlimited lives skip the loss. numLife clamps at 0, and GetLife starts the regeneration
	/// timer if none is running.
	/// </summary>
	public void RobLife()
	{
		if (IsUnlimitLife())
			return;

		--numLife;
		GetLife();
	}

	void GetLife()
	{
		Debug.Log("GameSave.GetLife() - lifes: " + numLife);
		if (timeNextLife > 0)
			return;

		if (!isFullLife)
			timeNextLife = GetRealTime() + timeGotLife;
	}

	public void ActiveUnlime(int minutes)
	{
		if (minutes <= 0) {
			return;
		}
		unlimTimeLife = GameController.timeNow.AddMinutes(minutes);
	}

	public void AddLife(int count)
	{
		numLife = numLife + count;
		if (isFullLife)
			timeNextLife = 0;
	}

	/// <summary>
	/// Milliseconds counted from DateTime.MinValue; this is the scale of timeNextLife and
	/// DataRoot.st.
	/// </summary>
	public static long GetRealTime()
	{
		return GameController.timeNow.Ticks / TimeSpan.TicksPerMillisecond;
	}

	public LevelResultData GetResultLevelData(int index)
	{
        // Pads the list first, so any index below the level count is valid. Other indexes log an
        // error and return null, which each caller here checks.
        CheckCountLevels();

		if(index >= 0 && index < _root.levelResult.Count)
			return _root.levelResult[index];

		Debug.LogError("index >= _root.levelResult.Count");
		return null;
	}

	public int GetLevelTryCount(int index)
	{
		var data = GetResultLevelData(index);
		if (data != null)
		{
			return data.tc;
		}
		return 0;
	}

	public void StartLevel(int index)
	{
		// The life is taken before the index is looked up.
		RobLife();

		var data = GetResultLevelData(index);
		if (data == null)
		{
			return;
		}

		data.sc++;

		GameAnalytics.SendStartLevel(index+1, data.tc, GetDaysWithStart(), ScreenOrientationsController.isPortrait ? 0 : 1);

		_dirtSave = true;
	}
		

	/// <summary>
	/// Grants one life. OffersManager hears only the first completion of a level (cc == 0), with
	/// the 1-based level number. The reward comes from the completion count before cc is
	/// incremented, and tc is reset to 0 on each win.
	/// </summary>
	public void CompleteLevel(int index, int score, float time, int stars, int moneyUsed)
	{
		AddLife(1);

		LevelResultData data = GetResultLevelData(index);
		if (data == null)
			return;

		if (Game.OffersManager.inst != null && data.cc == 0)
		{
			Game.OffersManager.inst.OnLevelComplete(index + 1);
		}

		GameAnalytics.SendCompleteLevel(index + 1, data.tc, (int)Level.current.stepsReq.val, (int)Level.current.stepsReq.leftVal, Level.current.buyStepsCount, moneyUsed, numPrem, ScreenOrientationsController.isPortrait ? 0 : 1);

		// Only reaching the frontier moves progress, so replaying an earlier level leaves
		// currentLevel as it is. Example: completing index 4 while currentLevel is 4 sets it to 5.
		if (index >= currentLevel)
		{
			currentLevel = index + 1;
			newLevelIndex = currentLevel;
			GameAnalytics.d2dLevelUp(currentLevel + 1, "coins", numPrem);

			if (GameTaskManager.inst)
			{
				GameTaskManager.inst.OnNewLevel(currentLevel);
			}
		}


		int prem = LevelManager.inst.GetLevelData(index).GetFirstRewardCount(data.cc);

		if (prem > 0)
			AddPrem(prem);

		data.i = index;
		data.s = Mathf.Max(score, data.s);
		// The first completion sets the time; later ones keep the best.
		data.t = data.cc == 0 ? time : Mathf.Min(time, data.t);
		data.st = Mathf.Max(stars, data.st);
		data.tc = 0;

		data.cc++;

		_dirtSave = true;
	}

	/// <summary>
	/// tc counts every failure since the last completion. fc counts only failures before the first
	/// completion, which GetCountFailAllLevel and IsFailLevel read.
	/// </summary>
	public void FailLevel(int index, int moneyUsed)
	{
		LevelResultData data = GetResultLevelData(index);
		if(data == null)
			return;

		data.i = index;		
		data.tc++;

		if (data.cc == 0)
			data.fc++;

		GameAnalytics.SendLoseLevel(index + 1, data.tc, (int)Level.current.stepsReq.val, Level.current.LeftGoalsTotal, Level.current.buyStepsCount, moneyUsed, numPrem);

		_dirtSave = true;
	}

	public int GetCountFailAllLevel()
	{
		int count = 0;
		foreach (var level in _root.levelResult) {
			count += level.fc;
		}
		return count;
	}

	public bool IsFailLevel(int index)
	{
		var data = GetResultLevelData(index);
		if (data != null) {
			return data.fc > 0;
		}
		return false;
	}

	/// <summary>
	/// Both ends are inclusive, and an out-of-range index logs an error and counts as not failed.
	/// </summary>
	public bool IsFailLevelRange(int indexStart, int indexEnd)
	{
		for (int i = indexStart; i <= indexEnd; i++) {
			if (IsFailLevel(i)) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Marks every level completed, unlocks all levels and sets the balance to 9999. It then clears
	/// the dirty flag, so nothing is written until a later change triggers a save.
	/// </summary>
	public void SetQAData()
	{
        CheckCountLevels();

        foreach (var levelResult in _root.levelResult)
        {
            if (levelResult.cc == 0)
            {
                levelResult.cc = 1;
            }
        }

        currentLevel = _root.levelResult.Count;
        numPrem = 9999;
        _dirtSave = false;
    }

	/// <summary>
	/// Whole days since DataRoot.st, truncated: 36 hours gives 1.
	/// </summary>
	public int GetDaysWithStart()
	{
		if (_root != null) {
			TimeSpan dif = TimeSpan.FromMilliseconds(GetRealTime() - _root.st);
			return (int)dif.TotalDays;
		}
		return 0;
	}
	#endregion

	#region Private
	/// <summary>
	/// Lives, balance and rate stars go to the float store rather than the new DataRoot. Each
	/// setter runs after _root is replaced, because currentLevel writes into it.
	/// </summary>
	void SetDefault()
	{
		long time = GetRealTime();
		if (_root != null)
		{
			// не сбрасывать дату начала игры
			time = _root.st;
		}
		_root = new DataRoot();
		_root.v = BuildVersion;
		_root.di = SystemInfo.deviceUniqueIdentifier;
		_root.st = time;
		numLife = maxLife;
		numPrem = 70;
		rateStars = 0;

		currentLevel = 0;
	}

    /// <summary>
    /// Appends entries tagged with their index until the list matches the level count. It never
    /// shrinks the list.
    /// </summary>
    void CheckCountLevels()
    {
        int newLevels = LevelManager.inst.countLevels - _root.levelResult.Count;
        if (newLevels > 0)
        {
            for (int i = 0; i < newLevels; i++)
            {
                _root.levelResult.Add(new LevelResultData {i = _root.levelResult.Count });
            }
        }
    }

	public void LoadLocal()
	{
		// The save is keyed by the current user name, so switching users needs another load.
		string currentUserName = UsersController.currentUserName;
		string dataStr = FileData.LoadDataFromFile(currentUserName);
		Load(dataStr);

		SetData("UserName", UsersController.currentUserName);
	}

	/// <summary>
	/// Clear runs first, so keys absent from dataStr cannot carry over from the previous user.
	/// Managers load after the stores are filled because they read from them. The dirty flag is
	/// cleared after ApplySettings, whose setters may mark it, so a load by itself does not trigger
	/// a save.
	/// </summary>
	public void Load(string dataStr)
	{
		Clear();

		if (!String.IsNullOrEmpty(dataStr))
		{
			_root = JsonUtility.FromJson<DataRoot>(dataStr);
			if(_root == null)
			{
				Debug.LogError("GameSave.Load dataStr - fail format JSON");
				SetDefault();
			}

			foreach (var sd in _root.data)
			{
				Exp.PlayerData.SetFloat(sd.k, sd.d);
			}
			foreach (var sd in _root.dataStr)
			{
				// Add depends on Clear above having emptied the dictionary.
				_dataStr.Add(sd.k, sd.d);
			}

			if (!string.IsNullOrEmpty(_root.utl))
			{
				_unlimTimeLife = DateTime.Parse(_root.utl, CultureInfo.InvariantCulture);
			}
		} else {
			SetDefault();
		}

		if (TutorialMan.inst)
			TutorialMan.inst.Load();
		if (GameStatistic.inst != null)
			GameStatistic.inst.Load();
		if (Game.OffersManager.inst != null)
		{
			Game.OffersManager.inst.Load();
		}

		if (GameTaskManager.inst)
		{
			GameTaskManager.inst.Load();
		}
		ApplySettings();
		_dirtSave = false;
		// Regeneration is credited at load only on map or game scenes; elsewhere LateUpdate picks
		// it up once such a scene is entered.
		if (GameController.IsMapScene || GameController.IsGameScene) {
			CalcLife();
		}
		Debug.Log("GameSave.Load");
	}

	public void DirtSave()
	{
		_dirtSave = true;
	}


	public void Save()
	{
		// Nothing is written before a save has been loaded or defaulted.
		if (_root == null)
			return;
		
		// Timestamp of the last save, in the invariant culture.
		_root.t = GameController.timeNow.ToString(CultureInfo.InvariantCulture);
		string dataStr = GetSaveByString();

		SaveToLocal(dataStr);
		Debug.Log("GameSave.Save");

		if (SweetHouseServer.inst)
		{
			SweetHouseServer.inst.SavePlayerDataToServer(dataStr);
		}
		_dirtSave = false;
	}

	public void SaveToLocal(string dataStr)
	{
		string currentUserName = UsersController.currentUserName;
		FileData.SaveDataToFile(currentUserName, dataStr);
		PlayerPrefs.Save();
	}

	public string GetSaveByString()
	{
		// The managers must write their state into the key/value stores before those stores are
		// copied into DataRoot, or the JSON would hold stale values.
		TutorialMan.inst.Save();
		GameStatistic.inst.Save();
		GameTaskManager.inst.Save();
		if (Game.OffersManager.inst != null)
		{
			Game.OffersManager.inst.Save();
		}

		_root.data.Clear();
		_root.dataStr.Clear();
		_root.v = BuildVersion;
		_root.di = SystemInfo.deviceUniqueIdentifier;

		var allFData = Exp.PlayerData.GetAllData();
		_root.data.Capacity = allFData.Count;
		foreach (var it in allFData)
		{
			_root.data.Add(new SaveData() { k = it.Key, d = it.Value });
		}
		_root.dataStr.Capacity = _dataStr.Count;
		foreach (var it in _dataStr)
		{
			_root.dataStr.Add(new SaveDataStr() { k = it.Key, d = it.Value });
		}

		return JsonUtility.ToJson(_root);
	}

	void Clear()
	{
		Exp.PlayerData.Clear();
		_dataStr.Clear();
		_unlimTimeLife = DateTime.MinValue;

		if (TutorialMan.inst)
		{
			TutorialMan.inst.Reset();
		}

		if (GameStatistic.inst != null)
		{
			GameStatistic.inst.Clear();
		}
	}
	#endregion

	#region Movie watch

	public void ResetSave()
	{
		MapUI.ResetStatic();
		// An empty string goes through SetDefault, which keeps the existing start date because
		// _root is still set; the defaults are then saved at once.
		Load(String.Empty);
		Save();

		if (SocialManager.inst != null)
		{
			SocialManager.inst.selfData.level = -1;
			SocialManager.inst.SetSelfLevel(0);
		}
	}

	public void OnWatchVidioAd()
	{
		// The hour window starts at the first view after a reset, and later views within it only
		// raise the count.
		if (watchVidioAdCount == 0)
		{
			timeLastWatchVidioAd = GameController.timeNow;
		}
		++watchVidioAdCount;
	}

	public bool CanWatchVideoAd()
	{
		// A limit of 0 or less lifts the cap. Example with limit 3: views 1 to 3 pass, then views
		// are blocked until an hour after the window started, when the counter resets.
		if (Params.inst.videoAdLimit <= 0)
			return true;

		//1 hour check
		if (GameController.timeNow > timeLastWatchVidioAd.AddHours(1))
		{
			//clear counter
			watchVidioAdCount = 0;
		}

		return watchVidioAdCount < Params.inst.videoAdLimit;
	}

	public int watchVidioAdCount
	{
		get { return GetData("ad.wvac", 0); }
		private set { SetData("ad.wvac", value); }
	}
	public DateTime timeLastWatchVidioAd
	{
		// Stored as DateTime.ToBinary text. Missing or unparsable text reads as MinValue, which
		// makes the hour check pass.
		get { return StrToTimeFromBinary(GetData("ad.tlwva", string.Empty)); }
		private set { SetData("ad.tlwva", value.ToBinary().ToString()); }
	}

	public void OnWatchInterstitialAd()
	{
		if (watchInterstitialAdCount == 0)
		{
			timeLastWatchInterstitialAd = GameController.timeNow;
		}
		++watchInterstitialAdCount;
	}

	public bool CanWatchInterstitialAd()
	{		
		if (Params.inst.interstitialAdLimit <= 0)
			return true;

		//1 hour check
		if (GameController.timeNow > timeLastWatchInterstitialAd.AddHours(1))
		{
			//clear counter
			watchInterstitialAdCount = 0;
		}

		return watchInterstitialAdCount < Params.inst.interstitialAdLimit;
	}

	public int watchInterstitialAdCount
	{
		get { return GetData("ad.wiac", 0); }
		private set { SetData("ad.wiac", value); }
	}

	public DateTime timeLastWatchInterstitialAd
	{
		get { return StrToTimeFromBinary(GetData("ad.tlwia", string.Empty)); }
		private set { SetData("ad.tlwia", value.ToBinary().ToString()); }
	}

	public static DateTime StrToTimeFromBinary(string str)
	{
		long ticks;
		if (!string.IsNullOrEmpty(str) && Int64.TryParse(str, out ticks))
		{
			return DateTime.FromBinary(ticks);
		}
		else
		{
			return DateTime.MinValue;
		}
	}

	#endregion

	#region static

	/// <summary>
	/// Static, so it outlives any instance; Clear in Load empties it.
	/// </summary>
	static Dictionary<string, string> _dataStr = new Dictionary<string, string>();

	/// <summary>
	/// Int and float values share one float store. These setters do not mark the save dirty
	/// themselves.
	/// </summary>
	public static void SetData(string key, float val)
	{
		Exp.PlayerData.SetFloat(key, val);
	}
	public static void SetData(string key, int val)
	{
		Exp.PlayerData.SetFloat(key, val);
	}
	public static void SetData(string key, bool val)
	{
		Exp.PlayerData.SetBool(key, val);
	}
	/// <summary>
	/// Marks the save dirty only when the value actually changes, so writing the same string again
	/// costs no save.
	/// </summary>
	public static void SetData(string key, string val)
	{
		string oldVal;
		if (_dataStr.TryGetValue(key, out oldVal))
		{
			if (oldVal != val)
				_dataStr[key] = val;
			else
				return;
		}
		else
		{
			_dataStr.Add(key, val );
		}

		if(inst != null)
			inst._dirtSave = true;
	}

	public static string GetData(string key, string defVal = "")
	{
		string val;
		if (_dataStr.TryGetValue(key, out val))
		{
			return val ;
		}
		else
			return defVal;
	}

	public static int GetData(string key, int defVal = 0)
	{
		return Exp.PlayerData.GetInt(key, defVal);
	}

	public static float GetData(string key, float defVal = 0)
	{
		return Exp.PlayerData.GetFloat(key, defVal);
	}

	public static bool GetData(string key, bool defVal = false)
	{
		return Exp.PlayerData.GetBool(key, defVal);
	}

	/// <summary>
	/// Static route to the dirty flag for callers without an instance; it does nothing before an
	/// instance exists.
	/// </summary>
	public static void DirtSave(float value = 0)
	{
		if (inst != null)
		{
			inst._dirtSave = true;
		}
	}
	#endregion
}
