/*
 * Builds an ordered loop from the cells flagged Snake, starting at the first one found and walking
 * to unvisited neighbours, then closes it by repeating the first cell at the end. The component
 * removes itself when there is no snake or the walk isn't a closed loop. After a player step, once
 * no actions remain, every jewel on the loop moves one cell forward and each loop cell gets
 * FallJewelEvent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Fx;

namespace Match3
{
    public class SnakeController : MonoBehaviour
    {
        Match3Logic m3Logic;
        GameField gf;
        Match3.Field field;
        bool _canStep;
        HashSet<int> _itersSet = new HashSet<int>();
        List<int> _itersList = new List<int>();

        void Awake()
        {
            gf = GetComponent<GameField>();
            m3Logic = gf.m3Logic;
            field = gf.field;
            int itr = field.GetFirstItrByState(CellFlag.Snake);
            if (itr >= 0)
            {
                // FindNext returns its own argument when no unvisited Snake neighbour is left,
                // which ends the walk. Neighbours are tried in the order of the CopyTo offsets in
                // FindNext, so at a fork the first one in that order is taken.
                while (true)
                {
                    _itersSet.Add(itr);
                    _itersList.Add(itr);
                    int next = FindNext(itr);
                    if (next == itr)
                    {
                        break;
                    }
                    itr = next;
                }
                // The loop must have more than one cell and must end next to where it began.
                if (_itersList.Count == 1 || !field.IsNext(_itersList[0], _itersList[_itersList.Count - 1]))
                {
                    _itersList.Clear();
                    Debug.LogWarning("SnakeController - snake not valid!");
                    Destroy(this);
                    return;
                }
                // Cells A, B, C, D become A, B, C, D, A, so the last pair wraps around.
                _itersList.Add(_itersList[0]);
            }
            else
            {
                Destroy(this);
                return;
            }
        }

        void Start()
        {
            m3Logic.PreCompleteAllActionEvent.AddListener(OnCompleteAllActionHandler, (int)PriorityStep.Snake);
            m3Logic.OnStepEvent += OnStepHandler;
            m3Logic.isDynamic = false;
        }

        /// <summary>
        /// Ids past the end give null, and the last valid id gives the first cell again.
        /// </summary>
        public Index GetSnakeIndex(int id)
        {
            if (id < _itersList.Count)
            {
                return field.ItrToIndex(_itersList[id]);
            }
            return null;
        }

        void OnStepHandler()
        {
            _canStep = true;
        }

        void OnCompleteAllActionHandler()
        {
            // Moves only once per step, since _canStep is cleared at the end, and does nothing
            // while other actions still run.
            if (!_canStep || m3Logic.haveActions) return;
            int nextItr;
            int itr = _itersList[0];
            Jewel jewel;
            // With A, B, C, D, A, the jewel in A goes to B, B's goes to C, C's goes to D and D's
            // goes to A. A is emptied first, so the final pickup is null and no jewel is lost;
            // empty cells move as nulls.
            Jewel carriedJewel = gf.GetJewel(itr);
            gf.SetJewel(itr, null);
            for (int i = 0; i < _itersList.Count - 1; i++)
            {
                itr = _itersList[i];
                nextItr = _itersList[i + 1];
                jewel = carriedJewel;
                carriedJewel = gf.GetJewel(nextItr);
                gf.SetJewel(nextItr, jewel);
                if (jewel != null)
                {
                    var efx = FxManager.GetEffectProc(jewel.gameObject);
                    efx.DoneEffects();
                    var p = (Vector3)gf.IndexToWorldPoint(field.ItrToIndex(nextItr));
                    efx.AddEffect(new FxMoveTo(jewel.gameObject, 0.4f) { isLocal = true, to = p, transitionFunction = Transitions.easeInOut });
                    // The cell stays locked for the same 0.4 seconds as the move.
                    m3Logic.LockJewel(nextItr, 0.4f);
                }
            }
            foreach (var cur in _itersList)
            {
                // The first cell appears twice in the list, so it gets the event twice.
                m3Logic.FallJewelEvent(cur);
            }
            _canStep = false;
        }

        int FindNext(int itr)
        {
            Index index = field.ItrToIndex(itr);
            Index neighbour = new Index();
            index.CopyTo(neighbour, 0, 1);
            if (field.IsState(neighbour, CellFlag.Snake) && !_itersSet.Contains(field.IndexToItr(neighbour)))
                return field.IndexToItr(neighbour);
            index.CopyTo(neighbour, 1, 0);
            if (field.IsState(neighbour, CellFlag.Snake) && !_itersSet.Contains(field.IndexToItr(neighbour)))
                return field.IndexToItr(neighbour);
            index.CopyTo(neighbour, 0, -1);
            if (field.IsState(neighbour, CellFlag.Snake) && !_itersSet.Contains(field.IndexToItr(neighbour)))
                return field.IndexToItr(neighbour);
            index.CopyTo(neighbour, -1, 0);
            if (field.IsState(neighbour, CellFlag.Snake) && !_itersSet.Contains(field.IndexToItr(neighbour)))
                return field.IndexToItr(neighbour);
            return itr;
        }
        
    }
}
