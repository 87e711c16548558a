/*
 * Displays the level's remaining steps, subscribing to the step requirement's OnChange event. When
 * the value jumps, the label counts one step at a time. Registration runs from both OnEnable and
 * Start, with _isRegister preventing a double subscription, and OnDisable unsubscribes. A change
 * of at most one updates the text at once; a larger one starts RefreshCount, which moves
 * _prevValue every 0.2 s and replays EndEffect on arrival.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStepsCounter : MonoBehaviour
{
	public Text stepText;

	public GameObject EndEffect;

	private Animator _animator;

	private Requirement _stepReq;

	private float _prevValue;

	private float _curValue;

	public static UIStepsCounter inst
	{
		get; private set;
	}

	private bool _isRegister;

	private void OnEnable()
	{
		// -1 marks that nothing is shown yet, so the next Refresh adopts the current value without
		// counting.
		_prevValue = -1;
		RegeisterCallback();

		inst = this;

		EndEffect.SetActive(false);
	}

	private void OnDisable()
	{
		UnregisterCallback();
	}

	void Awake()
	{
		_animator = GetComponent<Animator>();
	}

	void Start()
	{
		RegeisterCallback();

		inst = this;
	}

	private void RegeisterCallback()
	{
		// Level.current may not exist yet during OnEnable, so Start retries the lookup.
		if(_stepReq == null && Level.current)
		{
			_stepReq = Level.current.stepsReq;
		}
		if(_stepReq != null && !_isRegister)
		{
			_isRegister = true;
			_stepReq.OnChange += Refresh;

			Refresh(_stepReq);
		}
	}

	private void UnregisterCallback()
	{
		if(_stepReq != null)
		{
			_isRegister = false;
			_stepReq.OnChange -= Refresh;
		}
	}

	private void Refresh(Requirement req)
	{
		_curValue = req.leftVal;

		if(_animator)
		{
			_animator.SetBool("pulse", req.leftVal <= 3);
		}

		if(_prevValue == -1)
			_prevValue = _curValue;

		// Example: going from 5 to 10 shows 6, 7, 8, 9 and 10, one every 0.2 s, and the effect
		// plays at 10.
		if(Mathf.Abs(_prevValue - _curValue) > 1)
		{
			RefreshCount();
		}
		else
		{
			_prevValue = _curValue;
			RefreshText();
		}
	}

	void RefreshText()
	{
		TriggerAnim();

		if(stepText)
			stepText.text = _prevValue.ToString();
	}

	void RefreshCount()
	{
		GameSfx.StepInc();

		if(_prevValue != _curValue)
		{
			if(_prevValue < _curValue)
				_prevValue += 1;
			else
				_prevValue -= 1;

			if(_prevValue != _curValue)
			{
				Invoke("RefreshCount", 0.2f);
			}
			else
			{
				EndEffect.SetActive(false);
				EndEffect.SetActive(true);
			}
		}

		RefreshText();
	}

	void TriggerAnim()
	{
		if(_animator)
		{
			_animator.Play("trigger");
		}
	}
}
