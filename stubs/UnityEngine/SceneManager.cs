// Stand-in for UnityEngine's SceneManagement (Unity is not available here): scenes come from EngineHost.RegisterScene.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	/// <summary>
	/// Only Single exists here. Unity also has Additive, so in this stub a load always replaces the
	/// old scene.
	/// </summary>
	public enum LoadSceneMode
	{
		Single = 0
	}

	public struct Scene
	{
		internal SceneManager.SceneInfo info;

		internal Scene(SceneManager.SceneInfo info) { this.info = info; }

		public string name { get { return info == null ? null : info.name; } }
		public int handle { get { return info == null ? 0 : info.handle; } }

		public GameObject[] GetRootGameObjects()
		{
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject go in EngineHost.SceneObjects())
				if (go.transform.parent == null && go.m_Scene == info) roots.Add(go);
			return roots.ToArray();
		}

		public override bool Equals(object other) { return other is Scene && ((Scene)other).info == info; }
		public override int GetHashCode() { return handle; }
	}

	public static class SceneManager
	{
		internal sealed class SceneInfo
		{
			public string name;
			public int handle;
		}

		static int _nextHandle;
		internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		internal static SceneInfo active;
		internal static SceneInfo dontDestroyScene;
		// a load asked for inside a frame happens at its end
		internal static string pendingLoad;
		internal static readonly List<AsyncOperation> asyncLoads = new List<AsyncOperation>();
		static bool _loading;

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static event UnityAction<Scene> sceneUnloaded;
		public static event UnityAction<Scene, Scene> activeSceneChanged;

		static SceneManager() { Reset(); }

		public static Scene GetActiveScene() { return new Scene(active); }

		/// <summary>
		/// Outside a frame, the scene is built before this returns. Unity instead loads it in the
		/// next frame.
		/// </summary>
		public static void LoadScene(string sceneName)
		{
			if (EngineHost.inFrame || _loading)
				pendingLoad = sceneName;
			else
				Load(sceneName);
		}

		// finishes at the frame after allowSceneActivation is set; progress holds at 0.9 until then
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			if (!builders.ContainsKey(sceneName))
			{
				NotRegistered(sceneName);
				return null;
			}
			AsyncOperation op = new AsyncOperation();
			op.sceneName = sceneName;
			asyncLoads.Add(op);
			return op;
		}

		static void NotRegistered(string sceneName)
		{
			Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
		}

		internal static void Reset()
		{
			active = new SceneInfo { name = "", handle = ++_nextHandle };
			dontDestroyScene = new SceneInfo { name = "DontDestroyOnLoad", handle = ++_nextHandle };
			pendingLoad = null;
			asyncLoads.Clear();
			sceneLoaded = null;
			sceneUnloaded = null;
			activeSceneChanged = null;
			_loading = false;
		}

		// called by the EngineHost at the start of each frame
		internal static void UpdateAsyncLoads()
		{
			if (asyncLoads.Count == 0) return;
			AsyncOperation op = asyncLoads[0];
			if (!op.allowSceneActivation)
			{
				// Progress jumps straight to 0.9 here, where in Unity it rises while the scene
				// data loads.
				op.progress = 0.9f;
				return;
			}
			asyncLoads.RemoveAt(0);
			Load(op.sceneName);
			op.Complete();
		}

		// the old scene's objects go (DontDestroyOnLoad ones stay), then the builder makes the new ones,
		// and they get Awake and OnEnable once the whole scene is built
		internal static void Load(string sceneName)
		{
			Action build;
			if (!builders.TryGetValue(sceneName, out build))
			{
				NotRegistered(sceneName);
				return;
			}
			_loading = true;
			SceneInfo old = active;
			foreach (GameObject go in EngineHost.SceneObjects())
				if (go.transform.parent == null && go.m_Scene == old)
					EngineHost.DestroyNow(go);
			if (sceneUnloaded != null) EngineHost.Guard(() => sceneUnloaded(new Scene(old)));

			active = new SceneInfo { name = sceneName, handle = ++_nextHandle };
			EngineHost.building = true;
			EngineHost.Guard(build);
			EngineHost.building = false;
			if (activeSceneChanged != null) EngineHost.Guard(() => activeSceneChanged(new Scene(old), new Scene(active)));
			EngineHost.WakeAll();
			if (sceneLoaded != null) EngineHost.Guard(() => sceneLoaded(new Scene(active), LoadSceneMode.Single));
			_loading = false;

			if (pendingLoad != null && !EngineHost.inFrame)
			{
				string next = pendingLoad;
				pendingLoad = null;
				Load(next);
			}
		}
	}
}
