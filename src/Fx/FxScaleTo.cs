using UnityEngine;

namespace Fx
{
    /// <summary>
    /// Scales the target from its scale when the effect starts to `to`.
    /// </summary>
    public class FxScaleTo : Effect
    {
        public Vector3 to;

        private Vector3 _from;

        public FxScaleTo(GameObject target, float time) : base(target, time)
        {
        }

        protected override void OnStart()
        {
            _from = target.transform.localScale;
        }

        protected override void OnUpdate(float t)
        {
            target.transform.localScale = _from + (to - _from) * t;
        }
    }
}
