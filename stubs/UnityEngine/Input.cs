// Stand-in for UnityEngine's Input (Unity is not available here): the EngineHost presses keys and buttons.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Input
	{
		// a press is down (and held) for one frame, and up the frame after
		static HashSet<KeyCode> _pending = new HashSet<KeyCode>();
		static HashSet<KeyCode> _down = new HashSet<KeyCode>();
		static HashSet<KeyCode> _up = new HashSet<KeyCode>();
		internal static Vector3 m_MousePosition;

		public static Vector3 mousePosition { get { return m_MousePosition; } }

		public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }
		public static bool GetKey(KeyCode key) { return _down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return _up.Contains(key); }

		public static bool GetMouseButtonDown(int button) { return _down.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButton(int button) { return _down.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return _up.Contains(KeyCode.Mouse0 + button); }

		internal static void Press(KeyCode key) { _pending.Add(key); }

		internal static void BeginFrame()
		{
			_up = _down;
			_down = _pending;
			_pending = new HashSet<KeyCode>();
		}

		internal static void Reset()
		{
			_pending.Clear();
			_down.Clear();
			_up.Clear();
			m_MousePosition = Vector3.zero;
		}
	}
}
