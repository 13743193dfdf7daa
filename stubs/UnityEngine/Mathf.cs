// Stand-in for UnityEngine.Mathf (Unity 4 API): float maths.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public static float Abs(float f)
		{
			return Math.Abs(f);
		}
	}
}
