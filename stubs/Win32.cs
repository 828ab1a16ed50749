// Stand-in for crypt32.dll's CryptDecodeObject (Windows only, not on this machine), for the one
// structure Encode.EncryptTo asks for: RSA_CSP_PUBLICKEYBLOB. It decodes the certificate's DER
// RSAPublicKey (SEQUENCE of modulus and exponent) into the CryptoAPI public key blob that
// PUBKEYBLOBHEADERS describes, followed by the modulus in little-endian order.
using System;

namespace Encode
{
    public static class Win32
    {
        public static bool CryptDecodeObject(uint dwCertEncodingType, uint lpszStructType, byte[] pbEncoded, uint cbEncoded, uint dwFlags, byte[] pvStructInfo, ref uint pcbStructInfo)
        {
            byte[] modulus, exponent;
            try
            {
                int pos = 0;
                if (pbEncoded[pos++] != 0x30) return false;
                ReadLength(pbEncoded, ref pos);
                modulus = ReadInteger(pbEncoded, ref pos);
                exponent = ReadInteger(pbEncoded, ref pos);
            }
            catch (IndexOutOfRangeException)
            {
                return false;
            }
            if (exponent.Length > 4) return false;

            uint size = (uint)(20 + modulus.Length);
            if (pvStructInfo == null)
            {
                pcbStructInfo = size;
                return true;
            }
            if (pvStructInfo.Length < size) return false;

            uint pubexp = 0;
            foreach (byte b in exponent) pubexp = (pubexp << 8) | b;

            pvStructInfo[0] = 0x06;   // PUBLICKEYBLOB
            pvStructInfo[1] = 0x02;   // CUR_BLOB_VERSION
            BitConverter.GetBytes((ushort)0).CopyTo(pvStructInfo, 2);
            BitConverter.GetBytes((uint)0xA400).CopyTo(pvStructInfo, 4);      // CALG_RSA_KEYX
            BitConverter.GetBytes((uint)0x31415352).CopyTo(pvStructInfo, 8);  // "RSA1"
            BitConverter.GetBytes((uint)(modulus.Length * 8)).CopyTo(pvStructInfo, 12);
            BitConverter.GetBytes(pubexp).CopyTo(pvStructInfo, 16);
            for (int i = 0; i < modulus.Length; i++) pvStructInfo[20 + i] = modulus[modulus.Length - 1 - i];
            pcbStructInfo = size;
            return true;
        }

        private static int ReadLength(byte[] der, ref int pos)
        {
            int len = der[pos++];
            if (len < 0x80) return len;
            int n = len & 0x7F;
            len = 0;
            for (int i = 0; i < n; i++) len = (len << 8) | der[pos++];
            return len;
        }

        /// <summary>
        /// An INTEGER without the leading zero byte that DER adds to keep it positive.
        /// </summary>
        private static byte[] ReadInteger(byte[] der, ref int pos)
        {
            if (der[pos++] != 0x02) throw new IndexOutOfRangeException();
            int len = ReadLength(der, ref pos);
            int start = pos;
            pos += len;
            while (len > 1 && der[start] == 0) { start++; len--; }
            byte[] value = new byte[len];
            Array.Copy(der, start, value, 0, len);
            return value;
        }
    }
}
