// Stands in for Unity's UI (Unity is not available here): a label that keeps its text.
namespace UnityEngine.UI
{
	public class Text : Graphic
	{
		public string text = "";
	}
}
