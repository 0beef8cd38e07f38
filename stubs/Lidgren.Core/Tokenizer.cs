// Stand-in for the utility library Lidgren.Core, which is not served anywhere: written from its
// callers in SettingsData.
using System;

namespace Lidgren.Core
{
	/// <summary>
	/// Splits a span into the pieces between delimiters, front to back.
	/// </summary>
	public ref struct Tokenizer<T> where T : IEquatable<T>
	{
		private ReadOnlySpan<T> m_remaining;

		public Tokenizer(ReadOnlySpan<T> data)
		{
			m_remaining = data;
		}

		/// <summary>
		/// Returns the next non-empty piece, or an empty span once the data is used up.
		/// </summary>
		public ReadOnlySpan<T> NextSkipEmpty(T delimiter)
		{
			while (m_remaining.Length > 0)
			{
				int idx = m_remaining.IndexOf(delimiter);
				ReadOnlySpan<T> piece;
				if (idx == -1)
				{
					piece = m_remaining;
					m_remaining = ReadOnlySpan<T>.Empty;
				}
				else
				{
					piece = m_remaining.Slice(0, idx);
					m_remaining = m_remaining.Slice(idx + 1);
				}
				if (piece.Length > 0)
					return piece;
			}
			return ReadOnlySpan<T>.Empty;
		}
	}
}
