// Stand-in for UnityEngine's Random (Unity is not available here).
using System;

namespace UnityEngine
{
	public static class Random
	{
		// xorshift128, seeded the way Unity seeds it
		[Serializable]
		public struct State
		{
			[SerializeField] internal uint s0, s1, s2, s3;
		}

		static State _state = Seeded(Environment.TickCount);

		static State Seeded(int seed)
		{
			var st = new State();
			st.s0 = (uint)seed;
			st.s1 = st.s0 * 1812433253u + 1u;
			st.s2 = st.s1 * 1812433253u + 1u;
			st.s3 = st.s2 * 1812433253u + 1u;
			return st;
		}

		static uint Next()
		{
			uint t = _state.s0 ^ (_state.s0 << 11);
			_state.s0 = _state.s1; _state.s1 = _state.s2; _state.s2 = _state.s3;
			_state.s3 = _state.s3 ^ (_state.s3 >> 19) ^ t ^ (t >> 8);
			return _state.s3;
		}

		public static State state { get { return _state; } set { _state = value; } }

		public static void InitState(int seed) { _state = Seeded(seed); }

		// 0..1, both ends included
		public static float value { get { return (Next() & 0x7FFFFF) / 8388607f; } }

		// min and max included
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// max excluded; min when max == min
		public static int Range(int min, int max)
		{
			if (min < max) return min + (int)(Next() % (uint)(max - min));
			if (min > max) return min - (int)(Next() % (uint)(min - max));
			return min;
		}
	}
}
