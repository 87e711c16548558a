// Stand-in for UnityEngine's Texture (Unity is not available here).
namespace UnityEngine
{
	public enum TextureWrapMode
	{
		Clamp = 1,
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
		public TextureWrapMode wrapMode { get; set; }
	}
}
