// Stands in for Unity's UI (Unity is not available here): the base of the controls.
namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;

		// There is no event system to move the focus to the control.
		public void Select()
		{
		}
	}
}
