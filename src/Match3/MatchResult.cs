/*
 * Describes one match around the cell checkItr. horizontal and vertical hold the cells found along
 * each line, indexes joins them into one cached list, and the counts decide the bonus. Helper
 * hands out one shared instance that it clears on each access, so a result that must outlive the
 * next Helper call has to be copied with Clone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Match3
{
    public class MatchResult
    {
        private List<int> _indexes = new List<int>();
        /// <summary>
        /// Clear resets checkItr and the lists but leaves pairItr as it is.
        /// </summary>
        public int pairItr = -1;
        public int checkItr = -1;
        public List<int> horizontal = new List<int>();
        public List<int> vertical = new List<int>();

        public static MatchResult Empty = new MatchResult();
        private static MatchResult _Helper = new MatchResult();

        public static MatchResult Helper
        {
            get
            {
                _Helper.Clear();
                return _Helper;
            }
        }

        public List<int> indexes
        {
            get
            {
                // Once filled, the cached list is returned unchanged even if horizontal or
                // vertical grow later, until Clear empties it.
                if (_indexes.Count != 0)
                    return _indexes;

                var result = _indexes;
                if (isMatch)
                {
                    // checkItr comes first, then each line holding at least two cells. With 2
                    // horizontal cells and 1 vertical cell, the result is checkItr plus the 2
                    // horizontal cells.
                    result.Add(checkItr);
                    if (isHorizontal)
                    {
                        result.AddRange(horizontal);
                    }
                    if (isVertical)
                    {
                        result.AddRange(vertical);
                    }
                }
                return result;
            }
            set
            {
                _indexes = value;
            }
        }

        public void Clear()
        {
            checkItr = -1;
            _indexes.Clear();
            horizontal.Clear();
            vertical.Clear();
        }

        public MatchResult Clone()
        {
            var match = new MatchResult();
            match.checkItr = checkItr;
            match.pairItr = pairItr;
            if (isHorizontal)
            {
                match.horizontal.AddRange(horizontal);
            }
            if (isVertical)
            {
                match.vertical.AddRange(vertical);
            }
            // Reading indexes here fills this object's own cache before it is copied.
            match._indexes.AddRange(indexes);
            return match;
        }

        public int numMatch { get { return indexes.Count; } }
        public bool isMatch { get { return isHorizontal || isVertical; } }
        /// <summary>
        /// Two cells on a line plus checkItr make three in a row.
        /// </summary>
        public bool isHorizontal { get { return horizontal.Count >= 2; } }
        public bool isVertical { get { return vertical.Count >= 2; } }
        public bool isBonus { get { return numMatch > 3; } }
        public BonusType bonusType
        {
            get
            {
                // A 4-cell match gives the line bonus across the match, so a horizontal line of 3
                // cells gives VLine. For 5 or more cells, a line of 4 gives Super, and two lines
                // of fewer than 4 each give Bomb, for example 2 horizontal and 2 vertical.
                if (numMatch <= 3 || !isMatch) return BonusType.None;
                if (numMatch == 4)
                {
                    if (isHorizontal) return BonusType.VLine;
                    else return BonusType.HLine;
                }
                else
                {
                    if (vertical.Count >= 4 || horizontal.Count >= 4) { return BonusType.Super; }
                    if (isVertical && isHorizontal) { return BonusType.Bomb; }
                    else return BonusType.Super;
                }
            }
        }


        /// <summary>
        /// Counts the entries after the first that lie one step from the first entry, either with
        /// equal i or with equal j, decoding each entry with FromItr and 9. indexes must not be
        /// empty.
        /// </summary>
        private int CalcNumNext()
        {
            int result = 0;

            var curindex = new Index();
            var nindex = new Index();

            curindex.FromItr(indexes[0], 9);
            for (int i=1;i<indexes.Count;i++)
            {
                nindex.FromItr(indexes[i], 9);
                if (curindex.i == nindex.i && Mathf.Abs(curindex.j - nindex.j) == 1)
                {
                    result++;
                }
                else
                if (curindex.j == nindex.j && Mathf.Abs(curindex.i - nindex.i) == 1)
                {
                    result++;
                }
            }

            return result;
        }

    }    
}
