/*
 * Provides AES and RSA primitives that take their keys as byte arrays. Both AES directions go
 * through one helper that configures Aes from the caller's settings and runs a single
 * TransformFinalBlock, returning null on any error. RSA signing and verification parse key bytes
 * with BouncyCastle, convert them to .NET RSAParameters and use RSACryptoServiceProvider with
 * PKCS#1 v1.5 padding and the named hash; exceptions there are not caught.
 */
using System;
using System.Security.Cryptography;
using System.IO;

namespace talmenex.Km_UnionPayAll
{
    internal static class Security
    {
        /// <summary>
        /// The cryptor delegate picks encryption or decryption on the configured Aes instance. The
        /// IV is set only for CBC, because ECB does not use one. Key lengths other than 16, 24 or
        /// 32 bytes, or bad padding on decrypt, throw and come back as null.
        /// </summary>
        private static byte[] AesTransform(byte[] data, byte[] key, byte[] iv, CipherMode cipher, PaddingMode padding, Func<Aes, ICryptoTransform> cryptor)
        {
            try
            {
                using (var aes = Aes.Create())
                {
                    aes.Key = key;
                    if (cipher == CipherMode.CBC)
                    {
                        aes.IV = iv;
                    }
                    aes.Mode = cipher;
                    aes.Padding = padding;
                    using (var transform = cryptor(aes))
                    {
                        return transform.TransformFinalBlock(data, 0, data.Length);
                    }
                }
            }
            catch
            {
                return null;
            }
        }
        internal static byte[] AesEncrypt(byte[] data, byte[] key, byte[] iv, CipherMode cipher, PaddingMode padding)
        {
            return AesTransform(data, key, iv, cipher, padding, aes => aes.CreateEncryptor());
        }
        internal static byte[] AesDecrypt(byte[] data, byte[] key, byte[] iv, CipherMode cipher, PaddingMode padding)
        {
            return AesTransform(data, key, iv, cipher, padding, aes => aes.CreateDecryptor());
        }
        internal static class RSA
        {
            /// <summary>
            /// Expects a DER PKCS#8 private key. The cast requires an RSA key carrying CRT
            /// parameters, and the string halg such as "SHA256" names the hash.
            /// </summary>
            internal static byte[] SignData(byte[] data, byte[] privateKey, object halg)
            {
                var key = (Org.BouncyCastle.Crypto.Parameters.RsaPrivateCrtKeyParameters)Org.BouncyCastle.Security.PrivateKeyFactory.CreateKey(privateKey);
                using (var rsa = new RSACryptoServiceProvider())
                {
                    rsa.ImportParameters(Org.BouncyCastle.Security.DotNetUtilities.ToRSAParameters((Org.BouncyCastle.Crypto.Parameters.RsaPrivateCrtKeyParameters)key));
                    return rsa.SignData(data, halg);
                }
            }
            /// <summary>
            /// Expects a DER SubjectPublicKeyInfo RSA public key and returns false, rather than
            /// throwing, when the signature does not match.
            /// </summary>
            internal static bool VerifySign(byte[] data, byte[] signature, byte[] publicKey, object halg)
            {
                var key = (Org.BouncyCastle.Crypto.Parameters.RsaKeyParameters)Org.BouncyCastle.Security.PublicKeyFactory.CreateKey(publicKey);
                using (var rsa = new RSACryptoServiceProvider())
                {
                    rsa.ImportParameters(Org.BouncyCastle.Security.DotNetUtilities.ToRSAParameters(key));
                    return rsa.VerifyData(data, halg, signature);
                }
            }
        }
    }
}
