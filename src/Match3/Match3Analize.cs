using System.Collections.Generic;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// The board's analysis: the moves it holds, the best of them, and the combos of the last move.
    /// </summary>
    public class Match3Analize : MonoBehaviour
    {
        public class Move
        {
            public int from;
            public int to;
            /// <summary> Jewels the move takes at once </summary>
            public int value;
        }

        GameField gf;
        List<Move> _moves = new List<Move>();
        Move _bestMove;

        /// <summary> Matches made by the last move, cascades included </summary>
        public int comboCount { get; set; }
        public List<Move> moves { get { return _moves; } }
        public Move bestMove { get { return _bestMove; } }

        void Awake()
        {
            gf = GetComponent<GameField>();
        }

        public void Analize()
        {
            _moves.Clear();
            _bestMove = null;
            var algorithm = gf.algorithm;
            var field = gf.field;
            for (int itr = 0; itr < field.numCells; itr++)
            {
                // right and down neighbours cover every pair once
                if (itr + field.rows < field.numCells)
                    AddMove(algorithm, itr, itr + field.rows);
                if ((itr + 1) % field.rows != 0)
                    AddMove(algorithm, itr, itr + 1);
            }
        }

        void AddMove(Algorithm algorithm, int from, int to)
        {
            int value = algorithm.GetSwapValue(from, to);
            if (value <= 0)
                return;
            var move = new Move { from = from, to = to, value = value };
            _moves.Add(move);
            if (_bestMove == null || value > _bestMove.value)
                _bestMove = move;
        }

        public void Reset()
        {
            _moves.Clear();
            _bestMove = null;
            comboCount = 0;
        }

        public string GetShortAnalizeStr()
        {
            string best = "-";
            if (_bestMove != null)
            {
                var a = gf.field.ItrToIndex(_bestMove.from);
                var b = gf.field.ItrToIndex(_bestMove.to);
                best = string.Format("{0},{1}-{2},{3} ({4})", a.i, a.j, b.i, b.j, _bestMove.value);
            }
            return string.Format("moves: {0}\nbest: {1}\ncombo: {2}", _moves.Count, best, comboCount);
        }
    }
}
