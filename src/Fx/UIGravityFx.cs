using UnityEngine;

namespace Fx
{
    /// <summary>
    /// Throws a UI object with `velocity` and pulls it with `gravity`.
    /// </summary>
    public class UIGravityFx : Effect
    {
        public Vector2 velocity;
        public Vector2 gravity;

        private Vector3 _start;

        public UIGravityFx(GameObject target, float time) : base(target, time)
        {
        }

        protected override void OnStart()
        {
            _start = target.transform.position;
        }

        protected override void OnUpdate(float t)
        {
            float s = t * time;
            target.transform.position = _start + (Vector3)(velocity * s + gravity * (0.5f * s * s));
        }
    }
}
