/*
 * Animates a Text towards a game statistic's value. Changes arrive through a GameStatistic
 * callback, wait in curValue, and Update turns each into an eased UICounterFx. With playOnStart
 * the label starts at 0 and counts up to the current value; otherwise the value is written
 * directly.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UITextCounter : MonoBehaviour
{
	private Text label = null;
	private int curValue = -1;

	public string statName;
	public float timeFx = 0.2f;

	public bool playOnStart = false;

	private bool isStarted = false;

	private Fx.EffectProc effects;

	private void Awake()
	{
		if(label == null)
		{
			label = GetComponent<Text>();
		}

		effects = GetComponent<Fx.EffectProc>();
		if(effects == null)
		{
			effects = gameObject.AddComponent<Fx.EffectProc>();
		}
	}

	void Start()
	{
		if(playOnStart)
		{
			label.text = "0";

			RefreshLabel(GameStatistic.inst.GetStatValue(statName));
		}
		else label.text = GameStatistic.inst.GetStatValue(statName).ToString();

		isStarted = true;
	}

	void OnDisable()
	{
		GameStatistic.inst.UnregisterCallback(statName, RefreshLabel);
	}

	void OnEnable()
	{
		GameStatistic.inst.RegisterCallback(statName, RefreshLabel);
		// Start runs by itself only once; later enables call it again to reload the current value.
		if(isStarted)
		{
			Start();
		}
	}

	void Update()
	{
		// A new value of zero or more starts a counter effect, and it replaces any running one.
		// -1 means no new value.
		if(curValue >= 0)
		{
			effects.ClearEffects();

			var eff = new Fx.UICounterFx(label, timeFx, curValue);
			eff.transitionFunction = Fx.Transitions.easeOut;

			effects.AddEffect(eff);

			curValue = -1;
		}
	}

	void RefreshLabel(float value)
	{
		// The float is truncated, so 3.9 shows as 3, and a negative value is never animated.
		curValue = (int)value;
	}
}
