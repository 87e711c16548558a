/*
 * Runs the match-3 board rules on the data of a Field, with a TypeGenerator supplying new jewel
 * types, and reports each change through events that a view can follow. A move goes through
 * StartSwapElements, which swaps at once and records either a kept swap or a pending swap-back.
 * Each later Step does exactly one stage of the cascade: the swap-back, or the destruction of
 * matches with their bonus reach, or the fall and refill. A true result means that step changed
 * the board, so a false one marks a settled board. The swap and back pairs are the only state
 * carried from one step to the next, and Reset clears them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Match3
{
    /// <summary>
    /// The rules of the board on data only: swaps, matches, bonuses, falls and new jewels. The view
    /// follows through the events.
    /// </summary>
    public class Algorithm
    {
        /// <summary>
        /// The board this class reads and writes; every event names cells by their itr in it.
        /// </summary>
        Field _field = new Field();
        TypeGenerator _typeGenerator = new TypeGenerator();

        /// <summary> A swap that matched; the next Step destroys it and leaves its bonus on the swapped cell </summary>
        int _swapFrom = -1;
        /// <summary>
        /// Set by StartSwapElements when the swap matched or was forced, and cleared by the first
        /// DestroyMatches after it, so only that one step places bonuses on the swapped cells.
        /// </summary>
        int _swapTo = -1;
        /// <summary> A swap with no match; the next Step swaps it back </summary>
        int _backFrom = -1;
        /// <summary>
        /// Cleared by Step before it swaps the pair back, so the swap-back runs once.
        /// </summary>
        int _backTo = -1;

        List<MatchResult> _lastMatches = new List<MatchResult>();
        /// <summary>
        /// Reused buffers: _helper serves SearchMatchAll and _helper2 serves GetSwappedValue, so
        /// the two uses never share one buffer.
        /// </summary>
        MatchResult _helper = new MatchResult();
        MatchResult _helper2 = new MatchResult();

        /// <summary>
        /// Each event starts with an empty delegate, so it can be raised with no null check even
        /// when nothing listens.
        /// </summary>
        public event Action<int, int> OnSwapElementsEvent = delegate { };
        public event Action<int> OnDestroyElementEvent = delegate { };
        /// <summary>
        /// Gives the source cell first and then the target cell of the fall.
        /// </summary>
        public event Action<int, int> OnFallElementEvent = delegate { };
        public event Action<int> OnNewElementEvent = delegate { };
        /// <summary> A layer of the cell was hit: the flag it lost (a two-layer flag turns into the plain one) </summary>
        public event Action<int, CellFlag> OnDamageCellEvent = delegate { };

        #region Properties
        public Field field { get { return _field; } }
        public TypeGenerator typeGenerator { get { return _typeGenerator; } }
        /// <summary> The matches destroyed by the last Step </summary>
        public List<MatchResult> lastMatches { get { return _lastMatches; } }
        /// <summary>
        /// True while a kept swap waits for its destruction step or a failed one waits to be
        /// swapped back.
        /// </summary>
        public bool isSwap { get { return _swapFrom >= 0 || _backFrom >= 0; } }
        #endregion

        public Algorithm()
        {
            _typeGenerator.SetDefault(6);
        }

        /// <summary> Colours 0-6; 7 is a mode's down element, 9 a totem's stone </summary>
        public static bool IsValidType(int type)
        {
            return type >= 0 && type <= 6;
        }

        public void Reset()
        {
            _swapFrom = _swapTo = -1;
            _backFrom = _backTo = -1;
            _lastMatches.Clear();
        }

        #region Swap
        public bool CanSwap(int itr1, int itr2)
        {
            // Both cells must hold a jewel (type 0 or more), be neighbours, not be locked and not
            // carry the ice flags tested through IsState.
            return field.GetType(itr1) >= 0 && field.GetType(itr2) >= 0 && field.IsNext(itr1, itr2)
                && !field.GetCell(itr1).isLock && !field.GetCell(itr2).isLock
                && !field.IsState(itr1, CellFlag.Freeze | CellFlag.Freeze2) && !field.IsState(itr2, CellFlag.Freeze | CellFlag.Freeze2);
        }

        /// <summary>
        /// Swaps at once; with no match (and no isForce) the next Step swaps back. Returns true when
        /// the swap stays.
        /// </summary>
        public bool StartSwapElements(int itrFrom, int itrTo, bool isForce)
        {
            // The field is swapped before the check because GetSwappedValue measures the board in
            // its swapped state; on a failed swap the jewels stay exchanged until the next Step.
            field.Swap(itrFrom, itrTo);
            OnSwapElementsEvent(itrFrom, itrTo);
            // isForce keeps the swap even with no match, and DestroyMatches then still fires the
            // pair's bonuses if it has any.
            if (isForce || GetSwappedValue(itrFrom, itrTo) > 0)
            {
                _swapFrom = itrFrom;
                _swapTo = itrTo;
                return true;
            }
            _backFrom = itrFrom;
            _backTo = itrTo;
            return false;
        }

        /// <summary> How many jewels the swap would take, 0 when it is no move </summary>
        public int GetSwapValue(int itr1, int itr2)
        {
            if (!CanSwap(itr1, itr2))
                return 0;
            // A trial on the real field: the second Swap undoes the first, so the board is left as
            // it was, and CanSwap runs first so no illegal pair is ever swapped here.
            field.Swap(itr1, itr2);
            int value = GetSwappedValue(itr1, itr2);
            field.Swap(itr1, itr2);
            return value;
        }

        public bool HaveMove()
        {
            // The arithmetic here treats itrs as column-major with rows cells per column: itr +
            // rows is the same row in the next column and itr + 1 the next cell down. Example with
            // rows 7: (6 + 1) % 7 is 0, so cell 6, the last of its column, is not paired with cell
            // 7.
            for (int itr = 0; itr < field.numCells; itr++)
            {
                // right and down neighbours cover every pair once
                if (itr + field.rows < field.numCells && GetSwapValue(itr, itr + field.rows) > 0)
                    return true;
                if ((itr + 1) % field.rows != 0 && GetSwapValue(itr, itr + 1) > 0)
                    return true;
            }
            return false;
        }

        int GetSwappedValue(int itr1, int itr2)
        {
            BonusType b1 = field.GetBonus(itr1);
            BonusType b2 = field.GetBonus(itr2);
            // A Super swapped with a jewel is valued at the count of that jewel's colour, and a
            // Super pair at the whole board; against a cell of no valid colour it is no move.
            if (b1 == BonusType.Super || b2 == BonusType.Super)
            {
                int other = b1 == BonusType.Super ? itr2 : itr1;
                if (field.GetBonus(other) == BonusType.Super)
                    return field.numCells;
                return IsValidType(field.GetType(other)) ? field.GetIndexesByType(field.GetType(other)).Count : 0;
            }
            // Two ordinary bonuses swapped together count as a move, valued 2, even with no line.
            if (b1 != BonusType.None && b2 != BonusType.None)
                return 2;

            // Otherwise the value is the sum of the match sizes through each of the two cells.
            int value = 0;
            if (SearchMatch(itr1, _helper2).isMatch)
                value += _helper2.numMatch;
            if (SearchMatch(itr2, _helper2).isMatch)
                value += _helper2.numMatch;
            return value;
        }
        #endregion

        #region Match
        bool IsMatchable(int itr)
        {
            // A Super never joins a line; it fires only through a swap or another bonus.
            return IsValidType(field.GetType(itr)) && field.GetBonus(itr) != BonusType.Super;
        }

        bool IsMatchable(int itr, int type)
        {
            return field.GetType(itr) == type && IsMatchable(itr);
        }

        /// <summary>
        /// The match through one cell: horizontal and vertical hold the other cells of its row and
        /// column runs.
        /// </summary>
        public MatchResult SearchMatch(int itr, MatchResult result)
        {
            // Cleared first, so a reused buffer holds only this cell's runs.
            result.Clear();
            result.checkItr = itr;
            if (!IsMatchable(itr))
                return result;

            int type = field.GetType(itr);
            Index index = field.ItrToIndex(itr);
            Index n = new Index();
            // For d = -1 and then 1 each walk starts one cell away and goes outwards until the
            // board ends or a cell of another type, or a Super, is met. Example: in a row A A [A]
            // B the left walk adds two cells and the right walk none.
            for (int d = -1; d <= 1; d += 2)
            {
                for (index.CopyTo(n, d, 0); field.IsValidIndex(n) && IsMatchable(field.IndexToItr(n), type); n.Offset(d, 0))
                    result.horizontal.Add(field.IndexToItr(n));
                for (index.CopyTo(n, 0, d); field.IsValidIndex(n) && IsMatchable(field.IndexToItr(n), type); n.Offset(0, d))
                    result.vertical.Add(field.IndexToItr(n));
            }
            return result;
        }

        public List<MatchResult> SearchMatchAll()
        {
            List<MatchResult> result = new List<MatchResult>();
            HashSet<int> used = new HashSet<int>();
            // Crossings first, so an L or T keeps its corner as the pivot.
            for (int pass = 0; pass < 2; pass++)
            {
                // A cell already taken by an earlier match is skipped as a start cell, so a line
                // is not returned again from its other cells.
                for (int itr = 0; itr < field.numCells; itr++)
                {
                    if (used.Contains(itr))
                        continue;
                    SearchMatch(itr, _helper);
                    // Pass 0 keeps only crossings; pass 1 takes the straight lines that are left.
                    if (!_helper.isMatch || (pass == 0 && !(_helper.isHorizontal && _helper.isVertical)))
                        continue;
                    // Cloned because _helper is overwritten for the next cell.
                    var match = _helper.Clone();
                    foreach (int i in match.indexes)
                        used.Add(i);
                    result.Add(match);
                }
            }
            return result;
        }
        #endregion

        /// <summary> One step of the cascade: swap back, or destroy the matches, or fall and fill </summary>
        public bool Step()
        {
            // A new list rather than a cleared one, so a list taken from lastMatches before this
            // step keeps its content.
            _lastMatches = new List<MatchResult>();
            if (_backFrom >= 0)
            {
                int from = _backFrom;
                int to = _backTo;
                // The back pair is cleared before swapping so the swap-back happens once; this
                // step ends without a match search.
                _backFrom = _backTo = -1;
                field.Swap(from, to);
                OnSwapElementsEvent(from, to);
                return true;
            }
            if (DestroyMatches())
                return true;
            return Fall();
        }

        #region Destroy
        public bool CanDestroy(int itr)
        {
            // the down element leaves only at the bottom
            int type = field.GetType(itr);
            return type >= 0 && type != JewelDownLogic.downType;
        }

        static void AddUnique(List<int> list, int itr)
        {
            // Keeps each itr once, which also ends a chain of bonuses that reach each other.
            if (!list.Contains(itr))
                list.Add(itr);
        }

        bool DestroyMatches()
        {
            List<int> destroy = new List<int>();
            Dictionary<int, BonusType> bonuses = new Dictionary<int, BonusType>();

            if (_swapFrom >= 0)
                AddSwapBonuses(destroy);

            _lastMatches = SearchMatchAll();
            foreach (var match in _lastMatches)
            {
                // The bonus goes to _swapTo when the match holds it, then to _swapFrom, else to
                // the search's pivot. Example: after a swap from cell 3 to cell 10, a match
                // holding 8, 9 and 10 keeps its bonus on 10.
                var bonus = match.bonusType;
                if (bonus != BonusType.None)
                {
                    // the bonus stays on the cell the player swapped, otherwise on the pivot
                    int itr = match.indexes.Contains(_swapTo) ? _swapTo : match.indexes.Contains(_swapFrom) ? _swapFrom : match.checkItr;
                    bonuses[itr] = bonus;
                }
                foreach (int itr in match.indexes)
                    AddUnique(destroy, itr);
            }
            // Cleared after the first search, so matches later in the cascade put their bonuses on
            // their pivots.
            _swapFrom = _swapTo = -1;

            // With no swap bonus and no match nothing is destroyed, and Step moves on to Fall.
            if (destroy.Count == 0)
                return false;
            DestroyElements(destroy, bonuses);
            return true;
        }

        /// <summary> A swap with a Super, or of two bonuses, fires without a match </summary>
        void AddSwapBonuses(List<int> destroy)
        {
            BonusType b1 = field.GetBonus(_swapFrom);
            BonusType b2 = field.GetBonus(_swapTo);
            if (b1 == BonusType.Super || b2 == BonusType.Super)
            {
                int super = b1 == BonusType.Super ? _swapFrom : _swapTo;
                int other = super == _swapFrom ? _swapTo : _swapFrom;
                if (field.GetBonus(other) == BonusType.Super)
                {
                    // Two Supers clear every destroyable cell; their Super flags are removed so
                    // AddBonusReach does not also fire them as random colours.
                    for (int itr = 0; itr < field.numCells; itr++)
                        if (CanDestroy(itr))
                            AddUnique(destroy, itr);
                    field.SetBonus(super, BonusType.None);
                    field.SetBonus(other, BonusType.None);
                    return;
                }
                // The Super loses its flag before its cell joins the list, so it is destroyed
                // without firing a random colour; then every jewel of the other cell's colour
                // joins.
                field.SetBonus(super, BonusType.None);
                AddUnique(destroy, super);
                foreach (int itr in field.GetIndexesByType(field.GetType(other)))
                    AddUnique(destroy, itr);
            }
            else if (b1 != BonusType.None && b2 != BonusType.None)
            {
                // Both bonuses then fire through AddBonusReach in DestroyElements, each reaching
                // from its own cell.
                AddUnique(destroy, _swapFrom);
                AddUnique(destroy, _swapTo);
            }
        }

        /// <summary> Destroys one jewel, firing its bonus </summary>
        public void DestroyElement(int itr)
        {
            // An empty cell is ignored; otherwise the jewel goes with no new bonus to leave
            // behind, so its own bonus fires.
            if (field.GetType(itr) < 0)
                return;
            DestroyElements(new List<int> { itr }, null);
        }

        /// <summary>
        /// bonuses maps a cell to the bonus it gets; null when no cell gets one.
        /// </summary>
        void DestroyElements(List<int> destroy, Dictionary<int, BonusType> bonuses)
        {
            // the list grows while bonuses fire
            for (int k = 0; k < destroy.Count; k++)
                AddBonusReach(destroy[k], destroy);

            // Cells that get a new bonus keep their jewel and only take the bonus; all the others
            // are reported and released.
            foreach (int itr in destroy)
            {
                if (bonuses != null && bonuses.ContainsKey(itr))
                    continue;
                OnDestroyElementEvent(itr);
                field.GetCell(itr).Release();
            }
            // Set after the reach pass, so an old bonus on such a cell has already fired before it
            // is replaced.
            if (bonuses != null)
                foreach (var pair in bonuses)
                    field.SetBonus(pair.Key, pair.Value);
            DamageCells(destroy);
        }

        /// <summary> Ice and backing of the destroyed cells take a hit, bricks and soil beside them too (once a step) </summary>
        void DamageCells(List<int> destroy)
        {
            // A set, so a cell beside several destroyed cells loses one brick or box layer per
            // step, not one per neighbour.
            HashSet<int> near = new HashSet<int>();
            Index index = new Index();
            Index n = new Index();
            foreach (int itr in destroy)
            {
                DamageCell(itr, CellFlag.Freeze2, CellFlag.Freeze);
                DamageCell(itr, CellFlag.Backing2, CellFlag.Backing);
                field.ItrToIndex(itr, index);
                for (int d = -1; d <= 1; d += 2)
                {
                    if (field.IsValidIndex(index.CopyTo(n, d, 0)))
                        near.Add(field.IndexToItr(n));
                    if (field.IsValidIndex(index.CopyTo(n, 0, d)))
                        near.Add(field.IndexToItr(n));
                }
            }
            foreach (int itr in near)
            {
                DamageCell(itr, CellFlag.Brick2, CellFlag.Brick);
                DamageCell(itr, CellFlag.Box2, CellFlag.Box);
            }
        }

        void DamageCell(int itr, CellFlag layer2, CellFlag layer)
        {
            // A two-layer flag drops to its one-layer flag and the event reports the two-layer
            // one; a one-layer flag is removed. One call takes one layer at most.
            if (field.IsState(itr, layer2))
            {
                field.RemoveState(itr, layer2);
                field.AddState(itr, layer);
                OnDamageCellEvent(itr, layer2);
            }
            else if (field.IsState(itr, layer))
            {
                field.RemoveState(itr, layer);
                OnDamageCellEvent(itr, layer);
            }
        }

        void AddBonusReach(int itr, List<int> destroy)
        {
            BonusType bonus = field.GetBonus(itr);
            if (bonus == BonusType.None)
                return;

            // i is the column and j the row: HLine clears row j across all columns and VLine
            // column i. Bomb takes the 3 by 3 square around the cell, Bomb2 the 5 by 5; AddRect
            // skips what lies beyond the board.
            Index index = field.ItrToIndex(itr);
            switch (bonus)
            {
                case BonusType.HLine:
                    AddRect(destroy, 0, index.j, field.cols - 1, index.j);
                    break;
                case BonusType.VLine:
                    AddRect(destroy, index.i, 0, index.i, field.rows - 1);
                    break;
                case BonusType.Cross:
                    AddRect(destroy, 0, index.j, field.cols - 1, index.j);
                    AddRect(destroy, index.i, 0, index.i, field.rows - 1);
                    break;
                case BonusType.Bomb:
                    AddRect(destroy, index.i - 1, index.j - 1, index.i + 1, index.j + 1);
                    break;
                case BonusType.Bomb2:
                    AddRect(destroy, index.i - 2, index.j - 2, index.i + 2, index.j + 2);
                    break;
                case BonusType.Super:
                    // fired by another bonus: a random colour of the board
                    List<int> types = new List<int>();
                    for (int i = 0; i < field.numCells; i++)
                        if (IsValidType(field.GetType(i)) && !types.Contains(field.GetType(i)))
                            types.Add(field.GetType(i));
                    // Random.Range with ints leaves out its upper bound, so any found colour can
                    // be picked; with no colour on the board nothing is added.
                    if (types.Count > 0)
                        foreach (int i in field.GetIndexesByType(types[Random.Range(0, types.Count)]))
                            AddUnique(destroy, i);
                    break;
            }
        }

        void AddRect(List<int> destroy, int i0, int j0, int i1, int j1)
        {
            Index n = new Index();
            for (int i = i0; i <= i1; i++)
                for (int j = j0; j <= j1; j++)
                {
                    n.Set(i, j);
                    if (!field.IsValidIndex(n))
                        continue;
                    int itr = field.IndexToItr(n);
                    // The down element and empty cells stay out of any reach.
                    if (CanDestroy(itr))
                        AddUnique(destroy, itr);
                }
        }
        #endregion

        #region Fall
        /// <summary>
        /// Jewels fall to the lowest free cells of their column, passing over holes; the cells left
        /// at the top get new jewels.
        /// </summary>
        bool Fall()
        {
            bool result = false;
            Index index = new Index();
            List<int> cells = new List<int>();
            for (int i = 0; i < field.cols; i++)
            {
                // The column is read from j = rows - 1 upwards, so the list starts at the bottom;
                // holes are left out, which lets jewels drop over them.
                cells.Clear();
                for (int j = field.rows - 1; j >= 0; j--)
                {
                    int itr = field.IndexToItr(index.Set(i, j));
                    if (!field.IsBlank(itr))
                        cells.Add(itr);
                }
                // w points at the lowest listed cell not yet filled. Example: a column bottom-up
                // of A, empty, B: A stays in cells[0], B moves into cells[1], and cells[2] is
                // released for CheckNew.
                int w = 0;
                foreach (int itr in cells)
                {
                    if (field.GetType(itr) < 0)
                        continue;
                    int to = cells[w++];
                    if (to == itr)
                        continue;
                    var from = field.GetCell(itr);
                    field.SetType(to, from.type);
                    field.SetBonus(to, from.bonus);
                    from.Release();
                    OnFallElementEvent(itr, to);
                    result = true;
                }
            }
            // CheckNew is called first so the refill runs even when something fell; with result on
            // the left, || would skip it.
            return CheckNew() || result;
        }

        /// <summary> Fills every empty cell, bottom-up in each column </summary>
        public bool CheckNew()
        {
            bool result = false;
            Index index = new Index();
            // Bottom-up in each column, so each new type is checked against the cells already
            // filled below it.
            for (int i = 0; i < field.cols; i++)
                for (int j = field.rows - 1; j >= 0; j--)
                {
                    int itr = field.IndexToItr(index.Set(i, j));
                    if (!field.IsEmpty(itr))
                        continue;
                    field.SetType(itr, GenerateRandomTypeJewel(itr));
                    OnNewElementEvent(itr);
                    result = true;
                }
            return result;
        }

        /// <summary> A type from the generator that makes no match at once, when there is one </summary>
        public int GenerateRandomTypeJewel(int itr)
        {
            int type = _typeGenerator.Generate();
            // Up to ten more draws try to avoid a type that makes a line at once; then the first
            // type of listTypes that makes none is taken, and if every type makes one the last
            // draw stays.
            for (int n = 0; n < 10 && IsMatchType(itr, type); n++)
                type = _typeGenerator.Generate();
            if (IsMatchType(itr, type))
            {
                foreach (int t in _typeGenerator.listTypes)
                    if (!IsMatchType(itr, t))
                        return t;
            }
            return type;
        }

        bool IsMatchType(int itr, int type)
        {
            if (!IsValidType(type))
                return false;
            Index index = field.ItrToIndex(itr);
            Index n = new Index();
            // h and v count same-type cells on both sides along the row and the column; two in a
            // line plus the new jewel make three. Example: two matching jewels directly below give
            // v = 2 and a match.
            int h = 0, v = 0;
            for (int d = -1; d <= 1; d += 2)
            {
                for (index.CopyTo(n, d, 0); field.IsValidIndex(n) && IsMatchable(field.IndexToItr(n), type); n.Offset(d, 0))
                    h++;
                for (index.CopyTo(n, 0, d); field.IsValidIndex(n) && IsMatchable(field.IndexToItr(n), type); n.Offset(0, d))
                    v++;
            }
            return h >= 2 || v >= 2;
        }
        #endregion

        #region Columns
        /// <summary> The top cell of the column that is not a hole </summary>
        public Index GetTopCell(int column)
        {
            // Row 0 is the top; the first cell that is not a hole is returned, or null when the
            // whole column is holes.
            Index index = new Index();
            for (int j = 0; j < field.rows; j++)
                if (!field.IsBlank(field.IndexToItr(index.Set(column, j))))
                    return index;
            return null;
        }

        public Index GetBottomCell(int column)
        {
            Index index = new Index();
            for (int j = field.rows - 1; j >= 0; j--)
                if (!field.IsBlank(field.IndexToItr(index.Set(column, j))))
                    return index;
            return null;
        }

        public bool IsBottomCell(Index index)
        {
            if (!field.IsValidIndex(index))
                return false;
            var bottom = GetBottomCell(index.i);
            return bottom != null && bottom.j == index.j;
        }
        #endregion
    }
}
