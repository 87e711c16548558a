/*
 * Drives the board frame by frame. Each frame Update counts down the cell locks, drops finished
 * actions and waits while anything is pending: locks, delay coroutines, unfinished CompleteActions
 * or running effects. It then runs one Algorithm step, and the Algorithm's swap, destroy, fall,
 * new-jewel and damage events come back here to move, create or destroy jewel objects and queue
 * their effects. Any method that changes the board sets _isMove. Once the Algorithm has nothing
 * left to do, CompleteAllAction runs the priority listeners and then mixes the board when it holds
 * no move. The other components on the object get EndGame, ResumeGame and OnNewJewel as Unity
 * messages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Fx;
using Random = UnityEngine.Random;

namespace Match3
{
    /// <summary>
    /// The rules of a move on the GameField object: it steps the Algorithm, plays its events on the
    /// jewels, counts steps, matches and score, and waits for effects, locks and actions before the
    /// turn completes.
    /// </summary>
    public class Match3Logic : MonoBehaviour
    {
        /// <summary>
        /// Score sent for each destroyed jewel that has an object, whether or not its type is a
        /// colour.
        /// </summary>
        public int scoreJewel = 10;
        /// <summary>
        /// Seconds of the shrink to zero scale before a destroyed jewel's object is removed.
        /// </summary>
        public float destroyTime = 0.2f;
        /// <summary>
        /// Seconds each jewel takes to reach its new cell after a MixField that succeeds.
        /// </summary>
        public float mixTime = 0.5f;

        GameField _gf;
        /// <summary>
        /// Effect processors started during the turn; being a set, a processor added several times
        /// is held once; haveFx checks them.
        /// </summary>
        HashSet<EffectProc> _effects = new HashSet<EffectProc>();
        /// <summary>
        /// Cell iterator to seconds left; UpdateLocks counts them down and frees the cell at zero
        /// or below.
        /// </summary>
        Dictionary<int, float> _locks = new Dictionary<int, float>();
        List<CompleteAction> _actions = new List<CompleteAction>();
        /// <summary>
        /// DestroyJewel and AddBonusByDelay coroutines still in their wait; while it is above zero,
        /// haveActions holds the turn open.
        /// </summary>
        int _numDelay;
        /// <summary> The board changed since the turn last completed </summary>
        bool _isMove;
        bool _isPause;
        bool _isEndGame;
        bool _isDynamic = true;
        /// <summary>
        /// True only during SendToModes, so an EndGame or ResumeGame that the broadcast calls back
        /// returns at once instead of recursing.
        /// </summary>
        bool _isSendMessage;
        /// <summary> Column and row above the board of the last new jewel, so a column's new jewels come in stacked </summary>
        Index _newIndex = new Index { i = -1 };

        public event Action ResumeGameEvent = delegate { };
        public event Action PreEndGameEvent = delegate { };
        public event Action EndGameEvent = delegate { };
        public event Action PreMixFieldEvent = delegate { };
        public event Action OnStepEvent = delegate { };
        public event Action<int> MatchJewelEvent = delegate { };
        /// <summary> A field, not an event: modes invoke it for the jewels they move </summary>
        public Action<int> FallJewelEvent = delegate { };
        public PriorityEvent PreCompleteAllActionEvent = new PriorityEvent();
        public PriorityEvent CompleteAllActionEvent = new PriorityEvent();

        #region Properties
        public GameField gf
        {
            get
            {
                // Looked up on first use, because Awake reaches it through algorithm and other
                // components may call in before that.
                if (_gf == null)
                    _gf = GetComponent<GameField>();
                return _gf;
            }
        }
        public Algorithm algorithm { get { return gf.algorithm; } }
        Field field { get { return gf.field; } }
        /// <summary> The down elements of the modes; set by their logic </summary>
        public JewelDownLogic jdLogic { get; set; }
        /// <summary> When true the player may swap while the board still moves </summary>
        public bool isDynamic
        {
            get { return _isDynamic; }
            set { _isDynamic = value; }
        }
        /// <summary>
        /// The single gate for Update, CompleteAllAction, SwapJewels and MixField: true while a
        /// lock, a delay coroutine, an unfinished action or a running effect remains.
        /// </summary>
        public bool haveActions
        {
            get
            {
                if (_locks.Count > 0 || _numDelay > 0)
                    return true;
                foreach (var action in _actions)
                    if (!action.isComplete)
                        return true;
                return haveFx;
            }
        }
        bool haveFx
        {
            get
            {
                // A processor that tests false, as a destroyed Unity object does, is skipped.
                foreach (var fx in _effects)
                    if (fx && fx.haveFx)
                        return true;
                return false;
            }
        }
        bool haveEmpty
        {
            get
            {
                for (int itr = 0; itr < gf.field.numCells; itr++)
                    if (gf.field.IsEmpty(itr))
                        return true;
                return false;
            }
        }
        #endregion

        void Awake()
        {
            algorithm.OnSwapElementsEvent += OnSwapElement;
            algorithm.OnDestroyElementEvent += OnDestroyElement;
            algorithm.OnFallElementEvent += OnFallElement;
            algorithm.OnNewElementEvent += OnNewElement;
            algorithm.OnDamageCellEvent += OnDamageCell;
        }

        void Update()
        {
            // a disabled field is being edited
            if (_isPause || _isEndGame || !gf.enabled)
                return;

            // Locks are counted down before the check, so a lock that expires this frame frees the
            // turn in this same frame.
            UpdateLocks(Time.deltaTime);
            // Finished actions are dropped here, so only live ones keep haveActions true.
            _actions.RemoveAll(a => a.isComplete);
            if (haveActions)
                return;
            // Nothing is pending, so every queued effect has finished and the set starts empty for
            // the next step.
            _effects.Clear();

            // At most one Algorithm step per frame, and only after the previous step's effects
            // end. Resetting _newIndex makes each step's new jewels stack from their column's top
            // cell again.
            if (algorithm.Step())
            {
                _isMove = true;
                _newIndex.i = -1;
                gf.analize.comboCount += algorithm.lastMatches.Count;
                RefreshBonuses();
                return;
            }

            // Reached only on a frame when the Algorithm did nothing; _isMove lets the listeners
            // run once per change rather than on every idle frame.
            if (_isMove)
                CompleteAllAction();
        }

        /// <summary>
        /// The board is still: listeners run in priority order; any that starts something keeps the
        /// turn open and they run again when it ends. A board with no move is mixed.
        /// </summary>
        void CompleteAllAction()
        {
            // Cleared first, so a listener that changes the board (AddAction, LockJewel,
            // DestroyJewel and the like) sets it again, which keeps the turn open.
            _isMove = false;
            PreCompleteAllActionEvent.Invoke();
            if (haveActions || _isMove)
            {
                // The whole sequence runs again, from the Pre listeners onward, on the first idle
                // frame after the listeners' work ends.
                _isMove = true;
                return;
            }
            CompleteAllActionEvent.Invoke();
            if (haveActions || _isMove || _isEndGame)
            {
                // After the end of the game the turn stays closed.
                _isMove = !_isEndGame;
                return;
            }
            // The board is mixed only once no listener has started anything.
            if (!algorithm.HaveMove())
            {
                PreMixFieldEvent();
                MixField();
            }
            // Keeps moves and bestMove in step with the settled board.
            gf.analize.Analize();
        }

        #region Game
        /// <summary> The player's swap of two neighbours; a swap that matches is one step </summary>
        public bool SwapJewels(int itrFrom, int itrTo)
        {
            if (_isPause || _isEndGame)
                return false;
            // With isDynamic false, a swap waits until the turn has completed.
            if (!isDynamic && (haveActions || _isMove))
                return false;
            // Both cells need a jewel object with no effect still playing, so a jewel that is
            // falling or shrinking cannot be taken.
            if (algorithm.isSwap || !algorithm.CanSwap(itrFrom, itrTo) || IsMoving(itrFrom) || IsMoving(itrTo))
                return false;

            // Only when StartSwapElements returns true is the combo count reset and a step
            // counted; otherwise the method still returns true and marks the board moved.
            if (algorithm.StartSwapElements(itrFrom, itrTo, false))
            {
                gf.analize.comboCount = 0;
                GameStatistic.SendVar(StatID.Steps);
                OnStepEvent();
            }
            _isMove = true;
            return true;
        }

        bool IsMoving(int itr)
        {
            var jewel = gf.GetJewel(itr);
            return jewel == null || FxManager.GetEffectProc(jewel.gameObject).haveFx;
        }

        /// <summary> The level ends: the board stops and the modes get EndGame </summary>
        public void EndGame()
        {
            // the message comes back here
            if (_isSendMessage)
                return;
            // Set before the events, so their listeners already see a stopped board: Update and
            // SwapJewels refuse from here on.
            _isEndGame = true;
            PreEndGameEvent();
            EndGameEvent();
            SendToModes("EndGame");
        }

        /// <summary> The level goes on after its end (steps were bought) </summary>
        public void ResumeGame()
        {
            if (_isSendMessage)
                return;
            _isEndGame = false;
            ResumeGameEvent();
            SendToModes("ResumeGame");
        }

        /// <summary> The Pause message, sent to the board and its modes </summary>
        void Pause(bool pause)
        {
            _isPause = pause;
        }

        /// <summary>
        /// SendMessage reaches every MonoBehaviour on this object, this one included, which is why
        /// EndGame and ResumeGame check _isSendMessage.
        /// </summary>
        void SendToModes(string message)
        {
            _isSendMessage = true;
            SendMessage(message, SendMessageOptions.DontRequireReceiver);
            _isSendMessage = false;
        }
        #endregion

        #region Actions
        public void AddAction(CompleteAction action)
        {
            // The same action is held once, yet each call reopens the turn.
            if (!_actions.Contains(action))
                _actions.Add(action);
            _isMove = true;
        }

        /// <summary> Keeps the cell out of swaps and holds the turn for time seconds </summary>
        public void LockJewel(int itr, float time)
        {
            field.GetCell(itr).isLock = true;
            // A second lock on a cell replaces its time left; the two times are not added.
            _locks[itr] = time;
            _isMove = true;
        }

        void UpdateLocks(float dt)
        {
            if (_locks.Count == 0)
                return;
            // Iterates over a copy of the keys, because entries are changed and removed inside the
            // loop, and a Dictionary must not change while it is being enumerated.
            foreach (int itr in new List<int>(_locks.Keys))
            {
                _locks[itr] -= dt;
                if (_locks[itr] <= 0)
                {
                    _locks.Remove(itr);
                    field.GetCell(itr).isLock = false;
                }
            }
        }

        public void DestroyJewel(int itr, float delay)
        {
            // Counted before the coroutine starts, so the turn cannot complete during the wait.
            _numDelay++;
            StartCoroutine(_DestroyJewel(itr, delay));
        }

        IEnumerator _DestroyJewel(int itr, float delay)
        {
            yield return new WaitForSeconds(delay);
            _numDelay--;
            algorithm.DestroyElement(itr);
            // Reopens the turn, so the Algorithm steps over the emptied cell.
            _isMove = true;
        }

        public void TurnJewelToJewel(int itr, int newType)
        {
            var jewel = gf.GetJewel(itr);
            if (jewel)
                Spawner.Destroy(jewel.gameObject);
            // The old object is gone and a new one is built from the cell, so the jewel shows
            // newType with no bonus.
            field.SetType(itr, newType);
            field.SetBonus(itr, BonusType.None);
            gf.CreateJewel(itr);
            _isMove = true;
        }

        public void TurnJewelInBonus(int itr, BonusType bonus, bool isFx)
        {
            // A jewel object must exist at itr. The cell and the jewel get the same bonus, so
            // RefreshBonuses finds no difference and gives no second pulse.
            field.SetBonus(itr, bonus);
            var jewel = gf.GetJewel(itr);
            jewel.bonusType = bonus;
            if (isFx)
                PulseFx(jewel);
        }

        /// <summary> After delay a random jewel turns into the bonus, flying in from fromWorldPos </summary>
        public void AddBonusByDelay(BonusType bonus, float delay, Vector3 fromWorldPos)
        {
            _numDelay++;
            StartCoroutine(_AddBonusByDelay(bonus, delay, fromWorldPos));
        }

        IEnumerator _AddBonusByDelay(BonusType bonus, float delay, Vector3 fromWorldPos)
        {
            yield return new WaitForSeconds(delay);
            // From here on this coroutine no longer holds the turn, so the board can complete and
            // refill while it waits below.
            _numDelay--;
            // the board has to stand full, as at the start of a level (it fills once the delay is over)
            while (haveFx || haveEmpty)
                yield return null;

            int itr = GetRandomValidJewelItr(false);
            // With no bonus-free colour jewel left, the bonus is dropped.
            if (itr < 0)
                yield break;
            var jewel = gf.GetJewel(itr);
            var fx = FxManager.GetEffectProc(jewel.gameObject);
            // The jewel flies for 0.5 s from fromWorldPos to its own place; its processor joins
            // _effects, so the turn waits for the flight.
            fx.AddEffect(new FxMove(jewel.gameObject, 0.5f) { from = fromWorldPos, to = jewel.transform.position, transitionFunction = Transitions.easeInOut });
            _effects.Add(fx);
            TurnJewelInBonus(itr, bonus, true);
            _isMove = true;
        }

        public BonusType GetRandomTwistBonus()
        {
            BonusType[] bonuses = { BonusType.HLine, BonusType.VLine, BonusType.Cross, BonusType.Bomb };
            // Each of the four bonuses has the same chance.
            return bonuses[Random.Range(0, bonuses.Length)];
        }

        /// <summary> A random colour jewel, free of locks; with canBonus it may carry a bonus </summary>
        public int GetRandomValidJewelItr(bool canBonus)
        {
            List<int> itrs = new List<int>();
            for (int itr = 0; itr < field.numCells; itr++)
            {
                var cell = field.GetCell(itr);
                if (gf.GetJewel(itr) && Algorithm.IsValidType(cell.type) && !cell.isLock && (canBonus || cell.bonus == BonusType.None))
                    itrs.Add(itr);
            }
            // -1 when no cell qualifies.
            return itrs.Count > 0 ? itrs[Random.Range(0, itrs.Count)] : -1;
        }

        public void SendEventReleaseCell(int itr)
        {
            MatchJewelEvent(itr);
        }

        /// <summary>
        /// Shuffles the colour jewels until the board has a move and no match; false when no
        /// order was found or the board still moves.
        /// </summary>
        public bool MixField()
        {
            // Refused while anything is pending, since jewels in motion would be reassigned.
            if (haveActions)
                return false;

            // Only unlocked colour jewels with an object take part; every other cell keeps its
            // content.
            List<int> itrs = new List<int>();
            for (int itr = 0; itr < field.numCells; itr++)
                if (gf.GetJewel(itr) && Algorithm.IsValidType(field.GetType(itr)) && !field.GetCell(itr).isLock)
                    itrs.Add(itr);

            // The jewel objects hold the original types and bonuses, which the loop below copies
            // into the field on every try.
            List<Jewel> jewels = itrs.ConvertAll(gf.GetJewel);
            int[] order = new int[itrs.Count];
            for (int k = 0; k < order.Length; k++)
                order[k] = k;

            // Up to 100 Fisher–Yates shuffles of the order. With cells x, y, z holding A, B, C,
            // the order [2, 0, 1] writes C's type and bonus on x, A's on y and B's on z; then the
            // result is tested.
            for (int n = 0; n < 100; n++)
            {
                for (int k = order.Length - 1; k > 0; k--)
                {
                    int r = Random.Range(0, k + 1);
                    int t = order[k];
                    order[k] = order[r];
                    order[r] = t;
                }
                for (int k = 0; k < order.Length; k++)
                {
                    field.SetType(itrs[k], jewels[order[k]].type);
                    field.SetBonus(itrs[k], jewels[order[k]].bonusType);
                }
                // A try is taken only when it leaves no ready match and at least one move.
                if (algorithm.SearchMatchAll().Count == 0 && algorithm.HaveMove())
                {
                    for (int k = 0; k < order.Length; k++)
                    {
                        // The jewel objects follow the field only now, gliding to their new cells
                        // over mixTime.
                        gf.SetJewel(itrs[k], jewels[order[k]]);
                        MoveJewel(jewels[order[k]], itrs[k], mixTime);
                    }
                    _isMove = true;
                    return true;
                }
            }

            // After 100 failed tries each jewel object is set back at its own cell.
            for (int k = 0; k < order.Length; k++)
                gf.SetJewel(itrs[k], jewels[k]);
            return false;
        }

        /// <summary> The lost board falls away </summary>
        public void SpillField()
        {
            // Stops Update, so the Algorithm no longer steps during the fall.
            _isEndGame = true;
            // Rows + 2 quad sizes downward; on an 8-row board, 10 cells.
            Vector3 down = Vector3.down * (field.rows + 2) * GameField.quadSize;
            for (int itr = 0; itr < field.numCells; itr++)
            {
                var jewel = gf.GetJewel(itr);
                if (!jewel)
                    continue;
                var fx = FxManager.GetEffectProc(jewel.gameObject);
                // An empty Effect with a random 0 to 0.3 s length staggers the start of each
                // jewel's fall.
                fx.AddEffect(new Effect(null, Random.Range(0f, 0.3f)));
                fx.AddEffect(new FxMoveTo(jewel.gameObject, 0.6f) { to = jewel.transform.localPosition + down, isLocal = true, transitionFunction = Transitions.easeIn });
                fx.AddEffect(new FxDestroy(jewel.gameObject, 0));
                // The cell lets go of its jewel at once; FxDestroy removes the object after the
                // fall.
                gf.SetJewel(itr, null);
            }
            var digger = GetComponent<DiggerLogic>();
            if (digger)
                digger.SpillField();
        }
        #endregion

        #region Algorithm events
        private void OnSwapElement(int itrFrom, int itrTo)
        {
            var from = gf.GetJewel(itrFrom);
            var to = gf.GetJewel(itrTo);
            // The objects trade cells in gf first, then each glides to its new cell over
            // swapTimeFX.
            gf.SetJewel(itrFrom, to);
            gf.SetJewel(itrTo, from);
            MoveJewel(to, itrFrom, Params.inst.swapTimeFX);
            MoveJewel(from, itrTo, Params.inst.swapTimeFX);
        }

        private void OnDestroyElement(int itr)
        {
            var jewel = gf.GetJewel(itr);
            var special = GetComponent<SpecialController>();
            // SpecialController and LadybugController get the cell even when it has no jewel
            // object.
            if (special)
                special.SpecialDestroyJewel(itr);
            var ladybug = GetComponent<LadybugController>();
            if (ladybug)
                ladybug.BugDestroyJewel(itr);
            if (!jewel)
                return;

            if (jewel.isSpecial)
                GameStatistic.SendVar(StatID.MatchSpecial);

            if (Algorithm.IsValidType(jewel.type))
                GameStatistic.SendMatchElem(jewel.type);
            GameStatistic.SendScore(scoreJewel);
            MatchJewelEvent(itr);

            gf.SetJewel(itr, null);
            var fx = FxManager.GetEffectProc(jewel.gameObject);
            // Any move under way is dropped, so the shrink starts where the jewel stands.
            fx.ClearEffects();
            fx.AddEffect(new FxScaleTo(jewel.gameObject, destroyTime) { to = Vector3.zero });
            fx.AddEffect(new FxDestroy(jewel.gameObject, 0));
            _effects.Add(fx);
        }

        private void OnFallElement(int itrFrom, int itrTo)
        {
            var jewel = gf.GetJewel(itrFrom);
            gf.SetJewel(itrFrom, null);
            gf.SetJewel(itrTo, jewel);
            if (jewel)
                FallFx(jewel, jewel.transform.localPosition, gf.IndexToWorldPoint(field.ItrToIndex(itrTo)));
            // Raised even when the source cell had no jewel object.
            FallJewelEvent(itrTo);
        }

        private void OnNewElement(int itr)
        {
            Index idx = field.ItrToIndex(itr);
            // Column 3 with top cell j = 0 gives its first new jewel j = -1, one cell above the
            // board, and the next in the same step j = -2, so they come in stacked. When the
            // column changes, the stack restarts at that column's top.
            if (_newIndex.i != idx.i)
            {
                _newIndex.i = idx.i;
                _newIndex.j = algorithm.GetTopCell(idx.i).j;
            }
            idx.j = --_newIndex.j;
            // Runs before CreateJewel, so the object is already built with the down type.
            if (jdLogic)
                jdLogic.CheckSpawn(itr);
            var jewel = gf.CreateJewel(itr);
            FallFx(jewel, gf.IndexToWorldPoint(idx), jewel.transform.localPosition);
            // The message reaches JewelDownLogic's OnNewJewel and any other receiver on the
            // object.
            SendMessage("OnNewJewel", jewel, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary> Ice, brick and backing count each hit; soil counts when it is cleared </summary>
        private void OnDamageCell(int itr, CellFlag flag)
        {
            var digger = GetComponent<DiggerLogic>();
            switch (flag)
            {
                case CellFlag.Freeze:
                case CellFlag.Freeze2:
                    GameStatistic.SendVar(StatID.MatchFreeze);
                    break;
                case CellFlag.Brick:
                case CellFlag.Brick2:
                    GameStatistic.SendVar(StatID.MatchBrick);
                    break;
                case CellFlag.Backing:
                case CellFlag.Backing2:
                    GameStatistic.SendVar(StatID.MatchUnder);
                    break;
                // Box2 sends no stat; only DiggerLogic, when present, notes the hit, while a Box
                // hit also records the cell for destruction.
                case CellFlag.Box2:
                    if (digger)
                        digger.damageIters.Add(itr);
                    break;
                case CellFlag.Box:
                    GameStatistic.SendVar(StatID.MatchBox);
                    if (digger)
                        digger.destroyIters.Add(itr);
                    break;
            }
            // The tile is redrawn for every flag, those outside the switch included.
            gf.RefreshTile(itr);
        }
        #endregion

        #region Fx
        void MoveJewel(Jewel jewel, int itr, float time)
        {
            if (!jewel)
                return;
            var fx = FxManager.GetEffectProc(jewel.gameObject);
            fx.AddEffect(new FxMoveTo(jewel.gameObject, time) { to = gf.IndexToWorldPoint(field.ItrToIndex(itr)), isLocal = true, transitionFunction = Transitions.easeInOut });
            _effects.Add(fx);
        }

        /// <summary> Falls with the acceleration of Params </summary>
        void FallFx(Jewel jewel, Vector3 from, Vector3 to)
        {
            float v0 = Params.inst.startFallAccel;
            float a = Params.inst.fallAccel;
            // Solves d = v0·t + a·t²/2 for t. With v0 = 2, a = 10 and d = 1: (√24 − 2) / 10 ≈ 0.29
            // s; a must not be zero.
            float time = (Mathf.Sqrt(v0 * v0 + 2 * a * Vector3.Distance(from, to)) - v0) / a;
            // The jewel is placed at the start first, so a new jewel appears above the board
            // before it falls.
            jewel.transform.localPosition = from;
            var fx = FxManager.GetEffectProc(jewel.gameObject);
            fx.AddEffect(new FxMove(jewel.gameObject, time) { from = from, to = to, isLocal = true, transitionFunction = Transitions.easeIn });
            _effects.Add(fx);
        }

        void PulseFx(Jewel jewel)
        {
            var fx = FxManager.GetEffectProc(jewel.gameObject);
            // A 0.3 s scale pulse from 1 toward 1.3.
            fx.AddEffect(new FxScale(jewel.gameObject, 0.3f) { from = Vector3.one, to = Vector3.one * 1.3f, transitionFunction = Transitions.sin00 });
            _effects.Add(fx);
        }

        /// <summary> Bonuses left by the last step show on their jewels </summary>
        void RefreshBonuses()
        {
            for (int itr = 0; itr < field.numCells; itr++)
            {
                var jewel = gf.GetJewel(itr);
                // Only jewels whose shown bonus differs from their cell's get the new bonus and a
                // pulse.
                if (jewel && jewel.bonusType != field.GetBonus(itr))
                {
                    jewel.bonusType = field.GetBonus(itr);
                    PulseFx(jewel);
                }
            }
        }
        #endregion
    }
}
