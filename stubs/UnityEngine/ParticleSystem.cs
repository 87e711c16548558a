// Stand-in for Unity's ParticleSystem: no particles, only the time it stays alive.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		// every system emits for this long
		const float duration = 1f;

		public bool playOnAwake = true;
		public float startDelay;

		bool _started;
		bool _playing;
		float _playTime;

		// set to play on awake, an active system starts the first time it is looked at
		void PlayOnAwake()
		{
			if (!_started && playOnAwake && gameObject.activeInHierarchy)
				Play();
		}

		public bool isPlaying
		{
			get { PlayOnAwake(); return _playing && Time.time < _playTime + startDelay + duration; }
		}

		public void Play()
		{
			_started = true;
			_playing = true;
			_playTime = Time.time;
		}

		public bool IsAlive(bool withChildren)
		{
			if (!withChildren)
				return isPlaying;
			foreach (var ps in GetComponentsInChildren<ParticleSystem>())
				if (ps.isPlaying)
					return true;
			return false;
		}
	}
}
