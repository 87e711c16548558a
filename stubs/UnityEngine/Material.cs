// Stand-in for Unity's Material: draws nothing.
namespace UnityEngine
{
	public class Material : Object
	{
		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
		}

		public void SetTexture(string name, Texture value)
		{
		}
	}
}
