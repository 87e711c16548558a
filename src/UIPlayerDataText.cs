/*
 * Text label bound to a named player data value. It shows the float as text, subscribes to changes
 * while enabled, and re-reads the current value when enabled again after Start has run.
 */
using UnityEngine;

public class UIPlayerDataText : MonoBehaviour
{
	UnityEngine.UI.Text label;
	public string dataName;

	public string text
	{
		get
		{
			return label != null ? label.text : string.Empty;
		}
		set
		{
			if (label != null)
			{
				label.text = value;
			}
		}
	}

	protected bool isStart;

	void Awake()
	{
		if (label == null)
		{			
			label = GetComponent<UnityEngine.UI.Text>();
		}
	}

	protected virtual void Start()
	{
		RefreshLabel (Exp.PlayerData.GetFloat (dataName, 0));
        isStart = true;
	}

	void OnDisable()
	{
		Exp.PlayerData.Unregister(dataName, RefreshLabel);
	}

	protected virtual void OnEnable()
	{
        Exp.PlayerData.Register(dataName, RefreshLabel);
        // Before the first Start, Start reads the value itself; after that, re-enabling calls
        // Start again to pick up changes made while disabled.
        if (isStart) Start();
    }

	protected virtual void RefreshLabel(float value)
	{
		if (text != null)
		{
			text = value.ToString ();
		}
	}
}
