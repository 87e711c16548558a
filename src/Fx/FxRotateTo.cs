using UnityEngine;

namespace Fx
{
    /// <summary>
    /// Turns the target from its euler angles when the effect starts to `to`.
    /// </summary>
    public class FxRotateTo : Effect
    {
        public Vector3 to;

        private Vector3 _from;

        public FxRotateTo(GameObject target, float time) : base(target, time)
        {
        }

        protected override void OnStart()
        {
            _from = target.transform.localEulerAngles;
        }

        protected override void OnUpdate(float t)
        {
            target.transform.localEulerAngles = _from + (to - _from) * t;
        }
    }
}
