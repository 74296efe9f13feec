/*
 * Declares P/Invoke signatures for three crypt32.dll functions: creating a self-signed
 * certificate, encoding an X.500 name string, and freeing a certificate context. SetLastError lets
 * callers read failures through Marshal.GetLastWin32Error.
 */
using System;
using System.Runtime.InteropServices;

namespace talmenex.Km_UnionPayAll
{
    public class Win32
    {
        [DllImport("crypt32.dll", SetLastError = true)]
        public static extern IntPtr CertCreateSelfSignCertificate(IntPtr hProv, ref CERT_NAME_BLOB pSubjectIssuerBlob, UInt32 dwFlagsm, ref CRYPT_KEY_PROV_INFO pKeyProvInfo, IntPtr pSignatureAlgorithm, IntPtr pStartTime, IntPtr pEndTime, IntPtr other);
        [DllImport("crypt32.dll", SetLastError = true)]
        public static extern bool CertStrToName(UInt32 dwCertEncodingType, String pszX500, UInt32 dwStrType, IntPtr pvReserved, [In, Out]Byte[] pbEncoded, ref UInt32 pcbEncoded, IntPtr other);

        [DllImport("crypt32.dll", SetLastError = true)]
        public static extern bool CertFreeCertificateContext(IntPtr hCertStore);
    }
}
