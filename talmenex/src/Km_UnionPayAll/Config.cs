/*
 * Holds the static crypto and connection settings that Security and Paytool read on every call: an
 * AES key, an RSA private key, a verification public key, a URL, and fixed AES CBC/PKCS7
 * parameters with a 16-byte IV. The payment class overwrites SecretKey and PrivateKey from its INI
 * file before each request.
 */
using System;
using System.Security.Cryptography;

namespace talmenex.Km_UnionPayAll
{
    internal static class Config
    {
        /// <summary>
        /// Turns each pair of hex digits into one byte, so "0aff" gives { 0x0A, 0xFF }; an
        /// odd-length string makes the last Substring call throw.
        /// </summary>
        internal static byte[] HexToBytes(string hex)
        {
            var bs = new byte[hex.Length / 2];
            for (int i = 0; i < hex.Length; i += 2)
                bs[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
            return bs;
        }
        internal static byte[] SecretKey = HexToBytes("");
        internal static byte[] PrivateKey = Convert.FromBase64String("");
        internal static byte[] PlutuspayPublicKey = Convert.FromBase64String("");
        internal static string Url = "";
        internal static readonly byte[] IV = new byte[16];
        internal static readonly CipherMode Cipher = CipherMode.CBC;
        internal static readonly PaddingMode Padding = PaddingMode.PKCS7;
    }
}
