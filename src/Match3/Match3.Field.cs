/*
 * Keeps the board as a flat array of Cell objects. Index is a mutable (i, j) pair that converts to
 * and from the flat itr; Cell holds a jewel type, bonus, lock and CellFlag bits; Field sizes the
 * board in Init and reads or writes type, bonus and flags by itr or Index. Index-based queries
 * check board bounds, so neighbours off the edge read as unset, while the writers by itr do no
 * checking.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Match3
{
    /// <summary>
    /// Mutable cell coordinate; Set, CopyFrom and the CopyTo overloads return an instance so calls
    /// chain and callers can reuse objects.
    /// </summary>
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
        /// Field passes rows as cols, so i is itr / rows and j is itr % rows: with 8 rows, itr 19
        /// gives i 2, j 3, and ToItr(8) turns that back into 2 * 8 + 3 = 19.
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

        /// <summary>
        /// An overload, not an override of object.Equals; a null argument throws.
        /// </summary>
        public bool Equals(Index index)
        {
            if (index.i != i)
                return false;
            if (index.j != j)
                return false;
            return true;
        }

        /// <summary>
        /// Checks only the lower bound.
        /// </summary>
        public bool IsValid()
        {
            if (i < 0 || j < 0)
                return false;
            return true;
        }

        /// <summary>
        /// Compares i to cols and j to rows: the field passes rows to FromItr and ToItr, so i is the
        /// column.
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
        /// Writes this plus (di, dj) into result and returns it; this stays unchanged.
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
        /// -1 means no jewel.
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

    /// <summary>
    /// The board's cells. itr is column-major: itr = i * rows + j, i the column, j the row from the top.
    /// </summary>
    public class Field
    {
        /// <summary>
        /// Empty until Init, so numCells is 0 before it.
        /// </summary>
        Cell[] _cells = new Cell[0];
        int _cols;
        int _rows;

        public int cols { get { return _cols; } }
        public int rows { get { return _rows; } }
        public int numCells { get { return _cells.Length; } }

        public void Init(int cols, int rows)
        {
            _cols = cols;
            _rows = rows;
            // Calling Init again replaces every cell.
            _cells = new Cell[cols * rows];
            for (int itr = 0; itr < _cells.Length; itr++)
                _cells[itr] = new Cell();
        }

        public void Clear()
        {
            // Wipes jewels and flags; the size stays.
            foreach (var cell in _cells)
                cell.Clear();
        }

        public Cell GetCell(int itr)
        {
            return _cells[itr];
        }

        public int GetType(int itr)
        {
            return _cells[itr].type;
        }

        public void SetType(int itr, int type)
        {
            _cells[itr].type = type;
        }

        public BonusType GetBonus(int itr)
        {
            return _cells[itr].bonus;
        }

        public void SetBonus(int itr, BonusType bonus)
        {
            _cells[itr].bonus = bonus;
        }

        /// <summary> A cell that can hold a jewel but has none </summary>
        public bool IsEmpty(int itr)
        {
            return _cells[itr].type == -1 && !IsBlank(itr);
        }

        /// <summary> A hole, a brick or soil: never holds a jewel, falls pass over it </summary>
        public bool IsBlank(int itr)
        {
            // True if any one of these flags is set.
            return IsState(itr, CellFlag.Blank | CellFlag.Brick | CellFlag.Brick2 | CellFlag.Box | CellFlag.Box2);
        }

        public bool IsState(int itr, CellFlag flag)
        {
            // An itr outside the array reads as no state.
            if (itr < 0 || itr >= _cells.Length)
                return false;
            return (_cells[itr].flag & flag) != 0;
        }

        public bool IsState(Index index, CellFlag flag)
        {
            // Bounds are checked on the Index, so j = -1 gives false instead of reading, through
            // itr, the last row of the previous column.
            if (!IsValidIndex(index))
                return false;
            return IsState(IndexToItr(index), flag);
        }

        public void AddState(int itr, CellFlag flag)
        {
            // No bounds check here: an out-of-range itr throws.
            _cells[itr].flag |= flag;
        }

        public void RemoveState(int itr, CellFlag flag)
        {
            _cells[itr].flag &= ~flag;
        }

        public bool IsValidIndex(Index index)
        {
            return index.IsValid(_rows, _cols);
        }

        public int IndexToItr(Index index)
        {
            return index.ToItr(_rows);
        }

        public Index ItrToIndex(int itr, Index result = null)
        {
            // Fills result when one is given, so no new Index is allocated.
            if (result == null)
                result = new Index();
            result.FromItr(itr, _rows);
            return result;
        }

        public bool IsNext(Index a, Index b)
        {
            // Orthogonal neighbours only: the same cell or a diagonal gives false.
            return Mathf.Abs(a.i - b.i) + Mathf.Abs(a.j - b.j) == 1;
        }

        public bool IsNext(int itr1, int itr2)
        {
            // Builds two new Index objects on each call.
            return IsNext(ItrToIndex(itr1), ItrToIndex(itr2));
        }

        /// <summary> Returns the itrs of every cell of this type </summary>
        public List<int> GetIndexesByType(int type)
        {
            // type -1 also matches blank cells, which hold no jewel.
            List<int> result = new List<int>();
            for (int itr = 0; itr < _cells.Length; itr++)
                if (_cells[itr].type == type)
                    result.Add(itr);
            return result;
        }

        public int GetFirstItrByState(CellFlag flag)
        {
            for (int itr = 0; itr < _cells.Length; itr++)
                if (IsState(itr, flag))
                    return itr;
            // -1 when no cell has the flag.
            return -1;
        }

        public void Swap(int itr1, int itr2)
        {
            // Only type and bonus move; flag and isLock stay with the position.
            var cell = _cells[itr1];
            var cell2 = _cells[itr2];
            int type = cell.type;
            BonusType bonus = cell.bonus;
            cell.type = cell2.type;
            cell.bonus = cell2.bonus;
            cell2.type = type;
            cell2.bonus = bonus;
        }
    }

}
