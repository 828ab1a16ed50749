/*
 * Builds an encrypted, signed package from a text file for a recipient certificate. A caller loads
 * the recipient certificate and passes it to GetCertPublicKey, which fills the public modulus,
 * exponent and key size fields. Only then does it call TripleDESEncrypt, which reads those fields.
 * TripleDESEncrypt writes, in this order, the RSA-encrypted Triple DES key, the RSA-encrypted IV,
 * a five-digit signature length followed by the CAPICOM signature from SignFile, and finally the
 * Triple DES ciphertext of the input. Failures come back as false or null returns, with message
 * boxes for certificate and file-write problems.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;


using CAPICOM;

namespace Encode
{
	/// <summary>
	/// Holds the recipient key material between GetCertPublicKey and TripleDESEncrypt, so one
	/// instance serves one recipient at a time.
	/// </summary>
	public class EncryptTo
	{
		private const uint CERT_SYSTEM_STORE_CURRENT_USER = 0x00010000;
		private const uint CERT_STORE_READONLY_FLAG = 0x00008000;
		private const uint CERT_STORE_OPEN_EXISTING_FLAG = 0x00004000;
		private const uint CERT_FIND_SUBJECT_STR = 0x00080007;
        /// <summary>
        /// Static field initialized from the two const encodings below; consts are compile-time
        /// values, so their later declaration does not affect the result.
        /// </summary>
        private static uint ENCODING_TYPE = X509_ASN_ENCODING | PKCS_7_ASN_ENCODING;
        private const uint X509_ASN_ENCODING = 0x00000001;
        private const uint PKCS_7_ASN_ENCODING = 0x00010000;
        private const uint RSA_CSP_PUBLICKEYBLOB = (19);

        private const int AT_KEYEXCHANGE = 1;
        private const int AT_SIGNATURE = 2;

        public X509Certificate recipcert = null;
        /// <summary>
        /// Big-endian modulus and exponent in the form RSAParameters expects; the modulus stays
        /// null until GetCertPublicKey succeeds, and TripleDESEncrypt then returns false.
        /// </summary>
        public byte[] certkeymodulus = null;
        public byte[] certkeyexponent = null;
        public uint certkeysize = 0;
        /// <summary>
        /// Last signature string produced by SignFile, kept in the instance after the call.
        /// </summary>
        private string digPotpis;

        public X509Certificate GetRecipientStoreCert(string cerFile)
        {
            return System.Security.Cryptography.X509Certificates.X509Certificate.CreateFromCertFile(cerFile);
        }

        /// <summary>
        /// Tries the file as a binary certificate first; on CryptographicException it reads it as
        /// text, removes the PEM header and footer and decodes the remaining Base64, whose line
        /// breaks the decoder ignores. Returns null when both readings fail.
        /// </summary>
        public X509Certificate GetRecipientFileCert(string certfile)
        {
            X509Certificate recip = null;
            try
            {
                recip = System.Security.Cryptography.X509Certificates.X509Certificate.CreateFromCertFile(certfile);
            }
            catch (CryptographicException)
            {
                StreamReader s = File.OpenText(certfile);
                String inStr = s.ReadToEnd();
                s.Close();
                StringBuilder encStr = new StringBuilder(inStr);
                encStr.Replace("-----BEGIN CERTIFICATE-----", "");
                encStr.Replace("-----END CERTIFICATE-----", "");
                try
                {
                    byte[] bStr = Convert.FromBase64String(encStr.ToString());
                    recip = new X509Certificate(bStr);
                }
                catch (FormatException)
                {
                }
                catch (CryptographicException)
                {
                }
            }
            return recip;
        }

        public bool GetCertPublicKey(X509Certificate cert)
        {
            byte[] buff;
            byte[] pk = cert.GetPublicKey();
            uint nSize = 0;

            // Two-call pattern: the first call with a null buffer only reports the needed size in
            // nSize, and the second fills buff with the CryptoAPI public key blob.
            if (Win32.CryptDecodeObject(ENCODING_TYPE, RSA_CSP_PUBLICKEYBLOB, pk, (uint)pk.Length, 0, null, ref nSize))
            {
                buff = new byte[nSize];
                if (Win32.CryptDecodeObject(ENCODING_TYPE, RSA_CSP_PUBLICKEYBLOB, pk, (uint)pk.Length, 0, buff, ref nSize))
                {
                }
            }
            else return false;

            // The blob starts with a fixed header, whose fields include the bit length and public
            // exponent, followed by the modulus in little-endian order; the header bytes are
            // copied into unmanaged memory so they can be marshalled into the struct.
            PUBKEYBLOBHEADERS blobheaders = new PUBKEYBLOBHEADERS();

            int nsize = Marshal.SizeOf(blobheaders);
            IntPtr pdwblob = Marshal.AllocHGlobal(nsize);
            Marshal.Copy(buff, 0, pdwblob, nsize);
            blobheaders = (PUBKEYBLOBHEADERS)Marshal.PtrToStructure(pdwblob, typeof(PUBKEYBLOBHEADERS));
            Marshal.FreeHGlobal(pdwblob);

            certkeysize = blobheaders.bitlen;
            // On a little-endian machine, reversing turns the exponent's bytes into big-endian
            // order, so 65537 becomes 00 01 00 01.
            byte[] pubexp = BitConverter.GetBytes(blobheaders.pubexp);
            Array.Reverse(pubexp);
            certkeyexponent = pubexp;
            // Example: a 2048-bit key gives len 256, so bytes nsize through nsize+255 of buff are
            // taken as the modulus and reversed to big-endian.
            int len = (int)blobheaders.bitlen / 8;
            byte[] publickey = new byte[len];
            try
            {
                // Array.Copy throws if buff is shorter than the header plus len, and that is
                // reported as false.
                Array.Copy(buff, nsize, publickey, 0, len);
                Array.Reverse(publickey);
                certkeymodulus = publickey;
            }
            catch (Exception)
            {
                
                return false;
            }
            return true;
        }
        /// <summary>
        /// content is the input path and encContent the output path, which is recreated; pd
        /// receives progress phase messages. Returns false when either RSA encryption fails, when
        /// signing fails or on any exception, and the output may then hold only the parts written
        /// so far.
        /// </summary>
        public bool TripleDESEncrypt(String content, string encContent, string pfxFile, string pfxPassword, WindowsApplication1.Progres pd)
        {
            
            FileStream fileIn = new FileStream(content, FileMode.Open, FileAccess.Read);
            byte[] buffer = new byte[1000];

            try
            {
                // A new provider generates a random key and IV; both are stored RSA-encrypted, so
                // recovering them needs the recipient's private key.
                TripleDESCryptoServiceProvider desProvider = new TripleDESCryptoServiceProvider();

                pd.faza("..........",2);

                // Clone passes copies, so the stored fields are not shared with the imported RSA
                // parameters.
                byte[] keyenc = DoRSAEncrypt(desProvider.Key, (byte[])certkeymodulus.Clone(), (byte[])certkeyexponent.Clone());
                if (keyenc == null) return false;
                // CreateFileBytes deletes any old file, so the encrypted key is always the first
                // block; its length equals the modulus size, for example 128 bytes for a 1024-bit
                // key.
                CreateFileBytes(encContent, keyenc, keyenc.Length);


                pd.faza("..........", 2);

                keyenc = DoRSAEncrypt(desProvider.IV, (byte[])certkeymodulus.Clone(), (byte[])certkeyexponent.Clone());
                if (keyenc == null) return false;

                AppendFileBytes(encContent, keyenc, keyenc.Length);
                pd.faza("Потпишување со дигитален потпис", 2);
                // The signature covers the plaintext decoded as code page 1251 text, not the
                // ciphertext.
                string tekst = readfile(content);

                if (SignFile(tekst, encContent, pfxFile, pfxPassword))
                {
                    // Opened in Append mode after SignFile has written its block, so the
                    // ciphertext comes last; disposing the CryptoStream writes the final padded
                    // block.
                    using (FileStream fileOut = new FileStream(encContent, FileMode.Append, FileAccess.Write))
                    using (CryptoStream csEnc = new CryptoStream(fileOut, desProvider.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        int nbytes;
                        pd.faza("Енкриција на содржината", 2);
                        while ((nbytes = fileIn.Read(buffer, 0, buffer.Length)) > 0)
                            csEnc.Write(buffer, 0, nbytes);
                    }
                    return true;
                }
                else return false;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                // The input stream is closed on every path, including the early false returns.
                fileIn.Close();
            }
        }

        /// <summary>
        /// Builds a public-only RSA key from the big-endian modulus and exponent and encrypts
        /// keydata with PKCS#1 v1.5 padding, selected by the false flag. Returns null on null input
        /// or on a CryptographicException, for example when keydata is too long for the key.
        /// </summary>
        public byte[] DoRSAEncrypt(byte[] keydata, byte[] modulus, byte[] exponent)
        {
            if (keydata == null || modulus == null || exponent == null) return null;
            byte[] rslt = null;

            try
            {
                RSAParameters rsaParam = new RSAParameters();
                rsaParam.Modulus = modulus;
                rsaParam.Exponent = exponent;
                RSACryptoServiceProvider rsafmtr = new RSACryptoServiceProvider();
                rsafmtr.ImportParameters(rsaParam);               
                rslt = rsafmtr.Encrypt(keydata, false);
            }
            catch (CryptographicException)
            {
                return null;
            }

            return rslt;
        }

        /// <summary>
        /// Loads the signing certificate from the PFX and checks that the 13 characters after CN=
        /// in its subject equal Form1.gethdr20. It then appends the signature block to encContent.
        /// Shows a message box and returns false when loading fails or the two numbers differ.
        /// </summary>
        private bool SignFile(string tekst,string encContent, string pfxFile, string pfxPassword)
        {
            SignedData signer = new SignedDataClass();
            Signer signerId = new SignerClass();
            ICertificate2 CertToSign = new CertificateClass();
            try
            {
                CertToSign.Load(pfxFile, pfxPassword,
                      CAPICOM_KEY_STORAGE_FLAG.CAPICOM_KEY_STORAGE_DEFAULT,
                                CAPICOM_KEY_LOCATION.CAPICOM_CURRENT_USER_KEY);
            }
            catch (Exception)
            {
                MessageBox.Show("Неможе да се вчита сертификатот. Проверете ја валидноста на лозинката или на сертификатото", "SELSANEX", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            string subj = CertToSign.SubjectName;
            int pos = subj.IndexOf("CN=");
            // Example: subject "CN=1234567890123, O=X" gives pos 0 and dpcert "1234567890123".
            string dpcert = subj.Substring(pos + 3, 13);
            if (WindowsApplication1.Form1.gethdr20() != dpcert)
            {
                MessageBox.Show("Внесениот даночен број:" + WindowsApplication1.Form1.gethdr20() + " не одговара со даночниот број во сертификатото:" + dpcert + ". Инсталирајте нов сертификат или поправете го даночниот број.", "SELSANEX", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

                signerId.Certificate = CertToSign;
                signer.Content = tekst;
                // The true argument requests a detached signature, so the signed text itself is
                // not embedded in the result.
                digPotpis = signer.Sign(signerId, true, CAPICOM_ENCODING_TYPE.CAPICOM_ENCODE_ANY);
                using (FileStream fileOut = new FileStream(encContent, FileMode.Append, FileAccess.Write))
                {
                    byte[] potpis = Encoding.GetEncoding(1251).GetBytes(digPotpis);
                    // The length prefix is the byte count as five zero-padded digits: a 1500-byte
                    // signature is written as "01500", so a reader takes five bytes, then that
                    // many signature bytes.
                    byte[] dolzinaPotpis = Encoding.GetEncoding(1251).GetBytes((potpis.Length).ToString().PadLeft(5, '0'));

                    fileOut.Write(dolzinaPotpis, 0, dolzinaPotpis.Length);
                    fileOut.Write(potpis, 0, potpis.Length);
                }
                if (digPotpis != null) return true;
                else return false;

        }

        /// <summary>
        /// Reads the whole file with a single Read call and decodes it as code page 1251.
        /// </summary>
        private string readfile(string attfile)
        {
            Stream stream = new FileStream(attfile, FileMode.Open, FileAccess.Read);
            int streamLength = (int)stream.Length;
            Byte[] fileContent = new Byte[streamLength];
            stream.Read(fileContent, 0, streamLength);
            stream.Close();
            return Encoding.GetEncoding(1251).GetString(fileContent);

        }


        public static void usage()
        {
        }

        /// <summary>
        /// Appends the first bytes of data to outfile; when bytes exceeds data.Length it only shows
        /// a message and writes nothing. Write errors are shown, then rethrown to the caller.
        /// </summary>
        public void AppendFileBytes(string outfile, byte[] data, int bytes)
        {
            FileStream outStream = null;
            if (bytes > data.Length)
                MessageBox.Show("Too many bytes");
            else
            {
                try
                {
                    outStream = new FileStream(outfile, FileMode.Append);
                    outStream.Write(data, 0, bytes);
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message);
                    throw;
                }
                finally
                {
                    if (outStream != null)
                        outStream.Close();
                }
            }
        }
        /// <summary>
        /// Works like AppendFileBytes, but first deletes any existing file, so outfile holds only
        /// these bytes.
        /// </summary>
        public void CreateFileBytes(string outfile, byte[] data, int bytes)
        {
            FileStream outStream = null;
            if (bytes > data.Length)
                MessageBox.Show("Too many bytes");
            else
            {
                try
                {
                
                    if (File.Exists(outfile))
                        File.Delete(outfile);
                    outStream = new FileStream(outfile, FileMode.CreateNew);
                    outStream.Write(data, 0, bytes);
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message);
                    throw;
                }
                finally
                {
                    if (outStream != null)
                        outStream.Close();
                }
            }
        }
    }
}
