using DorraVik;
using JalnoVo;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;

namespace Factoty_PayUnionPay.YLSWT
{
    public partial class UnionPay_YLSWT
    {

        /// <summary>
        /// Builds the OPEN-BODY-SIG Authorization header for one request body. The body passed in
        /// must be the exact string that is sent, since the signature covers its hash.
        /// </summary>
        public string GetAuthorization(string body)
        {

            //1. 调用 RequestId 生成器获取 Request-id。
            string requestId = Guid.NewGuid().ToString().Replace("-", "");
            //2.    获取当前时间值，时间格式为 yyyyMMddHHmmss
            string timestamp = DateTime.Now.ToString("yyyyMMddHHmmss");

            //body字段使用body原文进行SHA256哈希算法计算并转成小写的16进制字符串.
            using (SHA256 hashFunction = new SHA256CryptoServiceProvider())
            {
                // The hash is taken over the UTF-8 bytes, so the StringContent later must also use
                // UTF-8 or the signature will not match.
                byte[] hsahValueBytes = hashFunction.ComputeHash(Encoding.UTF8.GetBytes(body));
                StringBuilder hashValue = new StringBuilder(32);
                for (int i = 0; i < hsahValueBytes.Length; ++i)
                {
                    // "x2" gives two lowercase hex digits per byte, so a 32-byte SHA-256 result
                    // becomes 64 characters.
                    hashValue.Append(hsahValueBytes[i].ToString("x2"));
                }
                ASCIIEncoding asciiEncode = new ASCIIEncoding();//new ASCIIEncoding 对象
                byte[] byteKey = asciiEncode.GetBytes(AppKey);//将 appkey byte 数组  
                // The signed text is AppId, timestamp, nonce and body hash joined with no
                // separators. The header below repeats the same timestamp and nonce, so both must
                // come from this one call.
                byte[] byteText = asciiEncode.GetBytes(AppId + timestamp + requestId + hashValue);//将明文转成 byte 数组  

                //用 KEY 对明文进行 HMACSHA256 算法计算，对计算后的结果进行 base64 编码，形成 Token.
                using (var hmacsha256 = new HMACSHA256(byteKey))
                {
                    byte[] byteResult = hmacsha256.ComputeHash(byteText);
                    string token = Convert.ToBase64String(byteResult);
                    //5.    格式拼接指定请求参数，文本类型为 UTF8 编码的字符串.
                    //其中，AppId 为合作方产品标识； Timestamp 为当前时间，与 Request-id 生成器中 的格式要求相同；Nonce 为一个随机生成的字符串；
                    //Signature 为签名/编码后的 Token，编码方式 为 Base64 编码
                    return "OPEN-BODY-SIG AppId=\"" + AppId + "\", Timestamp=\"" + timestamp + "\", Nonce=\"" + requestId + "\", Signature=\"" + token + "\"";
                }
            }
        }
    }
}
