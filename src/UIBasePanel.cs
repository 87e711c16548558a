using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the popup panels. Show and Hide play "show" and "hide" on the panel's Animator; with no
/// clip the show or hide is over at the end of the frame. PanelManager keeps the focus and the
/// queue.
/// </summary>
public class UIBasePanel : MonoBehaviour
{
	/// <summary>
	/// Hidden when the show starts and shown one after another once it is over.
	/// </summary>
	public GameObject[] showElements = new GameObject[0];
	/// <summary>
	/// Off for panels that stay on screen beside the others (the player panel) and never take the focus.
	/// </summary>
	public bool useFocus = true;

	/// <summary>
	/// A panel starts hidden unless it is visible in the scene (the player panel).
	/// </summary>
	[SerializeField] bool _visible;

	protected Animator _animator;

	const float showElementsStep = 0.1f;

	bool _isPivot;
	Vector3 _pivot;
	Vector3 _startPos;
	Coroutine _anim;

	public bool visible
	{
		get { return _visible; }
		set
		{
			_visible = value;
			gameObject.SetActive(value);
		}
	}

	/// <summary>
	/// True only once the show is over, false again from Hide.
	/// </summary>
	protected bool animatorIsShowing { get; private set; }

	protected virtual void Awake()
	{
		_animator = GetComponent<Animator>();
		_startPos = transform.localPosition;
		// The panel stays active in the scene until it has awoken (so inst is set), then hides.
		if (!_visible)
		{
			gameObject.SetActive(false);
		}
	}

	protected virtual void OnEnable()
	{
		// One handler for all panels: only the focused one gets the back key.
		GameController.OnKeyBackEvent -= OnKeyBackEvent;
		GameController.OnKeyBackEvent += OnKeyBackEvent;
	}

	protected virtual void OnDisable()
	{
	}

	static void OnKeyBackEvent()
	{
		var panel = PanelManager.focus;
		if (panel)
		{
			panel.OnKeyBack();
		}
	}

	public void Show()
	{
		PanelManager.RemoveQueue(this);
		_visible = true;
		gameObject.SetActive(true);
		if (useFocus)
		{
			PanelManager.SetFocus(this);
		}
		animatorIsShowing = false;
		if (_anim != null)
		{
			StopCoroutine(_anim);
		}
		OnShow();
		_anim = StartCoroutine(ShowProc());
	}

	public void Hide()
	{
		PanelManager.RemoveQueue(this);
		if (!_visible)
			return;
		_visible = false;
		animatorIsShowing = false;
		PanelManager.RemoveFocus(this);
		if (_anim != null)
		{
			StopCoroutine(_anim);
		}
		OnHide();
		_anim = StartCoroutine(HideProc());
	}

	/// <summary>
	/// Shows now. A panel that has the focus steps aside into the queue and comes back once this one
	/// closes, so the player returns to it (e.g. the coins shop over the out-of-steps panel).
	/// </summary>
	public void ShowQueue()
	{
		var focus = PanelManager.focus;
		if (focus && focus != this)
		{
			focus.Hide();
			PanelManager.AddQueue(focus);
		}
		Show();
	}

	/// <summary>
	/// Hides the focused panel for good and shows this one in its place.
	/// </summary>
	public void ShowSwap()
	{
		var focus = PanelManager.focus;
		if (focus && focus != this)
		{
			focus.Hide();
		}
		Show();
	}

	IEnumerator ShowProc()
	{
		yield return new WaitForEndOfFrame();
		_anim = null;
		if (_isPivot)
		{
			transform.localPosition = _startPos;
		}
		animatorIsShowing = true;
		OnShowComplete();
	}

	IEnumerator HideProc()
	{
		yield return new WaitForEndOfFrame();
		_anim = null;
		gameObject.SetActive(false);
		OnHideComplete();
		PanelManager.ShowNext();
	}

	protected virtual void OnShow()
	{
		// The show starts from the pivot and ends in the panel's place.
		if (_isPivot)
		{
			transform.position = _pivot;
		}
		if (_animator)
		{
			_animator.Play("show");
		}
		ResetStartElems(showElements);
	}

	protected virtual void OnHide()
	{
		if (_animator)
		{
			_animator.Play("hide");
		}
	}

	protected virtual void OnShowComplete()
	{
		ShowStartElements(showElements, 0f, "button_draw");
	}

	protected virtual void OnHideComplete()
	{
	}

	/// <summary>
	/// Back key while this panel has the focus.
	/// </summary>
	protected virtual void OnKeyBack()
	{
		Hide();
	}

	public void SetPivot(Vector3 worldPos)
	{
		_pivot = worldPos;
		_isPivot = true;
	}

	protected void ResetPivot()
	{
		_isPivot = false;
	}

	protected void ResetStartElems(GameObject[] elems)
	{
		foreach (var elem in elems)
		{
			elem.SetActive(false);
		}
	}

	/// <summary>
	/// Shows the elements one after another from delay, each with the sound. Returns the time after
	/// the last one, where a next group can start.
	/// </summary>
	protected float ShowStartElements(GameObject[] elems, float delay, string sound)
	{
		foreach (var elem in elems)
		{
			StartCoroutine(ShowElement(elem, delay, sound));
			delay += showElementsStep;
		}
		return delay;
	}

	IEnumerator ShowElement(GameObject elem, float delay, string sound)
	{
		yield return new WaitForSeconds(delay);
		elem.SetActive(true);
		if (Sounds.inst)
		{
			Sounds.inst.Play(sound);
		}
	}
}
