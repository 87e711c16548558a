using UnityEngine;

namespace Fx
{
    /// <summary>
    /// Scales the target from `from` to `to`.
    /// </summary>
    public class FxScale : Effect
    {
        public Vector3 from;
        public Vector3 to;

        public FxScale(GameObject target, float time) : base(target, time)
        {
        }

        protected override void OnUpdate(float t)
        {
            target.transform.localScale = from + (to - from) * t;
        }
    }
}
