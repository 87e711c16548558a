using UnityEngine;

namespace Fx
{
    /// <summary>
    /// Throws the target with the starting velocity `force` and lets it fall under gravity.
    /// </summary>
    public class FxGravity : Effect
    {
        public Vector2 force;

        private static readonly Vector2 gravity = new Vector2(0f, -9.81f);
        private Vector3 _start;

        public FxGravity(GameObject target, float time) : base(target, time)
        {
        }

        protected override void OnStart()
        {
            _start = target.transform.position;
        }

        protected override void OnUpdate(float t)
        {
            float s = t * time;
            target.transform.position = _start + (Vector3)(force * s + gravity * (0.5f * s * s));
        }
    }
}
