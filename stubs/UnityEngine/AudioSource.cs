// Stand-in for Unity's AudioSource: records what plays; no sound.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;

		// every clip given to PlayOneShot, in order
		public List<AudioClip> oneShots = new List<AudioClip>();

		public void Play()
		{
		}

		public void PlayOneShot(AudioClip clip)
		{
			oneShots.Add(clip);
		}
	}
}
