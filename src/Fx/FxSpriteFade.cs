using UnityEngine;

namespace Fx
{
    /// <summary>
    /// Fades the sprites of the target and its children in (alpha 0 to 1) or out.
    /// </summary>
    public class FxSpriteFade : Effect
    {
        private bool _fadeIn;
        private SpriteRenderer[] _sprites;

        public FxSpriteFade(GameObject target, float time, bool fadeIn) : base(target, time)
        {
            _fadeIn = fadeIn;
        }

        protected override void OnStart()
        {
            _sprites = target.GetComponentsInChildren<SpriteRenderer>();
        }

        protected override void OnUpdate(float t)
        {
            foreach (var sprite in _sprites)
            {
                Color c = sprite.color;
                c.a = _fadeIn ? t : 1f - t;
                sprite.color = c;
            }
        }
    }
}
