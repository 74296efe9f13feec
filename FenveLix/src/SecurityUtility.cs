/*
 * Hashes strings with MD5 to lowercase hex, and encrypts or decrypts strings with AES in ECB mode
 * with PKCS7 padding and Base64 text, keyed by a string's UTF-8 bytes.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace FenveLix
{
    public class SecurityUtility
    {
        public static string Md5Encrypt(string input)
        {
            MD5 md5 = MD5.Create();
            // Null input throws from GetBytes; MD5 yields 16 bytes, so the result is 32 lowercase
            // hex chars.
            byte[] data = md5.ComputeHash(Encoding.UTF8.GetBytes(input));

            StringBuilder sBuilder = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
            {
                sBuilder.Append(data[i].ToString("x2"));//16进制   
            }

            return sBuilder.ToString();
        }

        public static string AesEncrypt(string input, string key)
        {
            if (string.IsNullOrEmpty(input))
            {
                return null;
            }
            byte[] _byte = Encoding.UTF8.GetBytes(input);

            byte[] _EncryptArray = null;
            // The key must encode to 16, 24 or 32 UTF-8 bytes or setting Key throws; ECB uses no
            // IV, so equal inputs give equal output.
            using (RijndaelManaged rm = new RijndaelManaged
            {
                Key = Encoding.UTF8.GetBytes(key),
                Mode = CipherMode.ECB,
                Padding = PaddingMode.PKCS7
            })
            {
                ICryptoTransform cTransform = rm.CreateEncryptor();
                _EncryptArray = cTransform.TransformFinalBlock(_byte, 0, _byte.Length);
            }
            // PKCS7 pads to a 16-byte multiple, e.g. 5 input bytes give 16 cipher bytes and 24
            // Base64 chars.
            return Convert.ToBase64String(_EncryptArray, 0, _EncryptArray.Length);
        }

        public static string AesDecrypt(string input, string key)
        {
            if (string.IsNullOrEmpty(input))
            {
                return null;
            }
            byte[] _byte = Convert.FromBase64String(input);
            byte[] _DecryptArray = null;
            using (RijndaelManaged rm = new RijndaelManaged
            {
                Key = Encoding.UTF8.GetBytes(key),
                Mode = CipherMode.ECB,
                Padding = PaddingMode.PKCS7
            })
            {
                ICryptoTransform cTransform = rm.CreateDecryptor();
                _DecryptArray = cTransform.TransformFinalBlock(_byte, 0, _byte.Length);
            }
            return Encoding.UTF8.GetString(_DecryptArray);
        }
    }
}
