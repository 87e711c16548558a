// Stand-in for UnityEngine's TextAsset (Unity is not available here).
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] _bytes;

		internal TextAsset(byte[] bytes) { _bytes = bytes; }

		// UTF-8, a byte order mark dropped
		public string text { get { return Encoding.UTF8.GetString(_bytes).TrimStart('\uFEFF'); } }

		public override string ToString() { return text; }
	}
}
