// Stand-in for UnityEngine's MonoBehaviour (Unity is not available here).
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		#region Invoke
		public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time); }
		public void CancelInvoke(string methodName) { EngineHost.CancelInvoke(this, methodName); }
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

		public void StopCoroutine(Coroutine routine) { EngineHost.StopCoroutines(this, null, routine); }
		#endregion
	}
}
