// Stands in for Unity's UI (Unity is not available here): a scroll view that keeps its position.
namespace UnityEngine.UI
{
	public class ScrollRect : MonoBehaviour
	{
		public float verticalNormalizedPosition;
	}
}
