// Stand-in for DamienG's Crc32 HashAlgorithm: hands on to System.IO.Hashing.Crc32; the hash is the CRC-32 in big-endian byte order.
using System;
using System.Buffers.Binary;

namespace DamienG.Security.Cryptography
{
	public class Crc32 : System.Security.Cryptography.HashAlgorithm
	{
		System.IO.Hashing.Crc32 m_crc = new System.IO.Hashing.Crc32();

		public Crc32() { HashSizeValue = 32; }

		public override void Initialize() { m_crc.Reset(); }

		protected override void HashCore(byte[] array, int ibStart, int cbSize) { m_crc.Append(new ReadOnlySpan<byte>(array, ibStart, cbSize)); }

		protected override byte[] HashFinal()
		{
			byte[] hash = new byte[4];
			BinaryPrimitives.WriteUInt32BigEndian(hash, m_crc.GetCurrentHashAsUInt32());
			return hash;
		}
	}
}
