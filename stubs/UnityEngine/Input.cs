// Stand-in for UnityEngine's Input (Unity is not available here): the EngineHost presses keys and buttons.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27
	}

	public static class Input
	{
		// a press is down for one frame
		static HashSet<KeyCode> _pending = new HashSet<KeyCode>();
		static HashSet<KeyCode> _down = new HashSet<KeyCode>();
		internal static Vector3 m_MousePosition;

		public static Vector3 mousePosition { get { return m_MousePosition; } }

		public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }

		internal static void Press(KeyCode key) { _pending.Add(key); }

		internal static void BeginFrame()
		{
			_down = _pending;
			_pending = new HashSet<KeyCode>();
		}

		internal static void Reset()
		{
			_pending.Clear();
			_down.Clear();
			m_MousePosition = Vector3.zero;
		}
	}
}
