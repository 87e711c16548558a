// Stands in for Unity's UI (Unity is not available here): layout sizes; nothing is laid out.
namespace UnityEngine.UI
{
	public class LayoutElement : MonoBehaviour
	{
		public float minHeight = -1;
		public float preferredHeight = -1;
	}
}
