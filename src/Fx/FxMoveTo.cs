using UnityEngine;

namespace Fx
{
    /// <summary>
    /// Moves the target from where it is when the effect starts to `to`.
    /// </summary>
    public class FxMoveTo : Effect
    {
        public Vector3 to;
        public bool isLocal;

        private Vector3 _from;

        public FxMoveTo(GameObject target, float time) : base(target, time)
        {
        }

        protected override void OnStart()
        {
            _from = isLocal ? target.transform.localPosition : target.transform.position;
        }

        protected override void OnUpdate(float t)
        {
            Vector3 pos = _from + (to - _from) * t;
            if (isLocal)
                target.transform.localPosition = pos;
            else
                target.transform.position = pos;
        }
    }
}
