using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Unity's part: each scene the game loads is built here from the game's classes, with the objects that the
/// scene's classes look up or bind, their serialised fields set and each button wired to its method.
/// The builders of the scenes are split over the Scenes.*.cs files.
/// </summary>
public static partial class Scenes
{
	#region helpers
	/// <summary>A new object (with a RectTransform) under parent.</summary>
	public static GameObject Node(string name, Transform parent = null, bool active = true)
	{
		var go = new GameObject(name, typeof(RectTransform));
		if (parent) go.transform.SetParent(parent, false);
		if (!active) go.SetActive(false);
		return go;
	}

	/// <summary>A child named name that carries a T.</summary>
	public static T Add<T>(Transform parent, string name, bool active = true) where T : Component
	{
		var go = Node(name, parent, active);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	public static Text Txt(Transform parent, string name, string text = "")
	{
		var t = Add<Text>(parent, name);
		t.text = text;
		return t;
	}

	/// <summary>A button wired to onClick, with a "Text" child when a label is given.</summary>
	public static Button Btn(Transform parent, string name, UnityAction onClick, string label = null)
	{
		var b = Add<Button>(parent, name);
		if (onClick != null) b.onClick.AddListener(onClick);
		if (label != null) Txt(b.transform, "Text", label);
		return b;
	}

	public static Toggle Tgl(Transform parent, string name, bool isOn, UnityAction<bool> onChange = null)
	{
		var t = Add<Toggle>(parent, name);
		t.isOn = isOn;
		if (onChange != null) t.onValueChanged.AddListener(onChange);
		return t;
	}

	public static Slider Sld(Transform parent, string name, float min, float max, float value, UnityAction<float> onChange = null)
	{
		var s = Add<Slider>(parent, name);
		s.minValue = min;
		s.maxValue = max;
		s.value = value;
		if (onChange != null) s.onValueChanged.AddListener(onChange);
		return s;
	}

	/// <summary>Sets a public or private serialised field, as the scene file would.</summary>
	public static T Set<T>(T target, string field, object value)
	{
		for (var type = target.GetType(); type != null; type = type.BaseType)
		{
			var f = type.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			if (f != null)
			{
				f.SetValue(target, value);
				return target;
			}
		}
		throw new MissingFieldException(target.GetType().Name, field);
	}

	/// <summary>Fills target from a data file in Resources, as the scene held it.</summary>
	public static T Json<T>(T target, string resourceName)
	{
		JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>(resourceName).text, target);
		return target;
	}

	/// <summary>A blank placeholder prefab carrying the game's components.</summary>
	public static GameObject Prefab(string name, params Type[] components)
	{
		var go = EngineHost.MakePrefab(new GameObject(name, typeof(RectTransform)));
		foreach (var c in components) go.AddComponent(c);
		return go;
	}
	#endregion
}
