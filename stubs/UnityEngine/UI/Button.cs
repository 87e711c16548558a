// Stands in for Unity's UI (Unity is not available here): a button; the start clicks it through onClick.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
}
