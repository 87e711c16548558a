// Stand-in for Unity's player loop (Unity is not available here): the start and the tests drive the world through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		public const float frameStep = 1f / 60f;

		public static int screenWidth = 1080, screenHeight = 1920;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		// set by Application.Quit
		public static bool quitRequested;
		// fired once per frame before Update, with Time.deltaTime
		public static event Action<float> OnFrame;

		public static bool inFrame { get; private set; }
		internal static bool building;
		static bool _endOfFrame;

		static string _persistentDataPath;
		static readonly List<GameObject> _objects = new List<GameObject>();
		static readonly List<Behaviour> _behaviours = new List<Behaviour>();
		static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		static readonly List<Invocation> _invokes = new List<Invocation>();
		static readonly List<Object> _toDestroy = new List<Object>();
		static readonly List<KeyValuePair<Object, double>> _timedDestroy = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> _messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public double due;
		}

		#region Host API
		public static string persistentDataPath
		{
			get
			{
				if (_persistentDataPath == null) _persistentDataPath = NewTempFolder();
				return _persistentDataPath;
			}
			set { _persistentDataPath = value; }
		}

		public static Vector3 mousePosition
		{
			get { return Input.m_MousePosition; }
			set { Input.m_MousePosition = value; }
		}

		// GetKeyDown is true for the key during the next frame only
		public static void PressKey(KeyCode key) { Input.Press(key); }

		public static void RegisterScene(string name, Action build)
		{
			SceneManager.builders[name] = build;
		}

		// a fresh world: every object destroyed, time, input, screen and PlayerPrefs fresh, a new data folder;
		// the registered scenes are kept
		public static void Reset()
		{
			building = false;
			foreach (Behaviour b in _behaviours.ToArray())
			{
				if (b.m_Destroyed) continue;
				Disable(b);
				if (b.m_Awoken) Call(b, "OnDestroy");
			}
			foreach (GameObject go in _objects.ToArray())
			{
				foreach (Component c in go.components) c.m_Destroyed = true;
				go.m_Destroyed = true;
			}
			_objects.Clear();
			_behaviours.Clear();
			_coroutines.Clear();
			_invokes.Clear();
			_toDestroy.Clear();
			_timedDestroy.Clear();
			SceneManager.Reset();
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			screenWidth = 1080;
			screenHeight = 1920;
			systemLanguage = SystemLanguage.English;
			quitRequested = false;
			inFrame = false;
			_persistentDataPath = NewTempFolder();
			PlayerPrefs.ResetForHost();
		}

		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++) Frame();
		}

		// runs the frames of that many unscaled seconds
		public static void Seconds(float s) { Frames((int)Math.Ceiling(s / frameStep - 1e-3)); }

		// one frame: Start, Update, Invoke and coroutines, LateUpdate, end-of-frame coroutines, then the
		// destroyed objects go and a scene asked for is loaded
		public static void Frame()
		{
			inFrame = true;
			Time.Advance(frameStep);
			Input.BeginFrame();
			SceneManager.UpdateAsyncLoads();
			if (OnFrame != null) Guard(() => OnFrame(Time.deltaTime));

			foreach (Behaviour b in _behaviours.ToArray())
				// a script destroyed before its first frame never starts
				if (!b.m_Started && b.m_EnableCalled && !b.m_Destroyed && !_toDestroy.Contains(b) && !_toDestroy.Contains(b.gameObject))
				{
					b.m_Started = true;
					IEnumerator routine = Call(b, "Start") as IEnumerator;
					if (routine != null) StartCoroutine((MonoBehaviour)b, routine);
				}
			Each("Update");
			RunInvokes();
			RunCoroutines();
			Each("LateUpdate");
			_endOfFrame = true;
			RunCoroutines();
			_endOfFrame = false;

			RunDestroys();
			_objects.RemoveAll(go => go.m_Destroyed);
			_behaviours.RemoveAll(b => b.m_Destroyed);
			inFrame = false;
			if (SceneManager.pendingLoad != null)
			{
				string scene = SceneManager.pendingLoad;
				SceneManager.pendingLoad = null;
				SceneManager.Load(scene);
			}
		}

		public static void Pause(bool paused) { SendToAll("OnApplicationPause", paused); }
		// OnApplicationQuit, then what is open is disabled and destroyed
		public static void Quit()
		{
			SendToAll("OnApplicationQuit", null);
			foreach (GameObject go in GetRootObjects()) DestroyNow(go);
		}

		// the root objects of the open scenes: the active scene's, then the DontDestroyOnLoad ones (see GameObject.scene)
		public static List<GameObject> GetRootObjects()
		{
			List<GameObject> roots = new List<GameObject>(SceneManager.GetActiveScene().GetRootGameObjects());
			roots.AddRange(new Scene(SceneManager.dontDestroyScene).GetRootGameObjects());
			return roots;
		}

		// Marks a root object as a prefab: it stays out of the scenes, gets no messages and is only copied
		// with Instantiate. Add its components after this call.
		public static GameObject MakePrefab(GameObject go)
		{
			bool was = go.activeInHierarchy;
			go.m_IsPrefab = true;
			ActiveChanged(go, was);
			return go;
		}
		#endregion

		static string NewTempFolder()
		{
			string path = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(path);
			return path;
		}

		#region Objects
		internal static void Register(GameObject go)
		{
			go.m_Scene = SceneManager.active;
			_objects.Add(go);
		}

		internal static void Register(Behaviour b) { _behaviours.Add(b); }

		// live objects in the scenes (not prefabs), in the order they were made
		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in _objects.ToArray())
				if (!go.m_Destroyed && !go.transform.root.gameObject.m_IsPrefab) yield return go;
		}

		internal static IEnumerable<Object> ActiveObjects(Type type)
		{
			foreach (GameObject go in SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) yield return c;
			}
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (t <= 0f) _toDestroy.Add(obj);
			else _timedDestroy.Add(new KeyValuePair<Object, double>(obj, Time.m_Time + t));
		}

		static void RunDestroys()
		{
			foreach (KeyValuePair<Object, double> pair in _timedDestroy.ToArray())
				if (Time.m_Time >= pair.Value - 1e-6)
				{
					_timedDestroy.Remove(pair);
					_toDestroy.Add(pair.Key);
				}
			// OnDestroy may destroy more
			while (_toDestroy.Count > 0)
			{
				Object obj = _toDestroy[0];
				_toDestroy.RemoveAt(0);
				DestroyNow(obj);
			}
		}

		// OnDisable, then OnDestroy of every script that woke; a GameObject takes its children along
		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null)
			{
				if (go.activeInHierarchy) Sleep(go);
				CallOnDestroy(go);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				MarkDestroyed(go);
			}
			else if (comp is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + comp.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
			}
			else if (comp != null)
			{
				Behaviour b = comp as Behaviour;
				if (b != null)
				{
					Disable(b);
					if (b.m_Awoken) Call(b, "OnDestroy");
					StopCoroutines(b as MonoBehaviour, null, null);
				}
				comp.gameObject.components.Remove(comp);
				comp.m_Destroyed = true;
			}
			else obj.m_Destroyed = true;
		}

		static void CallOnDestroy(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is Behaviour && ((Behaviour)c).m_Awoken && !c.m_Destroyed) Call((Behaviour)c, "OnDestroy");
			foreach (Transform child in go.transform) CallOnDestroy(child.gameObject);
		}

		static void MarkDestroyed(GameObject go)
		{
			foreach (Component c in go.components)
			{
				if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, null, null);
				c.m_Destroyed = true;
			}
			go.m_Destroyed = true;
			foreach (Transform child in go.transform) MarkDestroyed(child.gameObject);
		}
		#endregion

		#region Life cycle
		// Awake and OnEnable for the scripts that are now active; while a scene is built Awake waits for WakeAll
		internal static void Activated(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
				if (c is Behaviour) Enable((Behaviour)c);
			foreach (Transform child in go.transform)
				if (child.gameObject.activeSelf) Activated(child.gameObject);
		}

		// the whole scene is built: the active objects wake, in the order they were made
		internal static void WakeAll()
		{
			foreach (Behaviour b in _behaviours.ToArray()) Enable(b);
		}

		static void Sleep(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is Behaviour)
				{
					Disable((Behaviour)c);
					// coroutines stop when their object is deactivated
					StopCoroutines(c as MonoBehaviour, null, null);
				}
			foreach (Transform child in go.transform)
				if (child.gameObject.activeSelf) Sleep(child.gameObject);
		}

		internal static void ActiveChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (now == was) return;
			if (now) Activated(go);
			else Sleep(go);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!b.gameObject.activeInHierarchy) return;
			if (b.m_Enabled) Enable(b);
			else Disable(b);
		}

		static void Enable(Behaviour b)
		{
			if (b.m_Destroyed || !b.gameObject.activeInHierarchy) return;
			if (!b.m_Awoken)
			{
				if (building) return;
				b.m_Awoken = true;
				Call(b, "Awake");
			}
			if (b.m_Enabled && !b.m_EnableCalled && !b.m_Destroyed && b.gameObject.activeInHierarchy)
			{
				b.m_EnableCalled = true;
				Call(b, "OnEnable");
			}
		}

		static void Disable(Behaviour b)
		{
			if (!b.m_EnableCalled) return;
			b.m_EnableCalled = false;
			Call(b, "OnDisable");
		}

		static void Each(string message)
		{
			foreach (Behaviour b in _behaviours.ToArray())
				if (b.m_Started && b.m_EnableCalled && !b.m_Destroyed) Call(b, message);
		}

		static void SendToAll(string message, object value)
		{
			foreach (Behaviour b in _behaviours.ToArray())
				if (b is MonoBehaviour && b.m_Awoken && !b.m_Destroyed && b.gameObject.activeInHierarchy)
					CallMessage((MonoBehaviour)b, message, value);
		}
		#endregion

		#region Messages
		// an exception is logged and the frame goes on, as in Unity
		internal static void Guard(Action action)
		{
			try { action(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		// the message method of that name and parameter count, private ones and base classes' too
		static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			Dictionary<string, MethodInfo> cache;
			if (!_messages.TryGetValue(type, out cache)) _messages[type] = cache = new Dictionary<string, MethodInfo>();
			string key = name + "/" + parameters;
			MethodInfo found;
			if (cache.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != typeof(Behaviour) && t != null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethodDefinition) { found = m; break; }
			cache[key] = found;
			return found;
		}

		static object Invoke(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (Exception e) { Debug.LogException(e); }
			return null;
		}

		static object Call(Behaviour b, string message)
		{
			MethodInfo m = FindMethod(b.GetType(), message, 0);
			return m == null ? null : Invoke(m, b, null);
		}

		// SendMessage: a method with the value as its one parameter, or with none
		internal static bool CallMessage(MonoBehaviour mb, string name, object value)
		{
			MethodInfo one = FindMethod(mb.GetType(), name, 1), none = FindMethod(mb.GetType(), name, 0);
			if (one != null && (value != null || none == null))
			{
				Type p = one.GetParameters()[0].ParameterType;
				Invoke(one, mb, new[] { value == null && p.IsValueType ? Activator.CreateInstance(p) : value });
				return true;
			}
			if (none == null) return false;
			Invoke(none, mb, null);
			return true;
		}
		#endregion

		#region Invoke
		internal static void AddInvoke(MonoBehaviour mb, string method, float time)
		{
			_invokes.Add(new Invocation { target = mb, method = method, due = Time.m_Time + time });
		}

		internal static void CancelInvoke(MonoBehaviour mb, string method)
		{
			_invokes.RemoveAll(i => ReferenceEquals(i.target, mb) && i.method == method);
		}

		// Invoke goes on while the object is inactive, as in Unity; it ends with the object
		static void RunInvokes()
		{
			foreach (Invocation i in _invokes.ToArray())
			{
				if (!_invokes.Contains(i)) continue;
				if (i.target.m_Destroyed) { _invokes.Remove(i); continue; }
				if (Time.m_Time < i.due - 1e-6) continue;
				_invokes.Remove(i);
				MethodInfo m = FindMethod(i.target.GetType(), i.method, 0);
				if (m == null) Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
				else Invoke(m, i.target, null);
			}
		}
		#endregion

		#region Coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			co.stack.Push(routine);
			_coroutines.Add(co);
			Step(co);
			if (co.done) _coroutines.Remove(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine, Coroutine coroutine)
		{
			foreach (Coroutine co in _coroutines)
				if (ReferenceEquals(co.owner, owner) && (routine == null && coroutine == null || co.routine == routine || co == coroutine))
					co.done = true;
		}

		// runs the coroutine to its next yield; a yielded IEnumerator runs nested at once
		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				if (co.stack.Count == 0) { co.done = true; return; }
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					co.done = true;
					return;
				}
				if (co.done) return;
				if (!more) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				co.waitFor = y;
				co.resumeFrame = Time.m_FrameCount + 1;
				if (y is WaitForSeconds) co.resumeTime = Time.m_Time + ((WaitForSeconds)y).seconds;
				// an end-of-frame wait asked for before this frame's end resumes this frame
				if (y is WaitForEndOfFrame && inFrame && !_endOfFrame) co.resumeFrame = Time.m_FrameCount;
				return;
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in _coroutines.ToArray())
			{
				if (co.done || (co.waitFor is WaitForEndOfFrame) != _endOfFrame || Time.m_FrameCount < co.resumeFrame) continue;
				if (co.owner.m_Destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
				object w = co.waitFor;
				if (w is WaitForSeconds && Time.m_Time < co.resumeTime - 1e-6) continue;
				if (w is Coroutine && !((Coroutine)w).done) continue;
				if (w is AsyncOperation && !((AsyncOperation)w).isDone) continue;
				Step(co);
			}
			_coroutines.RemoveAll(co => co.done);
		}
		#endregion
	}
}
