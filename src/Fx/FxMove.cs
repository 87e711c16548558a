/*
 * Moves a transform in a straight line between two fixed points, in world or local space. The
 * transform is looked up once, when the effect starts.
 */
using UnityEngine;

namespace Fx
{
    /// <summary>
    /// Moves the target, or its descendant named targetName, from `from` to `to`.
    /// </summary>
    public class FxMove : Effect
    {
        public Vector3 from;
        public Vector3 to;
        public bool isLocal;
        public string targetName;

        private Transform _tr;

        public FxMove(GameObject target, float time) : base(target, time)
        {
        }

        protected override void OnStart()
        {
            // An empty targetName moves the target itself. Otherwise it moves the first descendant
            // with that name, found depth first, and a missing one leaves _tr null.
            _tr = string.IsNullOrEmpty(targetName) ? target.transform : FindChild(targetName, target.transform);
        }

        protected override void OnUpdate(float t)
        {
            Vector3 pos = from + (to - from) * t;
            if (isLocal)
                _tr.localPosition = pos;
            else
                _tr.position = pos;
        }
    }
}
