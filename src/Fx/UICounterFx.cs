/*
 * Animates a Text label counting from the number it shows to a target value.
 */
using UnityEngine.UI;

namespace Fx
{
    /// <summary>
    /// Counts a Text's number from what it shows to `value`.
    /// </summary>
    public class UICounterFx : Effect
    {
        private Text _label;
        private int _value;
        private int _from;

        public UICounterFx(Text label, float time, int value) : base(label.gameObject, time)
        {
            _label = label;
            _value = value;
        }

        protected override void OnStart()
        {
            // Text that is not an integer leaves _from at 0, so the count starts from zero.
            int.TryParse(_label.text, out _from);
        }

        protected override void OnUpdate(float t)
        {
            // The cast truncates: counting from 0 to 10, t = 0.55 gives 5.5, which shows as 5.
            _label.text = ((int)(_from + (_value - _from) * t)).ToString();
        }
    }
}
