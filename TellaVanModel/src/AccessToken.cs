/*
 * Builds an access token that carries customer, database, machine and operator details, plus a key
 * tying a fresh GUID seed to the creation time. GenToken takes eight hex digits from fixed
 * positions of the GUID as a cipher flag. It encrypts seed plus date with StreamUtil.Encrypt and
 * passes everything to the private constructor. DecryUtil.DecryToken later repeats the same digit
 * pick, decrypts Key and compares it with Seed plus Date, so both places must select the same
 * positions.
 */
using System;
using System.Runtime.Serialization;
using Quanerel.Core;

namespace TellaVan.Model
{
    /// <summary>
    /// 身份认证时提供的其它信息
    /// </summary>
    [DataContract]
    [Serializable]
    public class AccessToken
    {
        /// <summary>
        /// 调用API的操作人帐号
        /// </summary>
        /// <value>The oper identifier.</value>
        [DataMember]
        public string OperId { get; set; }

        /// <summary>
        /// 用作查错
        /// </summary>
        [DataMember]
        public string Seed { get; private set; }

        /// <summary>
        /// 身份认证的时间
        /// </summary>
        [DataMember]
        public string Date { get; private set; }

        /// <summary>
        /// 身份认证key
        /// </summary>
        [DataMember]
        public string Key { get; private set; }

        /// <summary>
        /// 客户号
        /// </summary>
        [DataMember]
        public string CustId { get; set; }

        /// <summary>
        /// 客户名
        /// </summary>
        [DataMember]
        public string CustName { get; set; }

        /// <summary>
        /// 客户数据库实例名
        /// </summary>
        [DataMember]
        public string DbInstanceName { get; private set; }

        /// <summary>
        /// 客户数据库名
        /// </summary>
        [DataMember]
        public string DbName { get; private set; }

        /// <summary>
        /// 服务磁盘编码
        /// </summary>
        [DataMember]
        public string HardDiskCode { get; private set; }

        /// <summary>
        /// Mac地址编码
        /// </summary>
        [DataMember]
        public string MacCode { get; private set; }

        /// <summary>
        /// IP地址
        /// </summary>
        [DataMember]
        public string IpAddr { get; private set; }

        /// <summary>
        /// Uses customer id "test" and empty strings for every other field, but still gets a real
        /// seed, date and key.
        /// </summary>
        public static AccessToken GenTestToken()
        {
            return GenToken("test", "", "", "", "", "", "", "");
        }

        public static AccessToken GenToken(string custId, string custName, string dbInstanceName, string dbName, string hardDiskCode, string macCode, string ipAddr, string operId)
        {
            // A GUID in default format is 36 characters with four hyphens; stripping them leaves
            // 32 hex digits, so indexes 0 to 31 below are in range.
            string seed = Guid.NewGuid().ToString();
            // Stored as culture-formatted text; DecryToken compares against Seed + Date exactly as
            // stored, so Date is never reparsed.
            string date = DateTime.Now.ToString();

            string flag = "";
            string seed2 = seed.Replace("-", "");
            // Digits at 0, 1, 10, 11, 20, 21, 30 and 31 form an eight-character flag. DecryToken
            // passes the same flag through DecryString with index 0, which neither pads nor
            // reverses an eight-character key, so this direct Encrypt matches.
            flag += seed2[0];
            flag += seed2[1];
            flag += seed2[10];
            flag += seed2[11];
            flag += seed2[20];
            flag += seed2[21];
            flag += seed2[30];
            flag += seed2[31];

            string token = StreamUtil.Encrypt(seed + date, flag);
            var tk = new AccessToken(seed, date, token, custId, custName, dbInstanceName, dbName, hardDiskCode, macCode, ipAddr, operId);

            return tk;
        }



        private AccessToken(string seed, string date, string key, string custId, string custName,
            string dbInstanceName, string dbName, string hardDiskCode, string macCode, string ipAddr,
            string operId)
        {
            this.Seed = seed;
            this.Date = date;
            this.Key = key;
            this.CustId = custId;
            this.CustName = custName;
            this.DbInstanceName = dbInstanceName;
            this.DbName = dbName;
            this.HardDiskCode = hardDiskCode;
            this.MacCode = macCode;
            this.IpAddr = ipAddr;
            this.OperId = operId;
        }
    }
}
