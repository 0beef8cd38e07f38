// Stand-in for the utility library Lidgren.Core, which is not served anywhere: written from its
// callers in SettingsData. The hashing itself is System.IO.Hashing's XxHash64.
using System;
using System.Buffers.Binary;
using System.IO.Hashing;
using System.Runtime.InteropServices;

namespace Lidgren.Core
{
	/// <summary>
	/// Hashes a sequence of values; equal sequences give equal results.
	/// </summary>
	public class Hasher
	{
		private readonly XxHash64 m_hash = new XxHash64();

		public void Add(bool value)
		{
			Add(value ? (byte)1 : (byte)0);
		}

		public void Add(byte value)
		{
			m_hash.Append(new ReadOnlySpan<byte>(in value));
		}

		public void Add(int value)
		{
			Span<byte> bytes = stackalloc byte[4];
			BinaryPrimitives.WriteInt32LittleEndian(bytes, value);
			m_hash.Append(bytes);
		}

		public void Add(ReadOnlySpan<char> value)
		{
			m_hash.Append(MemoryMarshal.AsBytes(value));
		}

		public ulong Finalize64()
		{
			return m_hash.GetCurrentHashAsUInt64();
		}
	}
}
