/*
 * Binds the static Config values to the crypto and transport steps the payment class chains
 * together: AES encryption and decryption with Config's key and IV, RSA-SHA256 signing with
 * Config.PrivateKey, and verification with Config.PlutuspayPublicKey. Post sends compact JSON as a
 * UTF-8 body and returns the UTF-8 reply text. Config must be filled in before any of these are
 * called.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Net;
using System.Text;

namespace talmenex.Km_UnionPayAll
{
    internal static class Paytool
    {
        internal static byte[] Encrypt(JObject obj)
        {
            var str = obj.ToString( Formatting.None);
            return Security.AesEncrypt(Encoding.UTF8.GetBytes(str), Config.SecretKey, Config.IV, Config.Cipher, Config.Padding);
        }
        internal static byte[] Decrypt(byte[] data)
        {
            return Security.AesDecrypt(data, Config.SecretKey, Config.IV, Config.Cipher, Config.Padding);
        }
        internal static byte[] Sign(byte[] data)
        {
            return Security.RSA.SignData(data, Config.PrivateKey, "SHA256");
        }
        internal static bool VerifySign(byte[] data, byte[] signature)
        {
            return Security.RSA.VerifySign(data, signature, Config.PlutuspayPublicKey, "SHA256");
        }
        /// <summary>
        /// Any exception becomes null, including HTTP error statuses (GetResponse throws
        /// WebException for them), so callers cannot tell a timeout from a rejected request.
        /// </summary>
        internal static string Post(string Url, JObject obj)
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(Url);
                request.Method = "POST";
                using (var stream = request.GetRequestStream())
                {
                    string connectStr =obj.ToString( Formatting.None);
                    byte[] buf = Encoding.UTF8.GetBytes(connectStr);
                    stream.Write(buf, 0, buf.Length);
                    stream.Flush();
                    
                }

                using (var response = request.GetResponse())
                {
                    using (var sr = new System.IO.StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    {
                        return sr.ReadToEnd();
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
