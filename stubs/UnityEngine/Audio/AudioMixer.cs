// Stand-in for Unity's AudioMixer: no sound.
namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		public bool SetFloat(string name, float value)
		{
			return true;
		}
	}
}
