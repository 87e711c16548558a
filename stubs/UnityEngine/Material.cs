// Stand-in for Unity's Material: keeps the textures set on it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();

		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			_textures = new Dictionary<string, Texture>(source._textures);
		}

		public void SetTexture(string name, Texture value)
		{
			_textures[name] = value;
		}

		public Texture GetTexture(string name)
		{
			Texture value;
			_textures.TryGetValue(name, out value);
			return value;
		}
	}
}
