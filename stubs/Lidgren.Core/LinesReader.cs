// Stand-in for the utility library Lidgren.Core, which is not served anywhere: written from its
// callers in SettingsData. The reading itself is StreamReader's.
using System;
using System.IO;

namespace Lidgren.Core
{
	/// <summary>
	/// Reads UTF-8 text from a stream line by line.
	/// </summary>
	public sealed class LinesReader : IDisposable
	{
		private readonly StreamReader m_reader;

		public LinesReader(Stream stream)
		{
			m_reader = new StreamReader(stream);
		}

		/// <summary>
		/// False at the end of the stream.
		/// </summary>
		public bool ReadLine(out ReadOnlySpan<char> line)
		{
			var str = m_reader.ReadLine();
			line = str.AsSpan();
			return str != null;
		}

		public void Dispose()
		{
			m_reader.Dispose();
		}
	}
}
