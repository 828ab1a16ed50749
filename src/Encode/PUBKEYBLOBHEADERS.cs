/*
 * Declares the encoding side's copy of the public-key blob header, laid out field for field like
 * the decoding one.
 */
using System.Runtime.InteropServices;

namespace Encode
{
	[StructLayout(LayoutKind.Sequential)]
	public struct PUBKEYBLOBHEADERS
	{
		public byte    bType;
		public byte    bVersion;
		public short   reserved;
		public uint    aiKeyAlg;
		public uint    magic;
		public uint    bitlen;
		public uint    pubexp;
	}
}
