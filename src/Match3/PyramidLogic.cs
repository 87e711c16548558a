/*
 * Runs the pyramid mode. Awake swaps the "Jewel7" asset data for "PyramidPart" and subscribes to
 * the jewel-down logic's spawn and down events. Start hands the UI the maximum spawn count and
 * part, and each piece passed by the down event is shown in the UI.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Match3
{
    public class PyramidLogic : MonoBehaviour
    {
        UIPyramid ui;
        Match3.Match3Logic logic;
        public float part = 1f;

        private void Awake()
        {
            Spawner.inst.assets.SwapData("Jewel7","PyramidPart");
            logic = GetComponent<Match3Logic>();
            logic.jdLogic.OnDownEvent += OnDownJewel;
            logic.jdLogic.OnSpawnEvent += OnSpawnJewel;
            // The same pair of names is swapped again in OnDestroy.
            ChangeIcon();
        }

        void ChangeIcon()
        {
            if (GameController.inst)
                GameController.inst.GetComponent<Assets>().SwapData("PyramidIcon", "t_downElem");

        }

        void OnDestroy()
        {
            ChangeIcon();
        }

        void Start()
        {
            ui = FindObjectOfType<UIPyramid>();
            ui.Init(logic.jdLogic.maxNumSpawn,part);
        }

        void OnSpawnJewel(Jewel jewel)
        {
            // Only when part equals 1 does the piece spawned once the maximum is reached get the
            // last graphic.
            if (part == 1 && logic.jdLogic.isMaxSpawn)
            {
                jewel.GetComponent<PyramidPart>().SetLastGr();
            }
        }

        void OnDownJewel(Jewel jewel)
        {
            GameSfx.PyramidPart();
            if (jewel.GetComponent<PyramidPart>().isLast)
            {
                ui.ShowLast(jewel.transform.position);
            }
            else
            {
                // Other pieces pass the sprite of the SpriteRenderer found among their children.
                ui.ShowNext(jewel.transform.position, jewel.GetComponentInChildren<SpriteRenderer>().sprite);
            }
        }

    }
}
