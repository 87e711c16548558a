// Stands in for Unity's UI events (Unity is not available here): an event with one argument.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	// Abstract as in Unity: each event type derives its own class, e.g. Toggle.ToggleEvent : UnityEvent<bool>.
	[Serializable]
	public abstract class UnityEvent<T0>
	{
		private List<UnityAction<T0>> _calls = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call)
		{
			_calls.Add(call);
		}

		// Removes every registration of the call, as Unity does.
		public void RemoveListener(UnityAction<T0> call)
		{
			_calls.RemoveAll(c => c.Equals(call));
		}

		public void Invoke(T0 arg0)
		{
			foreach (var call in _calls.ToArray())
				call(arg0);
		}
	}
}
