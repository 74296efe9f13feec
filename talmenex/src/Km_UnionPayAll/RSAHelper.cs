/*
 * Wraps and unwraps short strings with RSA by raw modular exponentiation on BouncyCastle big
 * integers. EncryptKey raises UTF-8 text to the exponent of a Base64-encoded public key and
 * hex-encodes the result through PayUtils. DecryptKey reverses this with a Base64-encoded private
 * key. No padding scheme is applied, so both sides must use this same raw form.
 */
using System;
using talmenex.Helper;
using System.Text;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Crypto.Parameters;

namespace talmenex.Km_UnionPayAll
{
    public class RSAHelper
    {

        /// <summary>
        /// 工程行Java demo 测试通过
        /// </summary>
        /// <param name="content"></param>
        /// <param name="publicKey"></param>       
        /// <returns></returns>
        public static String EncryptKey(String content, String publicKey)
        {
            RsaKeyParameters pub = (RsaKeyParameters)PublicKeyFactory.CreateKey(Convert.FromBase64String(publicKey));

            // 创建一个BigInteger类型的数，其值为data，进制为指定值radix
            BigInteger contentBigint = new BigInteger(Encoding.UTF8.GetBytes(content));

            return PayUtils.byteArray2HexString(
                                contentBigint.ModPow(pub.Exponent, pub.Modulus).ToByteArray()
                );

        }


        /// <summary>
        /// 来自工行Java demo 测试通过
        /// </summary>
        /// <param name="content"></param>
        /// <param name="privateKey"></param>
        /// <returns></returns>
        public static String DecryptKey(String content, String privateKey)
        {
            byte[] bytes = PayUtils.hexString2ByteArray(content);
            RsaPrivateCrtKeyParameters pri = (RsaPrivateCrtKeyParameters)PrivateKeyFactory.CreateKey(Convert.FromBase64String(privateKey));
            BigInteger contentBigint = new BigInteger(bytes);
            BigInteger result = contentBigint.ModPow(pri.Exponent, pri.Modulus);//模拟
            // ToByteArray adds a leading zero byte when the top bit is set, and that zero byte
            // would then appear at the start of the decoded text.
            return Encoding.UTF8.GetString(result.ToByteArray());
        }
    }
}
