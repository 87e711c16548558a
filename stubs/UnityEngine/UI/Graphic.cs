// Stands in for Unity's UI (Unity is not available here): the base of Text and Image; nothing is drawn.
namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}
	}
}
