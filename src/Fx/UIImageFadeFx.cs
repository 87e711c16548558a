using UnityEngine;
using UnityEngine.UI;

namespace Fx
{
    /// <summary>
    /// Fades the target's Image between alphaMin and alphaMax: up with fadeIn, down without.
    /// </summary>
    public class UIImageFadeFx : Effect
    {
        public float alphaMin = 0f;
        public float alphaMax = 1f;
        public bool fadeIn;

        private Image _image;

        public UIImageFadeFx(GameObject target, float time) : base(target, time)
        {
        }

        protected override void OnStart()
        {
            _image = target.GetComponent<Image>();
        }

        protected override void OnUpdate(float t)
        {
            Color c = _image.color;
            c.a = fadeIn ? alphaMin + (alphaMax - alphaMin) * t : alphaMax - (alphaMax - alphaMin) * t;
            _image.color = c;
        }
    }
}
