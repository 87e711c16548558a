// Stand-in for UnityEngine's GameObject (Unity is not available here).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		// [0] is always the Transform
		internal List<Component> components = new List<Component>();
		internal bool m_ActiveSelf = true;
		// a prefab made by the start: kept outside the scenes, never active, only copied
		internal bool m_IsPrefab;
		internal SceneManager.SceneInfo m_Scene;

		/// <summary>
		/// A plain field, so any string is kept; Unity's tag setter rejects a tag that is not
		/// defined.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is kept here; Unity accepts only layers 0 to 31.
		/// </summary>
		public int layer;

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			AddComponentSilently(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? typeof(RectTransform) : typeof(Transform));
			EngineHost.Register(this);
			foreach (Type t in components)
				if (!typeof(Transform).IsAssignableFrom(t))
					AddComponent(t);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public Scene scene { get { return new Scene(transform.root.gameObject.m_Scene); } }

		#region Active
		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (!m_ActiveSelf) return false;
				Transform p = transform.parent;
				return p == null ? !m_IsPrefab : p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			EngineHost.ActiveChanged(this, was);
		}
		#endregion

		#region Components
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		// Awake and OnEnable run at once on an active object, as in Unity
		public Component AddComponent(Type type)
		{
			Component c = AddComponentSilently(type);
			EngineHost.Activated(this);
			return c;
		}

		// adds the component (and the ones it requires) without any message
		internal Component AddComponentSilently(Type type)
		{
			foreach (object a in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (FieldInfo f in a.GetType().GetFields())
				{
					Type req = f.GetValue(a) as Type;
					if (req != null && GetComponent(req) == null) AddComponentSilently(req);
				}
			// UI objects always sit on a RectTransform
			if (type.Namespace == "UnityEngine.UI" && components.Count > 0 && !(transform is RectTransform))
				AddComponentSilently(typeof(RectTransform));

			if (typeof(Transform).IsAssignableFrom(type) && components.Count > 0)
			{
				if (type != typeof(RectTransform) || transform is RectTransform) return transform;
				// a RectTransform takes the place of the plain Transform
				RectTransform rt = new RectTransform();
				rt.m_GameObject = this;
				rt.TakePlaceOf(transform);
				components[0] = rt;
				return rt;
			}
			Component c = (Component)Activator.CreateInstance(type);
			c.m_GameObject = this;
			components.Add(c);
			if (c is Behaviour) EngineHost.Register((Behaviour)c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T) return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return default(T);
			T found = GetComponent<T>();
			if (found != null) return found;
			foreach (Transform child in transform)
			{
				found = child.gameObject.GetComponentInChildren<T>(includeInactive);
				if (found != null) return found;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			GetComponentsInChildren(includeInactive, list);
			return list.ToArray();
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			results.Clear();
			CollectInChildren(includeInactive, results);
		}

		void CollectInChildren<T>(bool includeInactive, List<T> results)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in components)
				if (c is T) results.Add((T)(object)c);
			foreach (Transform child in transform)
				child.gameObject.CollectInChildren(includeInactive, results);
		}
		#endregion

		#region Messages
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Send(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// calls the method of that name on every script of the object
		bool Send(string methodName, object value)
		{
			bool received = false;
			// Every script on the object is called even while the object is inactive; Unity sends
			// no messages to inactive objects.
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.m_Destroyed)
					received |= EngineHost.CallMessage((MonoBehaviour)c, methodName, value);
			return received;
		}
		#endregion

		#region Find
		// an active object by name, or by a path from a root such as "Map/Panels"
		public static GameObject Find(string name)
		{
			foreach (GameObject go in EngineHost.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (name.IndexOf('/') < 0)
				{
					if (go.name == name) return go;
				}
				else if (go.transform.parent == null)
				{
					string path = name.TrimStart('/');
					int slash = path.IndexOf('/');
					if (path.Substring(0, slash) != go.name) continue;
					Transform t = go.transform.Find(path.Substring(slash + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
			}
			return null;
		}
		#endregion

		internal void SetScene(SceneManager.SceneInfo scene)
		{
			m_Scene = scene;
			foreach (Transform child in transform)
				child.gameObject.SetScene(scene);
		}
	}
}
