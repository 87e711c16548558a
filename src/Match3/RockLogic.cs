/*
 * Drives the hanging-rock mode. Start finds the single rock jewel of JewelDownLogic.downType and
 * stores the world y of its column's top and bottom cells. Each frame, Update aims and stretches
 * the UI rope at the rock, reports how far the rock has dropped, and sends the DownElem statistic
 * once the rock reaches a bottom cell. End and resume events toggle enabled, which stops and
 * restarts Update.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Match3
{
    public class RockLogic : MonoBehaviour
    {
        UIRockLogic ui;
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
                GameController.inst.GetComponent<Assets>().SwapData("RockIcon", "t_downElem");

        }

        void Start()
        {
            ui = FindObjectOfType<UIRockLogic>();
            logic.jdLogic.isActive = false;
            GameField f = GetComponent<GameField>();
            var rockItrs = f.field.GetIndexesByType(JewelDownLogic.downType);
            // With no rock or more than one, rock stays null and Update does nothing.
            if (rockItrs.Count == 1)
            {
                rock = f.GetJewel(rockItrs[0]).transform;
                var index = f.field.ItrToIndex(rockItrs[0]);
                // index holds the rock's cell first and then the column's top cell; both lookups
                // use the same column i.
                index = f.algorithm.GetTopCell(index.i);
                top = f.IndexToWorldPoint(index).y;
                index = f.algorithm.GetBottomCell(index.i);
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

        void Update()
        {
            if (rock)
            {
                // The rope attaches at a fixed offset above the rock's pivot.
                Vector3 attachPoint = rock.position + (Vector3.up * 0.76f * 0.45f);
                Vector3 toAnchor = ui.rope.position - attachPoint;
                var r = ui.rope.localEulerAngles;
                // Atan2 gives the direction from the attach point to the rope's anchor. For a rock
                // hanging straight below, toAnchor is (0, d) and Atan2 gives 90, so subtracting 90
                // leaves the rope unrotated.
                r.z = Mathf.Atan2(toAnchor.y, toAnchor.x) * Mathf.Rad2Deg - 90f;
                ui.rope.localEulerAngles = r;

                var screenPoint = RectTransformUtility.WorldToScreenPoint(Camera.main, attachPoint);
                Vector2 localPoint;
                if (RectTransformUtility.ScreenPointToLocalPointInRectangle(ui.transform as RectTransform, screenPoint, Camera.main, out localPoint))
                {
                    Vector2 ropeVector = localPoint - ui.rope.anchoredPosition;
                    // The length is measured in the UI rectangle's local space; if the point can't
                    // be mapped, the previous length stays.
                    ui.rope.sizeDelta = new Vector2(ui.rope.sizeDelta.x, ropeVector.magnitude);
                }

                // Progress runs from 0 at top to 1 at down. With top 4, down -2 and the rock at 1,
                // (1 - 4) / (-6) = 0.5.
                ui.SetHeaght((rock.localPosition.y - top) / (down - top));

                // isFinish makes the statistic go out only once.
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
