/*
 * Shows the child of the jewel's graphics picked by the shared counter nextIndex, then advances
 * the counter, clamping to the last child. With 3 children, the fourth piece shows child 2, and a
 * negative index hides every child.
 */
using UnityEngine;

namespace Match3
{
    public class SfinksPart : MonoBehaviour
    {
        public static int nextIndex = -1;
        [HideInInspector]
        public int activeIndex;
        void Reset()
        {
            ActiveChild(GetComponent<Jewel>().GetGraphics().transform, nextIndex++);
        }

        void ActiveChild(Transform container, int index)
        {
            if (index >= container.childCount)
            {
                index = container.childCount - 1;
            }
            activeIndex = index;
            for (int i = 0; i < container.childCount; i++)
            {
                container.GetChild(i).gameObject.SetActive(index == i);
            }
        }
    }
}
