// Stand-in for Unity's AudioSource: records what plays; no sound.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public bool mute;

		// every clip given to PlayOneShot, in order
		public List<AudioClip> oneShots = new List<AudioClip>();

		bool _playing;
		float _startTime;

		// a clip plays for its length (real time, as sound ignores timeScale), or until stopped when looping
		public bool isPlaying
		{
			get { return _playing && clip != null && (loop || Time.unscaledTime - _startTime < clip.length); }
		}

		public void Play()
		{
			_playing = true;
			_startTime = Time.unscaledTime;
		}

		public void PlayOneShot(AudioClip clip)
		{
			oneShots.Add(clip);
		}

		public void Stop()
		{
			_playing = false;
		}

		public void Pause()
		{
			_playing = false;
		}
	}
}
