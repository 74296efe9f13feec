using System;
using System.Text;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace talmenex.Helper
{
    /// <summary>
    /// Java (Base64 PKCS#8 / X.509) RSA keys to .NET XML keys, and hex strings
    /// </summary>
    public static class PayUtils
    {
        public static string RSAPrivateKeyJava2DotNet(string privateKey)
        {
            RsaPrivateCrtKeyParameters key = (RsaPrivateCrtKeyParameters)PrivateKeyFactory.CreateKey(Convert.FromBase64String(RsaKeyHelper.KeyClear(privateKey)));
            return string.Format("<RSAKeyValue><Modulus>{0}</Modulus><Exponent>{1}</Exponent><P>{2}</P><Q>{3}</Q><DP>{4}</DP><DQ>{5}</DQ><InverseQ>{6}</InverseQ><D>{7}</D></RSAKeyValue>",
                B64(key.Modulus), B64(key.PublicExponent), B64(key.P), B64(key.Q), B64(key.DP), B64(key.DQ), B64(key.QInv), B64(key.Exponent));
        }

        public static string RSAPublicKeyJava2DotNet(string publicKey)
        {
            RsaKeyParameters key = (RsaKeyParameters)PublicKeyFactory.CreateKey(Convert.FromBase64String(RsaKeyHelper.KeyClear(publicKey)));
            return string.Format("<RSAKeyValue><Modulus>{0}</Modulus><Exponent>{1}</Exponent></RSAKeyValue>", B64(key.Modulus), B64(key.Exponent));
        }

        public static byte[] hexString2ByteArray(string hex)
        {
            hex = (hex ?? "").Trim();
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return bytes;
        }

        public static string byteArray2HexString(byte[] bytes)
        {
            StringBuilder sb = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
            {
                sb.Append(b.ToString("X2"));
            }
            return sb.ToString();
        }

        private static string B64(BigInteger value)
        {
            return Convert.ToBase64String(value.ToByteArrayUnsigned());
        }
    }
}
