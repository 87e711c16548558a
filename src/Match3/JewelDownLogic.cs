using System;
using System.Collections.Generic;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Down elements: type-7 jewels that come in from the top until the level's "t_downElem" need
    /// has come, and are collected when they reach the bottom cell of their column. It sits on the
    /// GameField object beside Match3Logic; the mode components find it in their Awake.
    /// </summary>
    public class JewelDownLogic : MonoBehaviour
    {
        public const int downType = 7;

        Match3Logic logic;
        int _numSpawn;
        bool _needArrow = true;
        List<GameObject> _arrows = new List<GameObject>();

        /// <summary> false: no spawn and no collect (the mode places and reports its piece itself) </summary>
        [HideInInspector]
        public bool isActive = true;

        public event Action<Jewel> OnDownEvent = delegate { };
        public event Action<Jewel> OnSpawnEvent = delegate { };

        #region Properties
        public int maxNumSpawn
        {
            get { return LevelManager.inst.selectLevelData.GetRequirementNeed("t_downElem"); }
        }

        public bool isMaxSpawn
        {
            get { return _numSpawn >= maxNumSpawn; }
        }

        /// <summary> The arrows under the bottom cells </summary>
        public bool needArrow
        {
            set
            {
                _needArrow = value;
                foreach (var arrow in _arrows)
                    arrow.SetActive(value);
            }
        }
        #endregion

        void Awake()
        {
            logic = GetComponent<Match3Logic>();
            logic.jdLogic = this;
        }

        void Start()
        {
            // Ladybag is the first step listener; the collect goes before it.
            logic.PreCompleteAllActionEvent.AddListener(OnCompleteAllActionHandler, 0);
            if (maxNumSpawn > 0 && _needArrow)
                CreateArrows();
        }

        void CreateArrows()
        {
            var gf = logic.gf;
            for (int i = 0; i < gf.field.cols; i++)
            {
                var index = logic.algorithm.GetBottomCell(i);
                if (index == null)
                    continue;
                index.j++;
                var arrow = Spawner.Instantiate("DownArrow", gf.transform);
                arrow.transform.localPosition = gf.IndexToWorldPoint(index);
                _arrows.Add(arrow);
            }
        }

        /// <summary>
        /// A new jewel at the top of its column becomes a down element while fewer than
        /// maxNumSpawn have come and none is on the board. Called before its jewel is made.
        /// </summary>
        public void CheckSpawn(int itr)
        {
            var field = logic.gf.field;
            if (!isActive || isMaxSpawn || field.GetIndexesByType(downType).Count > 0)
                return;
            var index = field.ItrToIndex(itr);
            if (logic.algorithm.GetTopCell(index.i).j != index.j)
                return;
            field.SetType(itr, downType);
            field.SetBonus(itr, BonusType.None);
            _numSpawn++;
        }

        /// <summary> Match3Logic's message for each new jewel </summary>
        void OnNewJewel(Jewel jewel)
        {
            if (jewel.type == downType && isActive)
                OnSpawnEvent(jewel);
        }

        /// <summary> The board is still: down elements on a bottom cell are collected </summary>
        void OnCompleteAllActionHandler()
        {
            if (!isActive)
                return;
            var gf = logic.gf;
            foreach (int itr in gf.field.GetIndexesByType(downType))
            {
                var jewel = gf.GetJewel(itr);
                if (jewel && logic.algorithm.IsBottomCell(gf.field.ItrToIndex(itr)))
                {
                    OnDownEvent(jewel);
                    GameStatistic.SendVar(StatID.DownElem);
                    logic.DestroyJewel(itr, 0);
                }
            }
        }
    }
}
