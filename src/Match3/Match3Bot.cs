using UnityEngine;

namespace Match3
{
    /// <summary>
    /// The test bot on the GameField object: it plays the loaded level by itself through
    /// Match3Logic, takes the best move of Match3Analize with the chance botDif and a random valid
    /// move otherwise, buys steps when the pass's mode asks, and hands each result to BotStaistic.
    /// </summary>
    public class Match3Bot : MonoBehaviour
    {
        /// <summary> The chance of the best move, 0..1 </summary>
        public float botDif = 1f;
        /// <summary> Game time between a still board and the next move </summary>
        public float moveDelay = 0.2f;
        /// <summary> How many times a level buys steps at most </summary>
        public int maxBuyCount = 3;

        GameField gf;
        Match3Logic m3Logic;
        bool _isPlay;
        bool _isReady;
        float _delay;
        float _startSteps;
        int _buyCount;

        void Awake()
        {
            gf = GetComponent<GameField>();
            m3Logic = GetComponent<Match3Logic>();
        }

        void Start()
        {
            // After the modes' steps, before the level looks at the steps left.
            m3Logic.PreCompleteAllActionEvent.AddListener(OnCompleteAllAction, (int)PriorityStep.Bot);
            m3Logic.EndGameEvent += OnEndGame;
            // A run of a pass goes on by itself after the scene reload.
            if (BotStaistic.inst.isPlayBot)
                StartBot();
        }

        public void StartBot()
        {
            _isPlay = true;
            _isReady = true;
            _delay = moveDelay;
            _buyCount = 0;
            _startSteps = Level.current.stepsReq.needVal;
            var pass = BotStaistic.inst.currPass;
            if (pass != null)
            {
                botDif = pass.botDiff;
                gf.complexity = pass.levelDiff;
            }
        }

        public void StopBot()
        {
            _isPlay = false;
        }

        void Update()
        {
            if (!_isPlay || !_isReady || m3Logic.haveActions)
                return;
            _delay -= Time.deltaTime;
            if (_delay > 0)
                return;
            _delay = moveDelay;
            MakeMove();
        }

        void MakeMove()
        {
            var analize = gf.analize;
            analize.Analize();
            if (analize.moves.Count == 0)
            {
                m3Logic.MixField();
                return;
            }
            var move = Random.value < botDif ? analize.bestMove : analize.moves[Random.Range(0, analize.moves.Count)];
            if (m3Logic.SwapJewels(move.from, move.to))
                _isReady = false;
        }

        /// <summary> The board is still: out of steps, a pass of mode 2 buys more before the level ends </summary>
        void OnCompleteAllAction()
        {
            if (!_isPlay || m3Logic.haveActions)
                return;
            var level = Level.current;
            var pass = BotStaistic.inst.currPass;
            if (!level.isCompleteAllReq && level.stepsReq.leftVal <= 0 && pass != null && pass.mode == 2 && _buyCount < maxBuyCount)
                BuySteps();
            _isReady = true;
        }

        /// <summary> As a player on the out-of-steps panel: coins first, the video without them </summary>
        void BuySteps()
        {
            _buyCount++;
            if (!Level.current.TryAddSteps())
                Level.current.AddAdditionalSteps();
        }

        void OnEndGame()
        {
            if (!_isPlay)
                return;
            _isPlay = false;
            var level = Level.current;
            BotStaistic.inst.AddResult(level.isCompleteAllReq, (int)GameStatistic.inst.GetStatValue("t_score"),
                (int)level.stepsReq.val, (int)(level.stepsReq.needVal - _startSteps), level.percentComplete, gf.complexity);
        }
    }
}
