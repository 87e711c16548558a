// Stands in for Unity's UI (Unity is not available here): a scrollbar that keeps its handle size.
namespace UnityEngine.UI
{
	public class Scrollbar : Selectable
	{
		public float size;
	}
}
