// Stand-in for Unity's Animator: there is no art, so every state plays a placeholder clip of one second.
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
	}

	public struct AnimatorStateInfo
	{
		public float normalizedTime;
		public float length;
		internal string state;

		public bool IsName(string name)
		{
			return state == name;
		}
	}

	public class Animator : Behaviour
	{
		// every state plays a non-looping clip of this length
		const float clipLength = 1f;

		static HashSet<Animator> _all = new HashSet<Animator>(ReferenceEqualityComparer.Instance);

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public float speed = 1f;

		// the state played; null until something plays
		public string currentState;
		// the state played when the object becomes active: the first state Play'ed, else "default"
		public string defaultState;

		float _time;
		bool _completeSent;

		public Animator()
		{
			Register();
		}

		void Register()
		{
			_all.Add(this);
			// re-subscribing keeps a single handler even if the host cleared its event
			EngineHost.OnFrame -= Tick;
			EngineHost.OnFrame += Tick;
		}

		static void Tick(float dt)
		{
			foreach (var a in new List<Animator>(_all))
			{
				if (a == null)
					_all.Remove(a);
				else if (a.enabled && a.gameObject.activeInHierarchy)
					a.Update(Time.deltaTime);
			}
		}

		void OnEnable()
		{
			Register();
			Begin(defaultState ?? "default", 0f);
		}

		public void Play(string stateName)
		{
			Play(stateName, -1, 0f);
		}

		public void Play(string stateName, int layer, float normalizedTime = 0f)
		{
			if (defaultState == null)
				defaultState = stateName;
			Begin(stateName, normalizedTime);
		}

		void Begin(string stateName, float normalizedTime)
		{
			currentState = stateName;
			_time = normalizedTime * clipLength;
			_completeSent = false;
		}

		public void Update(float deltaTime)
		{
			// an Animator is always in some state: the default one until something plays
			if (currentState == null)
				Begin(defaultState ?? "default", 0f);

			_time = Mathf.Min(_time + deltaTime * speed, clipLength);

			// the game's clips end with the OnAnimComplete animation event
			if (!_completeSent && _time >= clipLength)
			{
				_completeSent = true;
				gameObject.SendMessage("OnAnimComplete", SendMessageOptions.DontRequireReceiver);
			}
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { normalizedTime = _time / clipLength, length = clipLength, state = currentState };
		}

		// a trigger plays the state of the same name
		public void SetTrigger(string name)
		{
			Begin(name, 0f);
		}

		public void SetBool(string name, bool value)
		{
		}
	}
}
