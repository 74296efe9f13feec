using System;
using System.Security.Cryptography;
using System.Text;

namespace BravoVo
{
    /// <summary>
    /// 加密工具：Encrypt/Decrypt 同 Quanerel.Core.StreamUtil；Des3EncodeECB 为电子发票二维码的 3DES(ECB, PKCS7) 加密，输出 Base64。
    /// </summary>
    public static class StreamUtil
    {
        public static string Encrypt(string source_str, string flag)
        {
            return Quanerel.Core.StreamUtil.Encrypt(source_str, flag);
        }

        public static string Decrypt(string source_str, string flag)
        {
            return Quanerel.Core.StreamUtil.Decrypt(source_str, flag);
        }

        /// <summary>
        /// 3DES ECB 加密；密钥取其编码后的字节，不足 24 字节补 0，超出截断。
        /// </summary>
        public static string Des3EncodeECB(string data, string key, string encoding = "utf-8")
        {
            Encoding enc = Encoding.GetEncoding(encoding);
            byte[] keyBytes = new byte[24];
            byte[] raw = enc.GetBytes(key ?? "");
            Array.Copy(raw, keyBytes, Math.Min(raw.Length, keyBytes.Length));
            using (TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider())
            {
                des.Mode = CipherMode.ECB;
                des.Padding = PaddingMode.PKCS7;
                des.Key = keyBytes;
                byte[] input = enc.GetBytes(data ?? "");
                byte[] output = des.CreateEncryptor().TransformFinalBlock(input, 0, input.Length);
                return Convert.ToBase64String(output);
            }
        }
    }
}
