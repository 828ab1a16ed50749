/*
 * Declares sequential-layout structs that mirror the CryptoAPI key-provider info record and the
 * header of a PUBLICKEYBLOB, so they can be marshalled to and from native memory.
 */
using System;
using System.Runtime.InteropServices;

namespace Decode
{

	// Structures

	[StructLayout(LayoutKind.Sequential)]
	public struct CRYPT_KEY_PROV_INFO
	{
		[MarshalAs(UnmanagedType.LPWStr)]
		public string ContainerName;

		[MarshalAs(UnmanagedType.LPWStr)]
		public string ProvName;
		public uint   ProvType;
		public uint   Flags;
		public uint   ProvParam;
		public System.IntPtr   rgProvParam;
		public uint   KeySpec;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct PUBKEYBLOBHEADERS
	{
		/// <summary>
		/// The fields are byte, byte, short and four uints, so the header packs into 20 bytes with
		/// no padding.
		/// </summary>
		public byte    bType;
		public byte    bVersion;
		public short   reserved;
		public uint    aiKeyAlg;
		public uint    magic;
		public uint    bitlen;
		public uint    pubexp;
	}
}
