// Stand-in for Unity's SpriteRenderer.
namespace UnityEngine
{
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX;
	}
}
