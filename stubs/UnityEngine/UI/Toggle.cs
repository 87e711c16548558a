// Stands in for Unity's UI (Unity is not available here): a toggle; a change of isOn raises onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Toggle : Selectable
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> { }

		public ToggleEvent onValueChanged = new ToggleEvent();

		private bool _isOn;
		private ToggleGroup _group;

		public bool isOn
		{
			get { return _isOn; }
			set
			{
				if (_isOn == value)
					return;
				bool prev = _isOn;
				_isOn = value;
				// In an active group the last toggle stays on unless the group allows switching off.
				if (_group != null && _group.isActiveAndEnabled && isActiveAndEnabled)
				{
					if (_isOn || (!_group.AnyTogglesOn() && !_group.allowSwitchOff))
					{
						_isOn = true;
						_group.NotifyToggleOn(this);
					}
				}
				if (prev != _isOn)
					onValueChanged.Invoke(_isOn);
			}
		}

		public ToggleGroup group
		{
			get { return _group; }
			set
			{
				if (_group != null)
					_group.UnregisterToggle(this);
				_group = value;
				if (_group != null)
				{
					_group.RegisterToggle(this);
					if (_isOn && isActiveAndEnabled)
						_group.NotifyToggleOn(this);
				}
			}
		}
	}
}
