// Stand-in for UnityEngine's AnimationCurve (Unity is not available here): a field type only.
using System;

namespace UnityEngine
{
	[Serializable]
	public class AnimationCurve
	{
	}
}
