/*
 * Drives the well mode. Start finds the single rock jewel of JewelDownLogic.downType, takes top
 * from the rock's own cell and down from the same column at row field.rows. Update then aims and
 * stretches the UI rope at the rock, reports its progress, and sends DownElem once when it reaches
 * a bottom cell. End and resume events switch enabled, stopping and restarting Update.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Match3
{
    public class WellLogic : MonoBehaviour
    {
        UIWellLogic ui;
        Transform rock;
        float top, down;
        Match3.Match3Logic logic;
        bool isFinish = false;

        private void Awake()
        {
            Spawner.inst.assets.SwapData("Jewel7", "JewelRock");
            logic = GetComponent<Match3Logic>();
            logic.jdLogic.needArrow = false;
            ChangeIcon();
            logic.ResumeGameEvent += ResumeGameEvent;
            logic.EndGameEvent += EndGameEvent;
            logic.FallJewelEvent += OnFallJewelHandler;
        }

        void EndGameEvent()
        {
            enabled = false;
        }

        void ResumeGameEvent()
        {
            enabled = true;
        }

        void OnDestroy()
        {
            ChangeIcon();
        }

        void ChangeIcon()
        {
            if (GameController.inst)
            {
                var assets = GameController.inst.GetComponent<Assets>();
                // The icon swap is skipped when GameController has no Assets component.
                if (assets)
                    assets.SwapData("WellIcon", "t_downElem");
            }
        }

        void Start()
        {
            ui = FindObjectOfType<UIWellLogic>();
            logic.jdLogic.isActive = false;
            GameField f = GetComponent<GameField>();
            var rockItrs = f.field.GetIndexesByType(JewelDownLogic.downType);
            // With no rock or more than one, rock stays null and nothing in Update runs.
            if (rockItrs.Count == 1)
            {
                rock = f.GetJewel(rockItrs[0]).transform;
                var index = f.field.ItrToIndex(rockItrs[0]);
                top = f.IndexToWorldPoint(index).y;
                // Only j changes, so down is read at row index field.rows in the rock's column.
                index.j = f.field.rows;
                down = f.IndexToWorldPoint(index).y;
            }
        }

        void OnFallJewelHandler(int itr)
        {
            var jw = logic.gf.GetJewel(itr);
            if (jw && jw.type == JewelDownLogic.downType)
            {
                GameSfx.RopeSqueak();
            }
        }

        private void Update()
        {
            if (rock)
            {
                Vector3 attachPoint = rock.position + (Vector3.up * 0.76f * 0.45f);
                Vector3 toAnchor = ui.rope.position - attachPoint;
                var r = ui.rope.localEulerAngles;
                // A rope hanging straight below its anchor has toAnchor (0, d) and Atan2 of 90
                // degrees, so z ends at 0.
                r.z = Mathf.Atan2(toAnchor.y, toAnchor.x) * Mathf.Rad2Deg - 90f;
                ui.rope.localEulerAngles = r;

                var screenPoint = RectTransformUtility.WorldToScreenPoint(Camera.main, attachPoint);
                Vector2 localPoint;
                if (RectTransformUtility.ScreenPointToLocalPointInRectangle(ui.transform as RectTransform, screenPoint, Camera.main, out localPoint))
                {
                    Vector2 ropeVector = localPoint - ui.rope.anchoredPosition;
                    // The length is measured in the UI rectangle's local space; if mapping fails,
                    // the old length stays.
                    ui.rope.sizeDelta = new Vector2(ui.rope.sizeDelta.x, ropeVector.magnitude);
                }
                // Progress is 0 at the start cell and 1 at down; with top 3, down -3 and the rock
                // at 0, it is 0.5.
                ui.SetHeaght((rock.localPosition.y - top) / (down - top));

                // isFinish stops DownElem from being sent again.
                if (isFinish == false)
                {
                    var ind = logic.gf.WorldPointToIndex(rock.localPosition);
                    if (logic.algorithm.IsBottomCell(ind))
                    {
                    GameStatistic.SendVar(StatID.DownElem);
                        isFinish = true;
                    }
                }
            }
        }

    }
}
