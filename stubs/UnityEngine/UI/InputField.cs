// Stands in for Unity's UI (Unity is not available here): a text field; setting text raises onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		[Serializable]
		public class SubmitEvent : UnityEvent<string> { }

		[Serializable]
		public class OnChangeEvent : UnityEvent<string> { }

		// Raised by the start when the player ends the edit.
		public SubmitEvent onEndEdit = new SubmitEvent();
		public OnChangeEvent onValueChanged = new OnChangeEvent();

		private string _text = "";

		public string text
		{
			get { return _text; }
			set
			{
				if (value == null)
					value = "";
				if (_text == value)
					return;
				_text = value;
				onValueChanged.Invoke(_text);
			}
		}
	}
}
