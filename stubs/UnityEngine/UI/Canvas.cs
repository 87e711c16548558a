// Stands in for Unity's UI (Unity is not available here): a canvas that keeps its sorting; nothing is drawn.
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public bool overrideSorting;
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}
}
