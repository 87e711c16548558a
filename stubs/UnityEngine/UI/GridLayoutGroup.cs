// Stands in for Unity's UI (Unity is not available here): a grid layout; nothing is laid out.
namespace UnityEngine.UI
{
	public class GridLayoutGroup : MonoBehaviour
	{
	}
}
