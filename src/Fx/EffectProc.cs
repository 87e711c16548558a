using System.Collections.Generic;
using UnityEngine;

namespace Fx
{
    /// <summary>
    /// Plays a queue of effects on its object, one after another. An effect with isNext lets the
    /// following one run together with it.
    /// </summary>
    public class EffectProc : MonoBehaviour
    {
        /// <summary>
        /// Runs on unscaled time, so the effects play while the game is paused.
        /// </summary>
        public bool unscaled;

        private List<Effect> effects = new List<Effect>();

        public bool haveFx
        {
            get { return effects.Count > 0; }
        }

        public T AddEffect<T>(T effect) where T : Effect
        {
            effects.Add(effect);
            return effect;
        }

        // Receiver for SendMessage("AddEffect", effect).
        public void AddEffect(Effect effect)
        {
            effects.Add(effect);
        }

        public void ClearEffects()
        {
            effects.Clear();
        }

        /// <summary>
        /// Brings every queued effect to its end state at once.
        /// </summary>
        public void DoneEffects()
        {
            while (effects.Count > 0)
            {
                Effect e = effects[0];
                effects.RemoveAt(0);
                e.Done();
            }
        }

        void Update()
        {
            UpdateEffects(unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
        }

        /// <summary>
        /// Advances the running effects; UpdateEffects(0) applies their first step at once.
        /// </summary>
        public void UpdateEffects(float deltaTime)
        {
            int i = 0;
            while (i < effects.Count)
            {
                Effect e = effects[i];
                if (e.Update(deltaTime))
                {
                    // An ended effect lets the one after it start in the same step.
                    effects.Remove(e);
                    if (e.onComplete != null) e.onComplete();
                }
                else
                {
                    i++;
                    if (!e.isNext) break;
                }
            }
        }
    }
}
