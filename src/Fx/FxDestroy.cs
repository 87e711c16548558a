using UnityEngine;

namespace Fx
{
    /// <summary>
    /// Destroys the target when it ends.
    /// </summary>
    public class FxDestroy : Effect
    {
        public FxDestroy(GameObject target, float time) : base(target, time)
        {
        }

        protected override void OnEnd()
        {
            Object.Destroy(target);
        }
    }
}
