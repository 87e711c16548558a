using UnityEngine;

namespace Fx
{
    /// <summary>
    /// Changes the volume of the AudioSource on the target or its children from `from` to `to`.
    /// </summary>
    public class FxAudioVolume : Effect
    {
        public float from;
        public float to;

        private AudioSource _source;

        public FxAudioVolume(GameObject target, float time) : base(target, time)
        {
        }

        protected override void OnStart()
        {
            _source = target.GetComponentInChildren<AudioSource>(true);
        }

        protected override void OnUpdate(float t)
        {
            _source.volume = from + (to - from) * t;
        }
    }
}
