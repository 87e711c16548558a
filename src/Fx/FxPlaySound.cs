namespace Fx
{
    /// <summary>
    /// Plays a sound by clip name, then waits `time`.
    /// </summary>
    public class FxPlaySound : Effect
    {
        private string _soundName;

        public FxPlaySound(float time, string soundName) : base(null, time)
        {
            _soundName = soundName;
        }

        protected override void OnStart()
        {
            Sounds.inst.Play(_soundName);
        }
    }
}
