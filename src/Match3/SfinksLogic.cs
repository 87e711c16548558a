/*
 * Sets up the sphinx mode. It swaps "Jewel7" for "JewelSfinks", restarts SfinksPart numbering at 0
 * for pieces created afterward, and shows each piece passed by the down event in the UI by its
 * activeIndex. OnDestroy swaps the icon data again and sets the numbering back to -1.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Match3
{
    public class SfinksLogic : MonoBehaviour
    {
        UISfinksLogic ui;

        private void Awake()
        {
            SfinksPart.nextIndex = 0;
            Spawner.inst.assets.SwapData("Jewel7","JewelSfinks");
            Match3Logic logic = GetComponent<Match3Logic>();
            logic.jdLogic.OnDownEvent += OnDownJewel;
            ChangeIcon();
        }

        private void Start()
        {
            ui = FindObjectOfType<UISfinksLogic>();
        }

        void ChangeIcon()
        {
            if (GameController.inst)
                GameController.inst.GetComponent<Assets>().SwapData("SfinksIcon", "t_downElem");

        }

        void OnDestroy()
        {
            ChangeIcon();
            SfinksPart.nextIndex = -1;
        }

        void OnDownJewel(Jewel jewel)
        {
            ui.ShowNext( jewel.transform.position , jewel.GetComponent<SfinksPart>().activeIndex);
        }

    }
}
