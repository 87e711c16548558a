/*
 * Chooses which child of a jewel's graphics root is visible. Reset clears isLast and shows a
 * random piece, and SetLastGr shows the slot kept for the final piece.
 */
using UnityEngine;
using System;

namespace Match3
{
    public class PyramidPart : MonoBehaviour
    {
        [HideInInspector]
        public bool isLast = false;
        
        int partCount;

        void Awake()
        {
            Jewel jewel = GetComponent<Jewel>();
            Transform gRoot = jewel.GetGraphics().transform;
            // Counting one child fewer keeps the last child out of ActiveChild. With 5 children,
            // slots 0 to 3 are toggled, SetLastGr shows slot 3, and the integer Random.Range in
            // SetRandomGr picks only 0 to 2.
            partCount = gRoot.childCount-1;
        }

        void Reset()
        {
            isLast = false;
            SetRandomGr();
        }

        public void SetLastGr()
        {
            isLast = true;
            Jewel jewel = GetComponent<Jewel>();
            var gRoot = jewel.GetGraphics().transform;
            ActiveChild(gRoot, partCount - 1);
        }

        void SetRandomGr()
        {
            Jewel jewel = GetComponent<Jewel>();
            var gRoot = jewel.GetGraphics().transform;
            int index = UnityEngine.Random.Range(0, partCount-1);
            ActiveChild(gRoot, index);
        }

        void ActiveChild(Transform container, int index)
        {
            for (int i = 0; i < partCount; i++)
            {
                container.GetChild(i).gameObject.SetActive(index == i);
            }
        }

    }
}
