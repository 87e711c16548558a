using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the focus stack of the shown panels (the last shown on top) and the queue of the panels
/// that stepped aside for a ShowQueue and come back when nothing has the focus.
/// </summary>
public static class PanelManager
{
	static List<UIBasePanel> _focus = new List<UIBasePanel>();
	static List<UIBasePanel> _queue = new List<UIBasePanel>();

	public static UIBasePanel focus
	{
		get
		{
			// Panels of an unloaded scene are gone.
			_focus.RemoveAll(p => p == null);
			return _focus.Count > 0 ? _focus[_focus.Count - 1] : null;
		}
	}

	public static bool haveFocus
	{
		get { return focus != null; }
	}

	public static bool haveQueue
	{
		get
		{
			_queue.RemoveAll(p => p == null);
			return _queue.Count > 0;
		}
	}

	/// <summary>
	/// The panel whose object has that name, hidden ones too; null when there is none.
	/// </summary>
	public static UIBasePanel GetPanel(string name)
	{
		foreach (var panel in Resources.FindObjectsOfTypeAll<UIBasePanel>())
		{
			if (panel.name == name)
				return panel;
		}
		return null;
	}

	public static void SetFocus(UIBasePanel panel)
	{
		_focus.Remove(panel);
		_focus.Add(panel);
	}

	public static void RemoveFocus(UIBasePanel panel)
	{
		_focus.Remove(panel);
	}

	public static void AddQueue(UIBasePanel panel)
	{
		_queue.Remove(panel);
		_queue.Add(panel);
	}

	public static void RemoveQueue(UIBasePanel panel)
	{
		_queue.Remove(panel);
	}

	/// <summary>
	/// Once nothing has the focus, the panel queued last comes back.
	/// </summary>
	public static void ShowNext()
	{
		if (haveFocus || !haveQueue)
			return;
		var panel = _queue[_queue.Count - 1];
		_queue.RemoveAt(_queue.Count - 1);
		panel.Show();
	}
}
