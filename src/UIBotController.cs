/*
 * Runs the bot control screen. It fills the pass settings controls, forwards start and stop clicks
 * to BotStaistic and the Match3Bot, and shows per-level statistics as text. Start builds the
 * version options before restoring the saved settings from PlayerPrefs, so the saved version can
 * be matched in the dropdown. Starting a pass reads every control back into _passData, saves it as
 * JSON and hands the values to BotStaistic. Choosing a stored version shows that pass's settings
 * and its first level's record.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIBotController : MonoBehaviour {
	/// <summary>
	/// Settings of the last started pass, saved as JSON under "BotPassData". Levels are 0-based
	/// here and shown 1-based. Mode 2 means the difficulty toggle is on, comment holds UTF-8 text
	/// in Base64, and version -1 means "off".
	/// </summary>
	[Serializable]
	private class PassData {
		public int levelStart = 0;
		public int version = -1;
		public int mode = 1;
		public string comment = string.Empty;
		public int levelEnd = 79;
		public int count = 10;
		public float levelDiff = 0.5f;
		public float botDiff = 1f;
	}
	public static UIBotController inst { get; private set; }

	public Slider passBotDifSlider;
	public Slider timeSlider;
	public Text numLevelText;
	public Text recordText;
	public InputField passStart;
	public InputField passEnd;
	public InputField passCount;
	public Slider passLevelDiffSlider;
	public Toggle passIsDiffToggle;
	public InputField passComment;
	public Dropdown passVerDropdown;
	public Match3.Match3Bot botLogic;

	private PassData _passData = new PassData();

	void Awake() {
		inst = this;
	}

	// Use this for initialization
	void Start () {
		// The selected level is shown 1-based.
		numLevelText.text = (LevelManager.inst.selectLevel + 1).ToString();
		timeSlider.minValue = 0.1f;
		timeSlider.maxValue = 20f;
		// The speed slider spans 0.1 to 20 and starts at the current time scale.
		timeSlider.value = Time.timeScale;
		BuildOptionsVersion();
        Load();
        InitPassUI();
		RefreshStatisticText(BotStaistic.inst.currRecord);
	}


	/// <summary>
	/// Fills the controls from a stored pass, turning its 0-based levels into 1-based text and
	/// decoding the Base64 comment; an empty comment clears the field. The bot difficulty slider
	/// keeps the value from _passData.
	/// </summary>
	void InitPassUI(BotStaistic.PlayPass curPass) {
		passStart.text = (curPass.levelStart + 1).ToString();
		passEnd.text = (curPass.levelEnd + 1).ToString();
		passCount.text = curPass.passCount.ToString();
		passLevelDiffSlider.value = curPass.levelDiff;
		passIsDiffToggle.isOn = (curPass.mode == 2);
		passBotDifSlider.value = _passData.botDiff;
		if (!string.IsNullOrEmpty(curPass.comment)) {
			passComment.text = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(curPass.comment));
		} else {
			passComment.text = string.Empty;
		}
	}
	/// <summary>
	/// Setting passVerDropdown.value here fires OnChengedValueDropdown when the index changes,
	/// which refills the fields from that stored pass. A version missing from the options leaves
	/// the selection alone, and an empty saved comment leaves the comment field as it is.
	/// </summary>
	void InitPassUI() {
		string verText = _passData.version.ToString();
		for (int i = 0; i < passVerDropdown.options.Count; i++) {
			if ( passVerDropdown.options[i].text == verText) {
				passVerDropdown.value = i;
				break;
			}
		}
		passStart.text = (_passData.levelStart + 1).ToString();
		passEnd.text = (_passData.levelEnd + 1).ToString();
		passCount.text = _passData.count.ToString();
		passLevelDiffSlider.value = _passData.levelDiff;
		passIsDiffToggle.isOn = (_passData.mode == 2);
		passBotDifSlider.value = _passData.botDiff;
		if (!string.IsNullOrEmpty(_passData.comment)) {
			passComment.text = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(_passData.comment));
		}
    }

	/// <summary>
	/// Option 0 is "off", and each stored pass adds its version number as text, which is parsed
	/// back with int.Parse. The listener is added after value is reset to 0, so that reset does not
	/// call it.
	/// </summary>
	void BuildOptionsVersion() {
		List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();
		options.Add(new Dropdown.OptionData { text = "off" });
		if (BotStaistic.inst.GetAllPasses().Count > 0) {
			foreach (BotStaistic.PlayPass pass in BotStaistic.inst.GetAllPasses()) {
				options.Add(new Dropdown.OptionData { text = pass.version.ToString() });
			}
		}
		passVerDropdown.ClearOptions();
		passVerDropdown.AddOptions(options);
		passVerDropdown.value = 0;
		passVerDropdown.onValueChanged.AddListener(OnChengedValueDropdown);
	}

	/// <summary>
	/// Ignored while the bot is playing. Index 0 shows a new pass over all levels with 10 runs. A
	/// version lookup that returns null leaves the controls unchanged.
	/// </summary>
	void OnChengedValueDropdown(int value) {
		if (BotStaistic.inst.isPlayBot) {
			return;
		}
		BotStaistic.PlayPass curPass = null;
		if ( value > 0 ) {
			int version = int.Parse(passVerDropdown.options[value].text);
			curPass = BotStaistic.inst.GetPass(version);
		} else {
			curPass = new BotStaistic.PlayPass();
			curPass.Init(0, LevelManager.inst.countLevels - 1);
			curPass.passCount = 10;
		}
		if (curPass != null) {
			InitPassUI(curPass);
			RefreshStatisticText(curPass.GetRecord(curPass.levelStart));
		}
	}

	/// <summary>
	/// The level index is shown 1-based; the other values are shown as given.
	/// </summary>
	public void RefreshStatisticText(BotStaistic.LevelRecord record) {
		recordText.text = string.Format("Level: {0} \nPlay count: {1} \nWin: {2} \nWin by steps: {3} \nLose: {4} \nWin rate: {5} \nWin rate by steps: {6} \n", 
			record.index + 1, record.playCount, record.winCount, record.winCountBySteps, record.loseCount,
			record.winRate, record.winRateBySteps);
	}

	public void OnClickStartSimple() {
		BotStaistic.inst.StartSimple();
		botLogic.StartBot();
		RefreshStatisticText(BotStaistic.inst.currRecord);
	}

	public void OnClickStop() {
		BotStaistic.inst.Stop();
		botLogic.StopBot();
	}

	/// <summary>
	/// Turns the 1-based level text into 0-based indexes; for example, start "1" and end "80" give
	/// 0..79. int.Parse throws on non-numeric text, and then no pass is started.
	/// </summary>
	public void OnClickStartPass() {
		_passData.version = passVerDropdown.value > 0 ? int.Parse(passVerDropdown.options[passVerDropdown.value].text) : -1;
		_passData.mode = passIsDiffToggle.isOn ? 2 : 1;
		_passData.comment = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(passComment.text));
		_passData.levelStart = int.Parse(passStart.text) - 1;
		_passData.levelEnd = int.Parse(passEnd.text) - 1;
		_passData.count = int.Parse(passCount.text);
		_passData.levelDiff = passLevelDiffSlider.value;
		_passData.botDiff = passBotDifSlider.value;
		PlayBot(_passData);
		// Refreshing afterwards makes the controls show the values just saved.
		InitPassUI();
	}

	void PlayBot(PassData p) {
		Save();
		BotStaistic.inst.StartPass(p.levelStart, p.levelEnd, p.count, p.levelDiff, p.mode, p.comment, p.botDiff, p.version);
	}

	public void OnSpeedSliderChanged(float value) {
		Time.timeScale = value;
	}

	/// <summary>
	/// Applies the difficulty to the bot at once and persists it.
	/// </summary>
	public void OnBotDifChanged(float value) {
		_passData.botDiff = value;
		botLogic.botDif = value;
		Save();
	}

	/// <summary>
	/// Works like OnClickStartPass, but the pass covers only the selected level and passStart and
	/// passEnd are ignored.
	/// </summary>
	public void OnClickTestThis() {
		_passData.version = passVerDropdown.value > 0 ? int.Parse(passVerDropdown.options[passVerDropdown.value].text) : -1;
		_passData.mode = passIsDiffToggle.isOn ? 2 : 1;
		_passData.comment = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(passComment.text));
		_passData.levelStart = LevelManager.inst.selectLevel;
		_passData.levelEnd = LevelManager.inst.selectLevel;
		_passData.count = int.Parse(passCount.text);
		_passData.levelDiff = passLevelDiffSlider.value;
		_passData.botDiff = passBotDifSlider.value;
		PlayBot(_passData);
		InitPassUI();
	}


	public void EditCurLevel() {
		BotStaistic.inst.Stop();
		GotoScene("EditorScene");
	}
	/// <summary>
	/// Reloading the Bot scene lets Start show the newly selected level.
	/// </summary>
	public void EditNextLevel() {
		LevelManager.inst.selectLevel = LevelManager.inst.selectLevel + 1;
		BotStaistic.inst.Stop();
		GotoScene("Bot");
	}
	public void EditPrevLevel() {
		LevelManager.inst.selectLevel = LevelManager.inst.selectLevel - 1;
		BotStaistic.inst.Stop();
		GotoScene("Bot");
	}

	public void GotoScene(string sceneName) {
		ProcessDelay.Clear();
		SceneManager.LoadScene(sceneName);
	}


	/// <summary>
	/// The defaults in PassData stay in place when nothing is stored.
	/// </summary>
	void Load() {
		string passJson = PlayerPrefs.GetString("BotPassData");
		if (!string.IsNullOrEmpty(passJson)) {
			_passData = JsonUtility.FromJson<PassData>(passJson);
		}
	}

	void Save() {
		PlayerPrefs.SetString("BotPassData", JsonUtility.ToJson(_passData));
	}
}
