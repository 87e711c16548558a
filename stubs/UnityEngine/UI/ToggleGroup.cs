// Stands in for Unity's UI (Unity is not available here): at most one toggle of the group is on.
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class ToggleGroup : MonoBehaviour
	{
		public bool allowSwitchOff = false;

		private List<Toggle> _toggles = new List<Toggle>();

		public void RegisterToggle(Toggle toggle)
		{
			if (!_toggles.Contains(toggle))
				_toggles.Add(toggle);
		}

		public void UnregisterToggle(Toggle toggle)
		{
			_toggles.Remove(toggle);
		}

		// Turns the other toggles off.
		public void NotifyToggleOn(Toggle toggle)
		{
			foreach (var t in _toggles.ToArray())
			{
				if (t != toggle)
					t.isOn = false;
			}
		}

		public bool AnyTogglesOn()
		{
			return _toggles.Exists(t => t.isOn);
		}
	}
}
