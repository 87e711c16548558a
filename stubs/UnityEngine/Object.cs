// Stand-in for UnityEngine's Object (Unity is not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Stands in for Unity's Object. A destroyed object compares equal to null through m_Destroyed,
	/// and Destroy and the Find calls go through EngineHost. Instantiate rebuilds a GameObject's
	/// tree and maps each original object to its copy, so references inside the tree point to the
	/// copies.
	/// </summary>
	public class Object
	{
		static int _nextId;

		int _id = ++_nextId;
		string _name = "";
		// set when the object is destroyed: from then on it compares equal to null, as in Unity
		internal bool m_Destroyed;

		public Object() { }

		public string name
		{
			get { return this is Component ? ((Component)this).gameObject._name : _name; }
			set { if (this is Component) ((Component)this).gameObject._name = value; else _name = value; }
		}

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		#region Fake null
		static bool CompareBaseObjects(Object x, Object y)
		{
			bool xNull = (object)x == null, yNull = (object)y == null;
			if (xNull && yNull) return true;
			if (yNull) return x.m_Destroyed;
			if (xNull) return y.m_Destroyed;
			return ReferenceEquals(x, y);
		}

		public static bool operator ==(Object x, Object y) { return CompareBaseObjects(x, y); }
		public static bool operator !=(Object x, Object y) { return !CompareBaseObjects(x, y); }
		public static implicit operator bool(Object exists) { return (object)exists != null && !exists.m_Destroyed; }

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if ((object)o == null && other != null) return false;
			return CompareBaseObjects(this, o);
		}

		public override int GetHashCode() { return _id; }
		#endregion

		#region Destroy
		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		// takes effect at the end of the frame, or after t seconds of game time
		public static void Destroy(Object obj, float t)
		{
			if (!obj) return;
			EngineHost.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj) EngineHost.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (go == null) return;
			if (go.transform.parent != null)
			{
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
				return;
			}
			go.SetScene(SceneManagement.SceneManager.dontDestroyScene);
		}
		#endregion

		#region Find
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in EngineHost.ActiveObjects(type)) return o;
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in EngineHost.ActiveObjects(typeof(T))) list.Add((T)o);
			return list.ToArray();
		}

		#endregion

		#region Instantiate
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }

		// without a parent, or with worldPositionStays, the clone keeps the original's place in the world
		public static Object Instantiate(Object original)
		{
			if (!(original is GameObject) && !(original is Component)) return CloneAsset(original);
			return Clone(original, null, true);
		}

		public static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
		{
			return Clone(original, parent, worldPositionStays);
		}

		// textures, sprites, clips: a shallow copy with its own arrays (e.g. the pixels)
		static Object CloneAsset(Object original)
		{
			Object copy = (Object)original.MemberwiseClone();
			copy._id = ++_nextId;
			copy._name = original._name + "(Clone)";
			for (Type t = original.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.FieldType.IsArray && f.GetValue(original) != null)
						f.SetValue(copy, ((Array)f.GetValue(original)).Clone());
			return copy;
		}

		// A deep copy of the hierarchy: references into the copied tree point to the copies.
		static Object Clone(Object original, Transform parent, bool worldPositionStays)
		{
			GameObject srcRoot = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyObjects(srcRoot, map);
			root.name = srcRoot.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component)
					CopyFields((Component)pair.Key, (Component)pair.Value, map);

			Transform t = root.transform, src = srcRoot.transform;
			if (worldPositionStays)
			{
				t.position = src.position;
				t.rotation = src.rotation;
				t.localScale = src.lossyScale;
			}
			t.SetParent(parent, worldPositionStays);
			EngineHost.Activated(root);
			return (Object)map[original];
		}

		static GameObject CopyObjects(GameObject src, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			go.tag = src.tag;
			go.layer = src.layer;
			go.m_ActiveSelf = src.activeSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.CopyLocal(src.transform);
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component copy = go.AddComponentSilently(c.GetType());
				if (c is Behaviour) ((Behaviour)copy).m_Enabled = ((Behaviour)c).m_Enabled;
				map[c] = copy;
			}
			for (int i = 0; i < src.transform.childCount; i++)
				CopyObjects(src.transform.GetChild(i).gameObject, map).transform.SetParent(go.transform, false);
			return go;
		}

		// the game's components copy what Unity serialises; the engine's own stand-ins copy all their state
		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform) && t != typeof(RectTransform); t = t.BaseType)
				CopyDeclaredFields(t, src, dst, map, IsEngineType(t));
		}

		static bool IsEngineType(Type t)
		{
			return t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
		}

		static bool IsSystemType(Type t)
		{
			return t.Namespace != null && t.Namespace.StartsWith("System");
		}

		static void CopyDeclaredFields(Type t, object src, object dst, Dictionary<object, object> map, bool all)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!all && (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !IsSerializable(f.FieldType))) continue;
				f.SetValue(dst, CloneValue(f.GetValue(src), map));
			}
		}

		static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsEngineType(t)) return true;
			if (t.IsArray) return IsSerializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
			return !IsSystemType(t) && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
		}

		static object CloneValue(object v, Dictionary<object, object> map)
		{
			// Null values come through as null here, whereas Unity's Instantiate gives a game
			// component's null string, array, list or [Serializable] class field an empty or new
			// value.
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			object mapped;
			if (map.TryGetValue(v, out mapped)) return mapped;
			if (v is Object) return v;
			if (v is Delegate) return CloneDelegate((Delegate)v, map);
			Type t = v.GetType();
			if (t.IsValueType) return v;
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				map[v] = a;
				for (int i = 0; i < a.Length; i++) a.SetValue(CloneValue(a.GetValue(i), map), i);
				return a;
			}
			if (v is IList && t.IsGenericType)
			{
				IList list = (IList)Activator.CreateInstance(t);
				map[v] = list;
				foreach (object o in (IList)v) list.Add(CloneValue(o, map));
				return list;
			}
			if (v is IDictionary && t.IsGenericType)
			{
				IDictionary dict = (IDictionary)Activator.CreateInstance(t);
				map[v] = dict;
				foreach (DictionaryEntry e in (IDictionary)v) dict[CloneValue(e.Key, map)] = CloneValue(e.Value, map);
				return dict;
			}
			bool engine = IsEngineType(t);
			if (IsSystemType(t) || !engine && !t.IsDefined(typeof(SerializableAttribute), false)) return v;
			object copy = RuntimeHelpers.GetUninitializedObject(t);
			// The copy is registered before its fields are filled, so two fields that hold one
			// [Serializable] object share a single copy. Unity's serialiser, without
			// [SerializeReference], gives each such field its own copy.
			map[v] = copy;
			for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
				CopyDeclaredFields(bt, v, copy, map, engine || IsEngineType(bt));
			return copy;
		}

		// listeners that call methods of the copied objects call the copies' methods
		static Delegate CloneDelegate(Delegate d, Dictionary<object, object> map)
		{
			Delegate result = null;
			foreach (Delegate one in d.GetInvocationList())
			{
				object target;
				Delegate copy = one.Target != null && map.TryGetValue(one.Target, out target)
					? Delegate.CreateDelegate(one.GetType(), target, one.Method) : one;
				result = Delegate.Combine(result, copy);
			}
			return result;
		}
		#endregion
	}
}
