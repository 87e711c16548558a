// Stand-in for Unity's AudioClip: a name and a length, no samples.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		// placeholder length unless made with Create
		public float length { get; private set; } = 1f;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}
}
