// Stand-in for the CAPICOM COM library (Windows only, not on this machine): only the members that
// Encode.EncryptTo calls. The certificate comes from a .pfx with its password, and Sign makes a
// detached PKCS#7 signature of the content through SignedCms, base64 encoded as CAPICOM returns it.
using System;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace CAPICOM
{
    public enum CAPICOM_KEY_STORAGE_FLAG { CAPICOM_KEY_STORAGE_DEFAULT = 0 }

    public enum CAPICOM_KEY_LOCATION { CAPICOM_CURRENT_USER_KEY = 0 }

    public enum CAPICOM_ENCODING_TYPE { CAPICOM_ENCODE_BASE64 = 0, CAPICOM_ENCODE_BINARY = 1, CAPICOM_ENCODE_ANY = -1 }

    public interface ICertificate2
    {
        string SubjectName { get; }
        void Load(string FileName, string Password, CAPICOM_KEY_STORAGE_FLAG KeyStorageFlag, CAPICOM_KEY_LOCATION KeyLocation);
    }

    public interface Signer
    {
        ICertificate2 Certificate { get; set; }
    }

    public interface SignedData
    {
        string Content { get; set; }
        string Sign(Signer pSigner, bool bDetached, CAPICOM_ENCODING_TYPE EncodingType);
    }

    public class CertificateClass : ICertificate2
    {
        internal X509Certificate2 cert;

        public string SubjectName { get { return cert.Subject; } }

        public void Load(string FileName, string Password, CAPICOM_KEY_STORAGE_FLAG KeyStorageFlag, CAPICOM_KEY_LOCATION KeyLocation)
        {
            cert = new X509Certificate2(FileName, Password, X509KeyStorageFlags.Exportable);
        }
    }

    public class SignerClass : Signer
    {
        public ICertificate2 Certificate { get; set; }
    }

    public class SignedDataClass : SignedData
    {
        public string Content { get; set; }

        /// <summary>
        /// The content is signed as the string's UTF-16 bytes, as CAPICOM signs a BSTR.
        /// </summary>
        public string Sign(Signer pSigner, bool bDetached, CAPICOM_ENCODING_TYPE EncodingType)
        {
            SignedCms cms = new SignedCms(new ContentInfo(Encoding.Unicode.GetBytes(Content)), bDetached);
            cms.ComputeSignature(new CmsSigner(((CertificateClass)pSigner.Certificate).cert));
            return Convert.ToBase64String(cms.Encode(), Base64FormattingOptions.InsertLineBreaks);
        }
    }
}
