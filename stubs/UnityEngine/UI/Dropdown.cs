// Stands in for Unity's UI (Unity is not available here): a drop-down list; a change of value raises onValueChanged.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Dropdown : Selectable
	{
		[Serializable]
		public class OptionData
		{
			public string text;
		}

		[Serializable]
		public class DropdownEvent : UnityEvent<int> { }

		public DropdownEvent onValueChanged = new DropdownEvent();

		public List<OptionData> options = new List<OptionData>();

		private int _value;

		// Clamped to the options; with no options the value stays, as in Unity.
		public int value
		{
			get { return _value; }
			set
			{
				if (value == _value || options.Count == 0)
					return;
				_value = Mathf.Clamp(value, 0, options.Count - 1);
				onValueChanged.Invoke(_value);
			}
		}

		public void AddOptions(List<OptionData> options)
		{
			this.options.AddRange(options);
		}

		public void ClearOptions()
		{
			options.Clear();
		}
	}
}
