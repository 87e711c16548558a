// Stand-in for UnityEngine's MonoBehaviour (Unity is not available here).
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		#region Invoke
		public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineHost.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { EngineHost.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { EngineHost.CancelInvoke(this, methodName); }
		public bool IsInvoking() { return EngineHost.IsInvoking(this, null); }
		public bool IsInvoking(string methodName) { return EngineHost.IsInvoking(this, methodName); }
		#endregion

		#region Coroutines
		// runs to the first yield at once; an inactive object cannot start one, as in Unity
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return EngineHost.StartCoroutine(this, routine);
		}

		public void StopCoroutine(IEnumerator routine) { EngineHost.StopCoroutines(this, routine, null); }
		public void StopCoroutine(Coroutine routine) { EngineHost.StopCoroutines(this, null, routine); }
		public void StopAllCoroutines() { EngineHost.StopCoroutines(this, null, null); }
		#endregion

		public static void print(object message) { Debug.Log(message); }
	}
}
