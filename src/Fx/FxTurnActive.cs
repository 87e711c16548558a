using UnityEngine;

namespace Fx
{
    /// <summary>
    /// Turns the target on or off when it ends.
    /// </summary>
    public class FxTurnActive : Effect
    {
        private bool _active;

        public FxTurnActive(GameObject target, float time, bool active) : base(target, time)
        {
            _active = active;
        }

        protected override void OnEnd()
        {
            target.SetActive(_active);
        }
    }
}
