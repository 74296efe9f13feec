/*
 * Encrypts and decrypts strings with DES, using the first eight characters of the key and a fixed
 * IV, exchanging cipher text as Base64.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace FenveLix.Tool
{
    public class DES
    {
        /// <summary>
        /// Shared by both methods, so encryption and decryption use the same bytes.
        /// </summary>
        private static byte[] iv = new byte[] { 0x1, 0x2, 0x3, 0x4, 0x5, 0x6, 0x7, 0x8 };
        public static string encryptDES(string encryptString, string encryptKey)
        {
            try
            {
                // A key shorter than eight characters makes Substring throw; that and any other
                // failure are caught and the input is returned unchanged, e.g. key abcdefgh123
                // uses only abcdefgh.
                byte[] rgbKey = Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8));
                byte[] rgbIV = iv;
                byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);
                DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
                MemoryStream mStream = new MemoryStream();
                CryptoStream cStream = new CryptoStream(mStream, dCSP.CreateEncryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
                cStream.Write(inputByteArray, 0, inputByteArray.Length);
                cStream.FlushFinalBlock();
                return Convert.ToBase64String(mStream.ToArray());
            }
            catch
            {
                return encryptString;
            }
        }

        public static string decryptDES(string decryptString, string decryptKey)
        {
            try
            {
                byte[] rgbKey = Encoding.UTF8.GetBytes(decryptKey.Substring(0, 8));
                byte[] rgbIV = iv;
                byte[] inputByteArray = Convert.FromBase64String(decryptString);
                DESCryptoServiceProvider DCSP = new DESCryptoServiceProvider();
                MemoryStream mStream = new MemoryStream();
                CryptoStream cStream = new CryptoStream(mStream, DCSP.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
                cStream.Write(inputByteArray, 0, inputByteArray.Length);
                cStream.FlushFinalBlock();
                return Encoding.UTF8.GetString(mStream.ToArray());
            }
            catch
            {
                // The input comes back on failure, so an unchanged result can mean a bad key or
                // non-Base64 text rather than plaintext.
                return decryptString;
            }
        }
    }
}
