// Stand-in for the utility library Lidgren.Core, which is not served anywhere: written from its
// callers in SettingsData.
using System;

namespace Lidgren.Core
{
	public static class MathUtils
	{
		public static float Clamp(float value, float min, float max)
		{
			return Math.Clamp(value, min, max);
		}
	}
}
