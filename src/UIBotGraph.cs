/*
 * Builds the statistics chart screen. Each MetricVerData row pairs a version dropdown with metric
 * dropdowns, and Build turns the chosen stored passes into curves on graphBuilder. Start fills the
 * options, wires the listeners, restores the selections from PlayerPrefs, and only then sets
 * _canBuild, so the change events fired while restoring cause no rebuild. Build finds the level
 * span of all selected passes, clears the graph to that span, then draws each chosen metric of
 * each row as one series. The selections are saved again in OnDisable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIBotGraph : MonoBehaviour {
	/// <summary>
	/// One row of controls set up in the Inspector. Pass holds the pass chosen by the last
	/// GetSelectPasses call, or null. IsSteps is false when the row has no steps toggle.
	/// </summary>
	[Serializable]
	public class MetricVerData {
		public Dropdown selectVer;
		public Text comment;
		public Button delVer;
		public Toggle withStepsToggele;
		public List<Dropdown> metricsVer = new List<Dropdown>();
		public BotStaistic.PlayPass Pass { get; set; }
		public bool IsSteps {
			get {
				if ( withStepsToggele != null ) {
					return withStepsToggele.isOn;
				}
				return false;
			}
		}
	}

	public GraphBuilder graphBuilder;

	[SerializeField]
	private List<MetricVerData> _metrics = new List<MetricVerData>();	
	/// <summary>
	/// Blocks Build until Start has finished restoring the selections.
	/// </summary>
	private bool _canBuild = false;
	
	// Use this for initialization
	void Start () {
		// These texts are matched by DrawMetric's switch, so each must equal its case exactly;
		// "-None-" and any unmatched text draw nothing.
		List<Dropdown.OptionData> optionsMetric = new List<Dropdown.OptionData>();
		optionsMetric.Add(new Dropdown.OptionData { text = "-None-" });
		optionsMetric.Add(new Dropdown.OptionData { text = "LosesALL" });
		optionsMetric.Add(new Dropdown.OptionData { text = "LosesToWIN" });
		optionsMetric.Add(new Dropdown.OptionData { text = "LosesToWinMin" });
		optionsMetric.Add(new Dropdown.OptionData { text = "LosesToWinMax" });
		optionsMetric.Add(new Dropdown.OptionData { text = "WinCount" });
		optionsMetric.Add(new Dropdown.OptionData { text = "WinRate" });
		optionsMetric.Add(new Dropdown.OptionData { text = "UseStepsMax" });
		optionsMetric.Add(new Dropdown.OptionData { text = "UseStepsMin" });
		optionsMetric.Add(new Dropdown.OptionData { text = "ScoreMax" });
		optionsMetric.Add(new Dropdown.OptionData { text = "ScoreMin" });
		optionsMetric.Add(new Dropdown.OptionData { text = "Add StepsMax" });
		optionsMetric.Add(new Dropdown.OptionData { text = "Add StepsMin" });
		optionsMetric.Add(new Dropdown.OptionData { text = "Goals Percent" });
		optionsMetric.Add(new Dropdown.OptionData { text = "LevelDifficulty" });

		for (int i = 0; i < _metrics.Count; i++) {
			MetricVerData ver = _metrics[i];
			for (int j = 0; j < ver.metricsVer.Count; j++) {
				Dropdown m = ver.metricsVer[j];
				m.ClearOptions();
				m.AddOptions(optionsMetric);				
				m.onValueChanged.AddListener(OnChengedValueDropdown);
			}
			// The lambda captures this iteration's ver, so each delete button acts on its own row.
			ver.delVer.onClick.AddListener( () => {
				OnClickVerDellBtn(ver);
			});
			if ( ver.withStepsToggele != null ) {
				ver.withStepsToggele.onValueChanged.AddListener((value) => {
					Build();
				});
			}
		}
		BuildOptionsVersion();
        Load();
		_canBuild = true;
		Build();
	}

	void OnDisable() {
		Save();
	}

	/// <summary>
	/// Version options are "off" (0), "user" (1), then one per stored pass, and GetSelectPasses
	/// relies on these indexes. The listener is removed while an out-of-range selection is clamped
	/// to the last option, then added back, so it stays registered once when this runs again after
	/// a delete.
	/// </summary>
	void BuildOptionsVersion() {
		List<Dropdown.OptionData> optionsVersion = new List<Dropdown.OptionData>();
		optionsVersion.Add(new Dropdown.OptionData { text = "off" });
		optionsVersion.Add(new Dropdown.OptionData { text = "user" });
		if (BotStaistic.inst.GetAllPasses().Count > 0) {
			foreach (BotStaistic.PlayPass pass in BotStaistic.inst.GetAllPasses()) {
				optionsVersion.Add(new Dropdown.OptionData { text = pass.version.ToString() });
			}
		}

		foreach (MetricVerData ver in _metrics) {
			ver.selectVer.ClearOptions();
			ver.selectVer.AddOptions(optionsVersion);
			ver.selectVer.onValueChanged.RemoveListener(OnChengedValueDropdown);
			if (ver.selectVer.value >= optionsVersion.Count) {
				ver.selectVer.value = optionsVersion.Count - 1;
			}
			ver.selectVer.onValueChanged.AddListener(OnChengedValueDropdown);
		}
	}

	void OnChengedValueDropdown(int value) {
		Build();
	}

	public void BackToBot() {
		SceneManager.LoadScene("Bot");
	}

	/// <summary>
	/// Needs a pass to be selected; after removing it, the options are rebuilt and the chart
	/// redrawn.
	/// </summary>
	void OnClickVerDellBtn(MetricVerData ver) {
		if ( ver.selectVer.options.Count > 1 && ver.Pass != null ) {
			BotStaistic.inst.RemovePass(ver.Pass);
			BuildOptionsVersion();
			Build();
		}
	}

	/// <summary>
	/// Passes over levels 5..20 and 0..9 give a span of 0..20, so Clear gets 21 units starting at
	/// 0. With no selected pass, or when the span start is not below its end, the graph is cleared
	/// empty and no curve is drawn.
	/// </summary>
	public void Build() {
		if ( !_canBuild ) {
			return;
		}
		int minStartLevel = Int32.MaxValue;
		int maxEndLevel = Int32.MinValue;
		List<MetricVerData> verSelected = GetSelectPasses();
		foreach (var verData in verSelected) {
			minStartLevel = Mathf.Min(verData.Pass.levelStart, minStartLevel);
			maxEndLevel = Mathf.Max(verData.Pass.levelEnd, maxEndLevel);
		}
		if (maxEndLevel > minStartLevel) {
			graphBuilder.Clear(maxEndLevel - minStartLevel + 1, minStartLevel);
		} else {
			graphBuilder.Clear(0, 0);
			return;
		}
		foreach (var verData in verSelected) { 
			BuildVersion(verData);
		}
	}

	/// <summary>
	/// Index 1 takes BotStaistic.UserPass, and indexes above 1 parse the option text as a version
	/// and look it up. "off" or an out-of-range index clears Pass. Rows whose pass turns out null
	/// are left out.
	/// </summary>
	List<MetricVerData> GetSelectPasses() {
		List<MetricVerData> verSelected = new List<MetricVerData>();
		foreach (MetricVerData m in _metrics) {
			if ( m.selectVer.value == 1) {
				m.Pass = BotStaistic.inst.UserPass;
				if (m.Pass != null) {
					verSelected.Add(m);
				}
			} else if ( m.selectVer.value > 1 && m.selectVer.value < m.selectVer.options.Count ) {
				int ver = int.Parse(m.selectVer.options[m.selectVer.value].text);
				m.Pass = BotStaistic.inst.GetPass(ver);
				if ( m.Pass != null ) {
					verSelected.Add(m);
				}
			} else {
				m.Pass = null;
			}
		}
		return verSelected;
	}

	/// <summary>
	/// The label shows the decoded comment plus the pass's run count. Each metric is drawn in the
	/// colour of its dropdown's Image.
	/// </summary>
	void BuildVersion(MetricVerData ver) {
		if (ver.Pass != null && !string.IsNullOrEmpty(ver.Pass.comment) ) {
			ver.comment.text = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(ver.Pass.comment));
		} else {
			ver.comment.text = string.Empty;
		}
		ver.comment.text += " [passCount: " + ver.Pass.passCount + "]";
		foreach (Dropdown d in ver.metricsVer) {
			if (d.value < d.options.Count) {
				string nameMetric = d.options[d.value].text;
				DrawMetric(nameMetric, ver.Pass, d.GetComponent<Image>().color, ver.IsSteps);
			}
		}
	}

	/// <summary>
	/// Collects one value per entry of pass.levelsRecord and passes pass.levelStart to DrawCurve,
	/// so point i is placed at level levelStart + i. withSteps switches WinRate, UseStepsMax,
	/// UseStepsMin and LosesALL to their step-based fields.
	/// </summary>
	void DrawMetric(string typeMetric, BotStaistic.PlayPass pass, Color color, bool withSteps) {
		List<float> dataList = new List<float>();
		switch (typeMetric) {
			case "-None-": { break; }
			case "WinRate": {
				foreach (var r in pass.levelsRecord) {
					if ( withSteps ) {
						dataList.Add(r.winRateBySteps);
					} else {
						dataList.Add(r.winRate);
					}
				}
				break;
			}
			case "ScoreMax": {
				foreach (var r in pass.levelsRecord) {
					dataList.Add(r.scoreMax);
				}
				break;
			}
			case "ScoreMin": {
				foreach (var r in pass.levelsRecord) {
					dataList.Add(r.scoreMin);
				}
				break;
			}
			case "UseStepsMax": {
				foreach (var r in pass.levelsRecord) {
					if ( withSteps ) {
						dataList.Add(r.maxSteps);
					} else {
						dataList.Add(r.useStepsMax);
					}
				}
				break;
			}
			case "UseStepsMin": {
				foreach (var r in pass.levelsRecord) {
					if ( withSteps ) {
						dataList.Add(r.minSteps);
					} else {
						dataList.Add(r.useStepsMin);
					}
				}
				break;
			}
			case "Add StepsMin": {
				foreach (var r in pass.levelsRecord) {
					dataList.Add(r.minBuySteps);
				}
				break;
			}
			case "Add StepsMax": {
				foreach (var r in pass.levelsRecord) {
					dataList.Add(r.maxBuySteps);
				}
				break;
			}
			// With steps on, this counts losses only. Otherwise it counts losses plus wins by
			// steps, divided by passCount for a mode-2 pass. For example, 3 losses, 1 win by steps
			// and passCount 10 in mode 2 give 0.4.
			case "LosesALL": {
				bool isUseDeffMode = pass.mode == 2;
				foreach (var r in pass.levelsRecord) {
					if (withSteps) {
						dataList.Add(r.loseCount);
					} else if (isUseDeffMode) {
						dataList.Add(((float)(r.loseCount + r.winCountBySteps)) / pass.passCount);
					} else {

						dataList.Add(r.loseCount + r.winCountBySteps);
					}
				}
				break;
			}
			case "LosesToWIN": {
				foreach (var r in pass.levelsRecord) {
					// Losses per win, or 0 when the level was never won; for example, 12 losses
					// over 4 wins gives 3.
					dataList.Add(r.winCount == 0 ? 0f : (float)r.LoseCountToWin / r.winCount);
				}
				break;
			}
			case "LosesToWinMin": {
				foreach (var r in pass.levelsRecord) {
					dataList.Add(r.loseCountToWinMin);
				}
				break;
			}
			case "LosesToWinMax": {
				foreach (var r in pass.levelsRecord) {
					dataList.Add(r.loseCountToWinMax);
				}
				break;
			}
			case "Goals Percent": {
				foreach (var r in pass.levelsRecord) {
					// percentGoals is divided by the loss count, giving 0 when there were no
					// losses.
					dataList.Add(r.loseCount == 0 ? 0f : r.percentGoals / r.loseCount);
				}
				break;
			}
			case "LevelDifficulty": {
				foreach (var r in pass.levelsRecord) {
					dataList.Add(r.complexity / r.playCount);
				}
				break;
			}
			case "WinCount": {
				foreach (var r in pass.levelsRecord) {
					dataList.Add(r.winCount);
				}
				break;
			}
		}
		if ( dataList.Count > 0 ) {
			graphBuilder.DrawCurve(color, dataList, pass.levelStart);
		}
	}



	/// <summary>
	/// Keys are built from the row index and the dropdown index, for example "mc_0_m_2" for row 0's
	/// third metric. Reordering or adding rows in the Inspector therefore shifts which saved choice
	/// each row gets.
	/// </summary>
	void Save() {
		for (int i = 0; i < _metrics.Count; i++) {
			MetricVerData ver = _metrics[i];
			PlayerPrefs.SetInt("mc_" + i + "_isSteps_", ver.IsSteps ? 1 : 0);
			PlayerPrefs.SetInt("mc_" + i + "_slectVer_", ver.selectVer.value);
			for (int j = 0; j < ver.metricsVer.Count; j++) {
				Dropdown m = ver.metricsVer[j];
				PlayerPrefs.SetInt("mc_" + i + "_m_" + j, m.value);
			}
		}
	}

	/// <summary>
	/// A missing key reads as 0, which selects "off" or "-None-" and leaves the toggle unchecked.
	/// </summary>
	void Load() {
		for (int i = 0; i < _metrics.Count; i++) {
			MetricVerData ver = _metrics[i];
			if ( ver.withStepsToggele != null ) {
				ver.withStepsToggele.isOn = (PlayerPrefs.GetInt("mc_" + i + "_isSteps_") == 1);
			}
			ver.selectVer.value = PlayerPrefs.GetInt("mc_" + i + "_slectVer_");
			for (int j = 0; j < ver.metricsVer.Count; j++) {
				Dropdown m = ver.metricsVer[j];
				m.value = PlayerPrefs.GetInt("mc_" + i + "_m_" + j);
			}
		}		
	}
}
