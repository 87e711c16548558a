// Stand-in for UnityEngine's RectOffset (Unity is not available here).
namespace UnityEngine
{
	public class RectOffset
	{
		public int left { get; set; }
		public int right { get; set; }
		public int top { get; set; }
		public int bottom { get; set; }
	}
}
