// Stand-in for Unity's Mesh: keeps the arrays set on it.
namespace UnityEngine
{
	public class Mesh : Object
	{
		public Vector3[] vertices;
		public Vector2[] uv;
		public int[] triangles;
	}
}
