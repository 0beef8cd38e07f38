// Stand-in for the utility library Lidgren.Core, which is not served anywhere: written from its
// callers in SettingsData.
using System;

namespace Lidgren.Core
{
	public static class HashExtensions
	{
		/// <summary>
		/// 32-bit FNV-1a over the lower-cased characters, each whole char XORed in.
		/// </summary>
		public static uint FNV1aLower(this ReadOnlySpan<char> str)
		{
			uint hash = 2166136261;
			foreach (var c in str)
			{
				hash ^= char.ToLowerInvariant(c);
				hash *= 16777619;
			}
			return hash;
		}
	}
}
