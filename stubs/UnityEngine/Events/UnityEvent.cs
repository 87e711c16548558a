// Stands in for Unity's UI events (Unity is not available here): an event without arguments.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	[Serializable]
	public class UnityEvent
	{
		private List<UnityAction> _calls = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			_calls.Add(call);
		}

		// Removes every registration of the call, as Unity does.
		public void RemoveListener(UnityAction call)
		{
			_calls.RemoveAll(c => c.Equals(call));
		}

		// Listeners added or removed while invoking take effect on the next Invoke, as in Unity.
		public void Invoke()
		{
			foreach (var call in _calls.ToArray())
				call();
		}
	}
}
