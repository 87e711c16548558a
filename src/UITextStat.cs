/*
 * Shows a game statistic's value as text, filling it in Start and updating through a GameStatistic
 * callback held from OnEnable to OnDisable. Start, OnEnable and RefreshLabel are virtual so
 * subclasses can change the timing or format.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Text Stat class.
/// </summary>
public class UITextStat : MonoBehaviour
{
	private Text label = null;

	public string statName;

	/// <summary>
	/// Gets or sets text.
	/// </summary>
	/// <value>Text value.</value>
	public string text
	{
		// A missing Text reads as empty and ignores writes.
		get { return label != null ? label.text : string.Empty;  }
		set { if(label != null) label.text = value; }
	}

	private void Awake()
	{
		if(label == null)
		{
			label = GetComponent<Text>();
		}
	}

	protected virtual void Start()
	{
		RefreshLabel(GameStatistic.inst.GetStatValue(statName));
	}

	private void OnDisable()
	{
		GameStatistic.inst.UnregisterCallback(statName, RefreshLabel);
	}

	protected virtual void OnEnable()
	{
		GameStatistic.inst.RegisterCallback(statName, RefreshLabel);
	}

	protected virtual void RefreshLabel(float value)
	{
		text = value.ToString();
	}
}
