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
				if (_isOn == value)
					onValueChanged.Invoke(_isOn);
			}
		}

		public ToggleGroup group
		{
			get { return _group; }
			set { SetToggleGroup(value, true); }
		}

		// An active toggle belongs to its group's list, as in Unity; a disabled one leaves it.
		void OnEnable()
		{
			SetToggleGroup(_group, false);
		}

		void OnDisable()
		{
			SetToggleGroup(null, false);
		}

		void SetToggleGroup(ToggleGroup newGroup, bool setMemberValue)
		{
			if (_group != null)
				_group.UnregisterToggle(this);
			if (setMemberValue)
				_group = newGroup;
			if (newGroup != null && isActiveAndEnabled)
			{
				newGroup.RegisterToggle(this);
				if (_isOn)
					newGroup.NotifyToggleOn(this);
			}
		}
	}
}
