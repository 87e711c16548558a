// Stand-in for UnityEngine's Bounds (Unity is not available here).
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Bounds
	{
		[SerializeField] Vector3 m_Center;
		[SerializeField] Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size) { m_Center = center; m_Extents = size * 0.5f; }

		public Vector3 min { get { return m_Center - m_Extents; } }
		public Vector3 max { get { return m_Center + m_Extents; } }
	}
}
