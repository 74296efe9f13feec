using System;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;

namespace talmenex.Helper
{
    /// <summary>
    /// RSA 密钥读取 (Base64 or PEM text)
    /// </summary>
    public static class RsaKeyHelper
    {
        /// <summary>
        /// 去掉 PEM 头尾和换行
        /// </summary>
        public static string KeyClear(string key)
        {
            if (key == null)
            {
                return "";
            }
            string[] lines = key.Replace("\r", "\n").Split('\n');
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (string line in lines)
            {
                string t = line.Trim();
                if (t.StartsWith("-----"))
                {
                    continue;
                }
                sb.Append(t);
            }
            return sb.ToString().Replace(" ", "");
        }

        /// <summary>
        /// PKCS#8 私钥
        /// </summary>
        public static AsymmetricKeyParameter loadPrivateKeyPk8(string privateKey)
        {
            return PrivateKeyFactory.CreateKey(Convert.FromBase64String(KeyClear(privateKey)));
        }

        /// <summary>
        /// PKCS#1 私钥
        /// </summary>
        public static AsymmetricKeyParameter loadPrivateKeyPk1(string privateKey)
        {
            RsaPrivateKeyStructure rsa = RsaPrivateKeyStructure.GetInstance(Asn1Object.FromByteArray(Convert.FromBase64String(KeyClear(privateKey))));
            return new RsaPrivateCrtKeyParameters(rsa.Modulus, rsa.PublicExponent, rsa.PrivateExponent, rsa.Prime1, rsa.Prime2, rsa.Exponent1, rsa.Exponent2, rsa.Coefficient);
        }

        /// <summary>
        /// X.509 公钥
        /// </summary>
        public static AsymmetricKeyParameter loadPublicKey(string publicKey)
        {
            return PublicKeyFactory.CreateKey(Convert.FromBase64String(KeyClear(publicKey)));
        }
    }
}
