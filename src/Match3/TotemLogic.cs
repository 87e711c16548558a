/*
 * Runs the totem mode. After a player step that made at least one combo, once all actions
 * complete, a random totem's eyes fire a laser at a random valid jewel. An action added to the
 * logic keeps the turn open until the laser's callback, Damage, applies that totem's effect.
 */
using Match3;
using UnityEngine;

namespace Match3
{
    public class TotemLogic : MonoBehaviour
    {
        Match3Logic logic;
        UITotemLogic ui;
        bool _canStep;
        CompleteAction stepAction;

        int selectItr = -1;
        int curTotem = -1;

        private void Awake()
        {
            Spawner.inst.assets.SwapData("Jewel7","JewelKey");
            ChangeIcon();
            logic = GetComponent<Match3Logic>();
            // One action object is reused for every strike; it holds the turn open until Damage
            // marks it complete, or at once when no totem is left.
            stepAction = new CompleteAction(null);
        }

        private void Start()
        {
            ui = FindObjectOfType<UITotemLogic>();
            logic.jdLogic.OnDownEvent += OnDownJewel;
            logic.CompleteAllActionEvent.AddListener(OnCompleteAllActionHandler, 40);
            logic.OnStepEvent += OnStepHandler;
            logic.isDynamic = false;
        }

        void OnDestroy()
        {
            ChangeIcon();
        }

        void ChangeIcon()
        {
            if (GameController.inst)
            {
                var assets = GameController.inst.GetComponent<Assets>();
                if (assets)
                    assets.SwapData("TotemIcon", "t_downElem");
            }

        }

        /// <summary>
        /// Each jewel passed by the down event hides a UI marker at its position.
        /// </summary>
        void OnDownJewel(Jewel jewel)
        {
            ui.HideNext(jewel.transform.position);
        }

        void EndGame()
        {
            // The handler checks enabled, so turning it off here or in Pause stops strikes.
            enabled = false;
        }

        void Pause(bool pause)
        {
            enabled = !pause;
        }

        void ResumeGame()
        {
            enabled = true;
        }

        void OnStepHandler()
        {
            _canStep = true;
        }

        void OnCompleteAllActionHandler()
        {
            if (enabled && _canStep && logic.gf.analize.comboCount > 0)
            {
                // The reused action still reads as complete from the last strike, so it is reset
                // before being added.
                stepAction.isComplete = false;
                logic.AddAction(stepAction);
                // The flag passed is true only when the step made exactly one combo.
                selectItr = logic.GetRandomValidJewelItr(logic.gf.analize.comboCount == 1);
                curTotem = ui.GetRandomEyes();
                // When no totem is available, there is no strike and the action is completed at once.
                if (curTotem != -1)
                {
                    var eyesPosition = ui.GetEyesPosition(curTotem);
                    var jewelPosition = logic.gf.GetJewel(selectItr).transform.position;
                    Fx.FxManager.TotemLaser(curTotem, eyesPosition, jewelPosition, Damage);
                    GameSfx.TotemStep();
                }
                else
                    stepAction.isComplete = true;

                // Cleared so that one step gives at most one strike.
                _canStep = false;
            }
        }

        void Damage()
        {
            stepAction.isComplete = true;
            // Totem 0 destroys the jewel after 0.2, totem 1 adds a Freeze tile to its cell, and
            // totem 2 calls TurnJewelToJewel with 9. Any other number changes nothing, yet the
            // cell release event is still sent.
            switch (curTotem)
            {
                case 0:
                    logic.DestroyJewel(selectItr,0.2f);
                    break;
                case 1:
                    logic.gf.AddTile(selectItr, CellFlag.Freeze);
                    break;
                case 2:
                    logic.TurnJewelToJewel(selectItr, 9);
                    break;
            }
            logic.SendEventReleaseCell(selectItr);

        }

    }
}
