// Stand-in for UnityEngine's Resources (Unity is not available here): files under <output>/Resources/,
// images (png, jpg) as Texture2D or Sprite, any other file as TextAsset.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		// every object of the type in the scenes, inactive ones too
		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			var list = new List<T>();
			foreach (GameObject go in EngineHost.SceneObjects())
			{
				if (go is T) list.Add((T)(Object)go);
				foreach (Component c in go.components)
					if (c is T) list.Add((T)(Object)c);
			}
			return list.ToArray();
		}

		// null when no file of the path has the asked type, as Unity does
		public static Object Load(string path, Type systemTypeInstance)
		{
			string dir = Path.Combine(root, Path.GetDirectoryName(path));
			string name = Path.GetFileName(path);
			if (!Directory.Exists(dir))
				return null;
			foreach (string file in Directory.GetFiles(dir, name + ".*"))
			{
				if (Path.GetFileNameWithoutExtension(file) != name)
					continue;
				string ext = Path.GetExtension(file).ToLowerInvariant();
				Object asset = null;
				if (ext == ".png" || ext == ".jpg" || ext == ".jpeg")
				{
					var tex = new Texture2D(1, 1);
					tex.LoadImage(File.ReadAllBytes(file));
					if (systemTypeInstance == typeof(Sprite))
						asset = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
					else if (systemTypeInstance.IsAssignableFrom(typeof(Texture2D)))
						asset = tex;
				}
				else if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
					asset = new TextAsset(File.ReadAllBytes(file));
				if (asset != null)
				{
					asset.name = name;
					return asset;
				}
			}
			return null;
		}
	}
}
