// Stands in for Unity's UI (Unity is not available here): an image that keeps its sprite.
namespace UnityEngine.UI
{
	public class Image : Graphic
	{
		public Sprite sprite;
	}
}
