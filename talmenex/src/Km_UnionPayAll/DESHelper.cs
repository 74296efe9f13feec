/*
 * Encrypts and decrypts strings with Triple DES in CBC mode with PKCS7 padding, using a key passed
 * in as text and a fixed class-level IV. Encrypt3Des turns UTF-8 plaintext into Base64 ciphertext,
 * and Decrypt3Des reverses it. Both methods catch every exception and return an empty string
 * instead of throwing.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace talmenex.Km_UnionPayAll
{
    public class DESHelper
    {
        // CBC
        private static CipherMode mode = CipherMode.CBC;
        // CBC向量 （ECB模式无需此向量）
        private static string iv = "01234567";


        public static string Encrypt3Des(string privatekey, string content)
        {
            try
            {
                
                    TripleDESCryptoServiceProvider descsp = new TripleDESCryptoServiceProvider();
                    // The key string's bytes become the 3DES key, so the string must encode to 16
                    // or 24 bytes; any other length makes the setter throw, and the method returns
                    // empty. Encoding.Default here and UTF-8 in Decrypt3Des give the same bytes
                    // only for ASCII keys.
                    descsp.Key = System.Text.Encoding.Default.GetBytes(privatekey); //设置密钥
                    descsp.Mode = mode;//设置加密模式
                    descsp.Padding = PaddingMode.PKCS7;//指定填充方式 这里是PKCS7
                    if (mode == CipherMode.CBC)
                    {
                        // The IV string has 8 characters, which matches the 8-byte 3DES block
                        // size.
                        descsp.IV = System.Text.Encoding.Default.GetBytes(iv);//设置向量值
                    }
                    ICryptoTransform ict = descsp.CreateEncryptor();//创建3des加密解密对象

                    byte[] InntBUFFER = Encoding.UTF8.GetBytes(content);//内容转二进制

                    //返回结果
                    return Convert.ToBase64String(ict.TransformFinalBlock(InntBUFFER, 0, InntBUFFER.Length));//加密密

                
            }
            catch (Exception)
            {
                // Encrypting even empty text yields one padded block, so an empty result here
                // always means failure.
                return string.Empty;
            }
        }

        public static string Decrypt3Des(string content,string publicKey)
        {
            try
            {
                
                    TripleDESCryptoServiceProvider descsp = new TripleDESCryptoServiceProvider();
                    descsp.Key = System.Text.Encoding.UTF8.GetBytes(publicKey); //设置密钥
                    descsp.Mode = mode;//设置加密模式
                    descsp.Padding = PaddingMode.PKCS7;//指定填充方式 这里是PKCS7
                    if (mode == CipherMode.CBC)
                    {
                        descsp.IV = System.Text.Encoding.UTF8.GetBytes(iv);//设置向量值
                    }
                    ICryptoTransform ict = descsp.CreateDecryptor();//创建3des加密解密对象

                    // Malformed Base64 throws here, and the catch below turns it into an empty
                    // result.
                    byte[] InntBUFFER = Convert.FromBase64String(content);//内容转二进制

                    //返回结果
                    return System.Text.Encoding.UTF8.GetString(ict.TransformFinalBlock(InntBUFFER, 0, InntBUFFER.Length));//解密后的文字


                
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
