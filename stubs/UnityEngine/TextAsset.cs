// Stand-in for UnityEngine's TextAsset (Unity is not available here).
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] _bytes;

		public TextAsset(string text) { _bytes = Encoding.UTF8.GetBytes(text); }
		internal TextAsset(byte[] bytes) { _bytes = bytes; }

		public byte[] bytes { get { return _bytes; } }
		// UTF-8, a byte order mark dropped
		public string text { get { return Encoding.UTF8.GetString(_bytes).TrimStart('\uFEFF'); } }

		public override string ToString() { return text; }
	}
}
