using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Match3
{
    [Serializable]
    public class Index
    {
        public int i;
        public int j;

        public Index()
        {
        }

        public Index(int i, int j)
        {
            Set(i, j);
        }

        /// <summary>
        /// FromItr and ToItr are inverses for the same cols: i = itr / cols, j = itr % cols. With
        /// cols 8, itr 19 gives (2,3) and back to 19.
        /// </summary>
        public void FromItr(int itr, int cols)
        {
            i = itr / cols;
            j = itr % cols;
        }

        public Index Set(int i, int j)
        {
            this.i = i;
            this.j = j;

            return this;
        }

        public Index Clone()
        {
            return new Index(i, j);
        }

        public int ToItr(int cols)
        {
            return i * cols + j;
        }

        public bool Equals(Index index)
        {
            if (index.i != i)
                return false;
            if (index.j != j)
                return false;
            return true;
        }

        /// <summary>
        /// Checks only for negatives, with no upper bound.
        /// </summary>
        public bool IsValid()
        {
            if (i < 0 || j < 0)
                return false;
            return true;
        }

        /// <summary>
        /// Compares i to cols and j to rows, which is the opposite pairing from FromItr's i = itr /
        /// cols.
        /// </summary>
        public bool IsValid(int rows, int cols)
        {
            if (i < 0 || j < 0)
                return false;

            if (i >= cols || j >= rows)
                return false;

            return true;
        }

        public Index CopyFrom(Index src)
        {
            i = src.i;
            j = src.j;
            return this;
        }

        public Index CopyTo(Index result)
        {
            result.CopyFrom(this);
            return result;
        }

        /// <summary>
        /// Writes into result and returns it, so callers can reuse one Index without allocating.
        /// </summary>
        public Index CopyTo(Index result, int di, int dj)
        {
            result = CopyTo(result);
            result.i += di;
            result.j += dj;
            return result;
        }

        public void Offset(int di, int dj)
        {
            i += di;
            j += dj;
        }

        public void Offset(Index index)
        {
            Offset(index.i, index.j);
        }

        public override string ToString()
        {
            return string.Format("Index( i = {0}; j = {1} )", i, j);
        }
    }


    [Serializable]
    public class Cell
    {
        /// <summary>
        /// A type of -1 means there is no piece in this cell.
        /// </summary>
        public int type = -1;
        public bool isLock = false;
        public CellFlag flag;
        public BonusType bonus;

        public Cell()
        {
        }

        public Cell Clone()
        {
            return new Cell
            {
                type = type,
                isLock = isLock,
                flag = flag,
                bonus = bonus
            };
        }

        /// <summary> Очищает фишку с поля </summary>
        public void Release()
        {
            // Keeps flag, so cell states such as Box survive while the piece is removed.
            bonus = BonusType.None;
            type = -1;
            isLock = false;
        }

        /// <summary> Очищает фишку с поля и стирает все флаги </summary>
        public void Clear()
        {
            Release();
            flag = CellFlag.None;
        }
    }

}
