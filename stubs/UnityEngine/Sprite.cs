// Stand-in for UnityEngine's Sprite (Unity is not available here).
namespace UnityEngine
{
	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }

		Sprite() { }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture };
		}
	}
}
