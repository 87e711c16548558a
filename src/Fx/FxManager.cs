using UnityEngine;

namespace Fx
{
    /// <summary>
    /// Gives each object its EffectProc and plays the game's named effects on blank placeholder
    /// objects.
    /// </summary>
    public static class FxManager
    {
        private const float flyTime = 0.5f;

        public static EffectProc GetEffectProc(GameObject go)
        {
            EffectProc proc = go.GetComponent<EffectProc>();
            if (proc == null)
            {
                proc = go.AddComponent<EffectProc>();
            }
            return proc;
        }

        /// <summary>
        /// A "+moves" token flies from the booster (from) to the steps counter (to) with a sound.
        /// ItemManager adds the moves 0.5 s later, as the token arrives.
        /// </summary>
        public static void StepToBonus(Vector3 to, Vector3 from, string soundName)
        {
            GameObject go = CreateFx("StepToBonusFx", from);
            EffectProc ep = GetEffectProc(go);
            ep.AddEffect(new FxPlaySound(0f, soundName));
            ep.AddEffect(new FxMoveTo(go, flyTime) { to = to, transitionFunction = Transitions.easeInOut });
            ep.AddEffect(new FxDestroy(go, 0f));
            ep.UpdateEffects(0f);
        }

        /// <summary>
        /// Marks a special jewel with a child that pops in over it.
        /// </summary>
        public static void AddSpecial(Jewel jewel)
        {
            GameObject go = new GameObject("SpecialFx");
            go.transform.SetParent(jewel.transform, false);
            EffectProc ep = GetEffectProc(go);
            ep.AddEffect(new FxScale(go, 0.3f) { from = Vector3.zero, to = Vector3.one, transitionFunction = Transitions.easeInOutBack });
            ep.UpdateEffects(0f);
        }

        /// <summary>
        /// A beam from the totem's eye to the jewel; onHit is called when it arrives.
        /// </summary>
        public static void TotemLaser(int index, Vector3 from, Vector3 to, System.Action onHit)
        {
            GameObject go = CreateFx("TotemLaserFx" + index, from);
            EffectProc ep = GetEffectProc(go);
            ep.AddEffect(new FxMoveTo(go, flyTime) { to = to, onComplete = onHit });
            ep.AddEffect(new FxDestroy(go, 0f));
            ep.UpdateEffects(0f);
        }

        /// <summary>
        /// The hit that the enemy takes when a battle goal changes.
        /// </summary>
        public static void Damage()
        {
            GameObject go = CreateFx("DamageFx", Vector3.zero);
            EffectProc ep = GetEffectProc(go);
            ep.AddEffect(new FxScale(go, flyTime) { from = Vector3.one, to = Vector3.one * 1.3f, transitionFunction = Transitions.sin00 });
            ep.AddEffect(new FxDestroy(go, 0f));
            ep.UpdateEffects(0f);
        }

        /// <summary>
        /// A piece flies from the jewel (from) to the UI slot, which pops in as it arrives. The slot
        /// is active (at scale 0) from the start, so the next ShowNext takes the next slot.
        /// </summary>
        public static void PartFlyTo(GameObject uiPart, Vector3 from)
        {
            Vector3 scale = uiPart.transform.localScale;
            uiPart.transform.localScale = Vector3.zero;
            uiPart.SetActive(true);

            GameObject go = CreateFx("PartFx", from);
            EffectProc ep = GetEffectProc(go);
            ep.AddEffect(new FxMoveTo(go, flyTime) { to = uiPart.transform.position, transitionFunction = Transitions.easeInOut });
            ep.AddEffect(new FxScale(uiPart, 0.2f) { from = Vector3.zero, to = scale, transitionFunction = Transitions.easeOut });
            ep.AddEffect(new FxDestroy(go, 0f));
            ep.UpdateEffects(0f);
        }

        /// <summary>
        /// A key flies from the jewel to the totem.
        /// </summary>
        public static void KeyFlyTo(Vector3 from, Vector3 to)
        {
            GameObject go = CreateFx("KeyFx", from);
            EffectProc ep = GetEffectProc(go);
            ep.AddEffect(new FxMoveTo(go, flyTime) { to = to, transitionFunction = Transitions.easeInOut });
            ep.AddEffect(new FxDestroy(go, 0f));
            ep.UpdateEffects(0f);
        }

        static GameObject CreateFx(string name, Vector3 pos)
        {
            GameObject go = new GameObject(name);
            go.transform.position = pos;
            return go;
        }
    }
}
