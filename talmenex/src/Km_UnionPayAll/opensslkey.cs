using System;
using System.IO;
using Org.BouncyCastle.Utilities.IO.Pem;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// PEM key reader (Km_UnionPaywyf)
    /// </summary>
    public static class opensslkey
    {
        /// <summary>
        /// A PEM "PUBLIC KEY" as the XML key that RSACryptoServiceProvider.FromXmlString takes;
        /// null when the text holds no RSA public key.
        /// </summary>
        public static string DecodePEMKey(string pemstr)
        {
            try
            {
                PemObject pem = new PemReader(new StringReader(pemstr)).ReadPemObject();
                return Sign.RSAPublicKeyJava2DotNet(Convert.ToBase64String(pem.Content));
            }
            catch (Exception ex)
            {
                Km_Log.WriteLog("公钥解析异常:" + ex.Message);
                return null;
            }
        }
    }
}
