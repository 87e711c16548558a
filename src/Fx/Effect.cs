using UnityEngine;

namespace Fx
{
    /// <summary>
    /// One step of an EffectProc queue. With a null target it is a plain wait of `time` seconds.
    /// Settings are read when the effect starts, so they can be set after AddEffect.
    /// </summary>
    public class Effect
    {
        protected GameObject target;
        protected float time;

        /// <summary>
        /// Lets the next effect in the queue start together with this one.
        /// </summary>
        public bool isNext;
        public System.Action onComplete;
        public Transitions.TransitionFunction transitionFunction;
        public LoopType loopType;

        private float _curTime;
        private bool _isStarted;

        public Effect(GameObject target, float time)
        {
            this.target = target;
            this.time = time;
        }

        /// <summary>
        /// Advances the effect by dt seconds; true once it has ended (onComplete is left to the caller).
        /// </summary>
        public bool Update(float dt)
        {
            Start();
            _curTime += dt;

            float t = time > 0f ? _curTime / time : 1f;
            switch (loopType)
            {
                case LoopType.Loop:
                    t -= (int)t;
                    break;
                case LoopType.PingPong:
                    t %= 2f;
                    if (t > 1f) t = 2f - t;
                    break;
                default:
                    if (t >= 1f)
                    {
                        End();
                        return true;
                    }
                    break;
            }
            Apply(t);
            return false;
        }

        /// <summary>
        /// Brings the effect to its end state at once.
        /// </summary>
        public void Done()
        {
            End();
            if (onComplete != null) onComplete();
        }

        void End()
        {
            Start();
            _curTime = time;
            Apply(1f);
            OnEnd();
        }

        void Start()
        {
            if (_isStarted) return;
            _isStarted = true;
            OnStart();
        }

        void Apply(float t)
        {
            OnUpdate(transitionFunction != null ? transitionFunction(t) : t);
        }

        protected virtual void OnStart() { }
        protected virtual void OnUpdate(float t) { }
        protected virtual void OnEnd() { }

        /// <summary>
        /// Finds a descendant of parent by name, depth first.
        /// </summary>
        public static Transform FindChild(string name, Transform parent)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                if (child.name == name) return child;
                Transform found = FindChild(name, child);
                if (found != null) return found;
            }
            return null;
        }
    }
}
