using UnityEngine;

namespace Fx
{
    /// <summary>
    /// UIGravityFx with the starting velocity `force`, falling under the earth's gravity.
    /// </summary>
    public class FxGravity : UIGravityFx
    {
        public Vector2 force { set { velocity = value; } }

        public FxGravity(GameObject target, float time) : base(target, time)
        {
            gravity = new Vector2(0f, -9.81f);
        }
    }
}
