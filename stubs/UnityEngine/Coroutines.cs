// Stand-in for UnityEngine's coroutine types (Unity is not available here); the EngineHost runs them.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		// the running enumerator is on top; a yielded IEnumerator runs nested
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal double resumeTime;
		internal int resumeFrame;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	// a scene load: done when the EngineHost has loaded the scene
	public class AsyncOperation : YieldInstruction
	{
		internal string sceneName;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation = true;

		internal void Complete()
		{
			isDone = true;
			progress = 1f;
		}
	}
}
