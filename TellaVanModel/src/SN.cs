/*
 * Holds a customer's licence record and packs it into one encrypted string. Product, database,
 * dates, reseller, machine codes and counts are all kept as text. The constructors turn dates and
 * counts into strings; the longer one runs the shorter first, then overwrites AuthCount and sets
 * the extra fields. RetrievePackagedString builds a KEY/VALUE text through GetUnionedSettingStr,
 * makes sure RandomSeed holds a value and adds a check code from DecryUtil.GenerateValidationCode.
 * It then encrypts the whole with DecryUtil.EncryString. RandomSeed accepts one non-empty value
 * per instance; later assignments throw.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using Quanerel.Core;

namespace TellaVan.Model
{
    /// <summary>
    /// Under data-contract serialization only [DataMember] members travel. SNColIndex has no such
    /// attribute, so it is not carried that way, while SNKeyColIndex and RandomSeed are.
    /// </summary>
    [DataContract]
    [Serializable]
    public class SN
    {
        #region 字段

        /// <summary>
        /// Backing store for RandomSeed; stays null until the first non-empty assignment.
        /// </summary>
        string _randomSeed = null;

        /// <summary>
        /// Default 5; the SNColIndex setter keeps it within 1 to 5, so SNColName is one of SN1 to
        /// SN5.
        /// </summary>
        private int _sNColIndex = 5;

        private int _sNKeyColIndex = 5;
        #endregion

        #region 属性

        /// <summary>
        /// 上次在线验证的日期。
        ///  ---- 如果/注册离线，则返回注册时，当前系统的日期。
        ///  ---- 如果在线验证成功，则返回当前系统的日期。
        /// </summary>
        [DataMember]
        public string LastOnlineValidationDate { get; set; }

        /// <summary>
        /// 生成系列号时指定的产品ID
        /// </summary>
        [DataMember]
        public string ProdId { get; set; }

        /// <summary>
        /// 产品类型
        /// </summary>
        [DataMember]
        public string ProdType { get; set; }

        /// <summary>
        /// 产品授权类型
        /// </summary>
        [DataMember]
        public string ProdAuthType { get; set; }

        /// <summary>
        /// 授权所属客户编号
        /// </summary>
        [DataMember]
        public string CustId { get; set; }

        /// <summary>
        /// (刷新) 当前订购它的数据库库名
        /// </summary>
        [DataMember]
        public string DBName { get; set; }

        /// <summary>
        /// (刷新) 当前订购它的DB数据库实例
        /// </summary>
        [DataMember]
        public string DBInstanceName { get; set; }

        /// <summary>
        /// (首次分配时设置，并且以后不能更改,首次安装后，在各个客户端启动时重置) 软件安装日期
        /// </summary>
        [DataMember]
        public string SoftwareInstallDate { get; set; }

        /// <summary>
        /// 第一次登录日（首次重置以后，以后不能更改）
        /// </summary>
        [DataMember]
        public string FirstLoginDate { get; set; }

        /// <summary>
        /// 客户状态。Blocked:该客户授权被停止使用. Normal:正常，没有被停。
        /// </summary>
        [DataMember]
        public string CustStatus { get; set; }

        /// <summary>
        /// 对客户授权次数
        /// </summary>
        [DataMember]
        public string AuthCount { get; set; }

        /// <summary>
        /// 客户授权终止日（如何是实施日期，可也以根据它来实现 延长授权 的操作）
        /// </summary>
        [DataMember]
        public string ExpireDate { get; set; }

        /// <summary>
        /// Web软件核心dll（OMPlus.MultiDB.Core.dll）的Hash串，用于验证软件核心代码是否被非法修改。
        /// </summary>
        [DataMember]
        public string CoreDllHashCode { get; set; }

        /// <summary>
        /// 客户名
        /// </summary>
        [DataMember]
        public string CustName { get; set; }

        /// <summary>
        /// 代理商帐号
        /// </summary>
        [DataMember]
        public string ReSellerId { get; set; }

        /// <summary>
        /// 代理商名称
        /// </summary>
        [DataMember]
        public string ReSellerName { get; set; }

        /// <summary>
        /// 授权申请时限
        /// </summary>
        [DataMember]
        public string RegExpireDate { get; set; }

        /// <summary>
        /// 代理联系人电话
        /// </summary>
        [DataMember]
        public string ReSellerMobileNum { get; set; }

        /// <summary>
        /// 验证联系人
        /// </summary>
        [DataMember]
        public string ValidationContaterName { get; set; }

        /// <summary>
        ///  重启时忽略在线验证错误
        /// </summary>
        [DataMember]
        public string IgnoreOnValidationError { get; set; }

        /// <summary>
        /// 验证联系人电话
        /// </summary>
        [DataMember]
        public string ValidationContaterMobileNum { get; set; }

        /// <summary>
        /// 磁盘编码
        /// </summary>
        [DataMember]
        public string HardDiskCode { get; set; }

        /// <summary>
        /// MAC地址编码
        /// </summary>
        [DataMember]
        public string MACAddr { get; set; }

        /// <summary>
        ///  登录前缀将包含这个
        /// </summary>
        [DataMember]
        public string MaskLoginPref { get; set; }

        /// <summary>
        ///  回访结果描述
        /// </summary>
        [DataMember]
        public string KMCallBackResult { get; set; }

        /// <summary>
        /// 系列号列所对应的索引，默认为5
        /// </summary>
        public int SNColIndex
        {
            get
            {
                return _sNColIndex;
            }

            set
            {
                // Values such as 0 or 6 throw before the field changes, so the previous index
                // stays in place.
                if (value < 1 || value > 5)
                {
                    throw new ArgumentOutOfRangeException("SNColIndex", "SNColIndex允许范围是[1,5]，即大于等于1且小于等于5");
                }

                _sNColIndex = value;
            }
        }

        /// <summary>
        /// SN列名
        /// </summary>
        private string SNColName
        {
            get
            {
                // Index 3 gives "SN3"; the name is packed into the text under the SNCN key.
                string colName = string.Format("SN{0}", _sNColIndex);

                return colName;
            }
        }

        /// <summary>
        /// 系列号Key列所对应的索引，默认为5
        /// </summary>
        [DataMember]
        public int SNKeyColIndex
        {
            get
            {
                return _sNKeyColIndex;
            }

            set
            {
                // Same 1 to 5 rule as SNColIndex.
                if (value < 1 || value > 5)
                {
                    throw new ArgumentOutOfRangeException("SNKeyColIndex", "SNKeyColIndex允许范围是[1,5]，即大于等于1且小于等于5");
                }

                _sNKeyColIndex = value;
            }
        }

        /// <summary>
        /// SNKey列名
        /// </summary>
        private string SNKeyColName
        {
            get
            {
                string colName = string.Format("Key{0}", _sNColIndex);

                return colName;
            }
        }

        /// <summary>
        /// 随机码用做【交换密钥】的一部分，它只在第一次赋值的时候才有效，
        /// 以后赋值均无效。
        /// 此时第二次的赋值就意味着用于客户端身份验证的【交换密钥
        /// </summary>
        [DataMember]
        public string RandomSeed
        {
            get
            {
                return _randomSeed;
            }
            set
            {
                // Null or empty counts as unset: assigning null or "" first leaves the seed open,
                // and the next non-empty value is taken.
                if (string.IsNullOrEmpty(_randomSeed))
                {
                    _randomSeed = value;
                }
                else
                {
                    // Once a non-empty seed is held, any further assignment throws
                    // InvalidDbDataException, even with the same value.
                    throw new InvalidDbDataException("无效操作，不允许对随机码重复赋值");
                }
            }
        }

        /// <summary>
        /// DB服务的机器名
        /// </summary>
        [DataMember]
        public string DBSrvMachineName { get; set; }

        /// <summary>
        /// 数据库版本号
        /// </summary>
        [DataMember]
        public string DBVersion { get; set; }

        /// <summary>
        /// 新授权点数
        /// </summary>
        [DataMember]
        public string NewAuthCount { get; set; }

        /// <summary>
        /// 授权模块ID列表
        /// </summary>
        [DataMember]
        public string AuthModuleIds { get; set; }

        /// <summary>
        /// 银联支付类型
        /// </summary>
        [DataMember]
        public string UnionPayType { get; set; }

        /// <summary>
        /// SCM绑定客户ID
        /// </summary>
        [DataMember]
        public string SCMBindCustId { get; set; }

        /// <summary>
        /// 上次在线校验授权点数
        /// </summary>
        [DataMember]
        public int SLTAuthCount { get; set; }
        #endregion

        #region 公有方法
        /// <summary>
        /// 构造函数
        /// </summary>
        public SN(DateTime lastOnlineValidationDate, string prodId, string prodType, string prodAuthType, string custId,
            string dbName, string dbInstanceName, DateTime softwareInstallDate, DateTime firstLoginDate, string custStatus, int authCount, DateTime expireDate,
            string coreDllHashCode, string custName, string reSellerId, string reSellerName, string reSellerMobileNum, string validationContacterName,
            string validationContacterMobileNum, string hardDiskCode, string macAddr, string maskLoginPref, string dbSrvMachineName, string dbVersion, string kMCallBackResult, string randomSeed, string regExpireDate, string ignoreOnValidationError)
        {
            // Each DateTime argument is stored as text through BaseUtil.VarToStr, as are the
            // install, first-login and expiry dates below.
            this.LastOnlineValidationDate = BaseUtil.VarToStr(lastOnlineValidationDate);
            this.ProdId = prodId;
            this.ProdType = prodType;
            this.ProdAuthType = prodAuthType;
            this.CustId = custId;
            this.DBName = dbName;
            this.DBInstanceName = dbInstanceName;
            this.SoftwareInstallDate = BaseUtil.VarToStr(softwareInstallDate);
            this.FirstLoginDate = BaseUtil.VarToStr(firstLoginDate);
            this.CustStatus = custStatus;
            // The int count is kept as its decimal string, so 20 becomes "20".
            this.AuthCount = authCount.ToString();
            this.ExpireDate = BaseUtil.VarToStr(expireDate);
            this.CoreDllHashCode = coreDllHashCode;
            this.CustName = custName;
            this.ReSellerId = reSellerId;
            this.ReSellerName = reSellerName;
            this.ReSellerMobileNum = reSellerMobileNum;
            this.ValidationContaterName = validationContacterName;
            this.ValidationContaterMobileNum = validationContacterMobileNum;
            this.HardDiskCode = hardDiskCode;
            this.MACAddr = macAddr;
            this.MaskLoginPref = maskLoginPref;
            this.DBSrvMachineName = dbSrvMachineName;
            this.DBVersion = dbVersion;
            // Goes through the guarded setter, which cannot throw on a new object. An empty
            // randomSeed leaves room for RetrievePackagedString to assign a GUID later.
            this.RandomSeed = randomSeed;
            this.KMCallBackResult = kMCallBackResult;
            this.RegExpireDate = regExpireDate;
            
            IgnoreOnValidationError = ignoreOnValidationError;
        }

        /// <summary>
        /// 构造函数（授权点数为字符串，含新授权点数、模块、银联类型、SCM绑定客户与上次在线校验点数）
        /// </summary>
        public SN(DateTime lastOnlineValidationDate, string prodId, string prodType, string prodAuthType, string custId,
            string dbName, string dbInstanceName, DateTime softwareInstallDate, DateTime firstLoginDate, string custStatus, string authCount, DateTime expireDate,
            string coreDllHashCode, string custName, string reSellerId, string reSellerName, string reSellerMobileNum, string validationContacterName,
            string validationContacterMobileNum, string hardDiskCode, string macAddr, string maskLoginPref, string dbSrvMachineName, string dbVersion, string kMCallBackResult, string randomSeed, string regExpireDate, string ignoreOnValidationError,
            string newAuthCount, string authModuleIds, string unionPayType, string scmBindCustId, int sltAuthCount)
            : this(lastOnlineValidationDate, prodId, prodType, prodAuthType, custId, dbName, dbInstanceName, softwareInstallDate, firstLoginDate, custStatus, 0, expireDate,
                  coreDllHashCode, custName, reSellerId, reSellerName, reSellerMobileNum, validationContacterName, validationContacterMobileNum, hardDiskCode, macAddr,
                  maskLoginPref, dbSrvMachineName, dbVersion, kMCallBackResult, randomSeed, regExpireDate, ignoreOnValidationError)
        {
            // The chained constructor passed 0 and stored "0"; this replaces it with the caller's
            // string as given, without parsing.
            this.AuthCount = authCount;
            this.NewAuthCount = newAuthCount;
            this.AuthModuleIds = authModuleIds;
            this.UnionPayType = unionPayType;
            this.SCMBindCustId = scmBindCustId;
            // The only count kept as an int; it is written into the packed text as a decimal under
            // the SLTAC key.
            this.SLTAuthCount = sltAuthCount;
        }

        /// <summary>
        /// The result decrypts with DecryUtil.DecryString only under the same key and index,
        /// because both sides shape the key the same way.
        /// </summary>
        public string RetrievePackagedString(string key, int index)
        {
            // Built first so the check code below covers the same text that the TEXT item carries.
            string unionedStr = GetUnionedSettingStr();

            string textItem = string.Format("{0}:<{1}>", "TEXT", unionedStr);

            // The text was built before this step. On a call that generates the seed, its RND
            // entry is empty while RNDSEED carries the new GUID. Later calls reuse the stored seed
            // and include it in both places.
            if (string.IsNullOrEmpty(RandomSeed))
            {
                RandomSeed = Guid.NewGuid().ToString();
            }

            string rndItem = string.Format("{0}:<{1}>", "RNDSEED", RandomSeed);

            // The text starts with "{" (123) and, once its trailing separator is removed, ends
            // with "}" (125). So the code is 15375 times the middle byte times the seed factor.
            // For a generated GUID, that factor is the product of the codes of its first and last
            // characters.
            string validation = DecryUtil.GenerateValidationCode(unionedStr, RandomSeed);

            string validItem = string.Format("{0}:<{1}>", "VALIDATION", validation);

            // Layout: <TEXT:<entries>>!!<RNDSEED:<seed>>!!<VALIDATION:<digits>>.
            string text = string.Format("<{0}>!!<{1}>!!<{2}>", textItem, rndItem, validItem);

            // EncryString pads or cuts the key to eight characters and reverses it for a nonzero
            // index before StreamUtil.Encrypt runs.
            return DecryUtil.EncryString(text, key, index);
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// 获取序列号明文数据PartialContent的联合字符
        /// </summary>
        private string GetUnionedSettingStr()
        {
            // Doubled braces are literal, so ProdId "P01" gives "{KEY:{PID}&&VALUE:{P01}}!!". A
            // null property formats as empty: "{KEY:{CID}&&VALUE:{}}!!".
            string format = "{{KEY:{{{0}}}&&VALUE:{{{1}}}}}!!";

            StringBuilder sb = new StringBuilder();

            // LastOnlineValidationDate,

            sb.Append(string.Format(format, "LVD", LastOnlineValidationDate));

            // ProdId,

            sb.Append(string.Format(format, "PID", ProdId));

            // ProdType,

            sb.Append(string.Format(format, "PT", ProdType));

            // ProdAuthType,

            sb.Append(string.Format(format, "PAT", ProdAuthType));

            // CustId,

            sb.Append(string.Format(format, "CID", CustId));

            // DBName,

            sb.Append(string.Format(format, "DN", DBName));

            // DBInstanceName,

            sb.Append(string.Format(format, "DIN", DBInstanceName));

            // SoftwareInstallDate,

            sb.Append(string.Format(format, "SID", SoftwareInstallDate));

            // FirstLoginDate,

            sb.Append(string.Format(format, "FLD", FirstLoginDate));

            // CustStatus,

            sb.Append(string.Format(format, "CST", CustStatus));

            // AuthCount,

            sb.Append(string.Format(format, "AC", AuthCount));

            // ExpireDate,

            sb.Append(string.Format(format, "ED", ExpireDate));

            // CoreDllHashCode,

            sb.Append(string.Format(format, "CDHC", CoreDllHashCode));

            // CustName,

            sb.Append(string.Format(format, "CN", CustName));

            // ReSellerId,

            sb.Append(string.Format(format, "RID", ReSellerId));

            // ReSellerName,

            sb.Append(string.Format(format, "RN", ReSellerName));

            // ReSellerMobileNum,

            sb.Append(string.Format(format, "RMN", ReSellerMobileNum));

            // ValidationContaterName,

            sb.Append(string.Format(format, "VCN", ValidationContaterName));

            // ValidationContaterMobileNum,

            sb.Append(string.Format(format, "VCMN", ValidationContaterMobileNum));

            // HardDiskCode,

            sb.Append(string.Format(format, "HDCD", HardDiskCode));

            // MACAddr,

            sb.Append(string.Format(format, "MACCD", MACAddr));

            // MaskLoginPref

            sb.Append(string.Format(format, "MLP", MaskLoginPref));

            // KMCallBackResult

            sb.Append(string.Format(format, "CBR", KMCallBackResult));

            //SNColIndex

            sb.Append(string.Format(format, "SNCN", SNColName));

            //SNKeyColIndex

            sb.Append(string.Format(format, "SNKCN", SNKeyColName));

            // RandomSeed

            sb.Append(string.Format(format, "RND", RandomSeed));

            // DBSrvMachineName

            sb.Append(string.Format(format, "DMN", DBSrvMachineName));

            // DBVersion

            sb.Append(string.Format(format, "DV", DBVersion));
            //RegExpireDate
            sb.Append(string.Format(format, "RED", RegExpireDate));
            // The 34 entries follow a fixed order and fixed keys. Changing either alters the
            // packed text and, through the middle byte, can change the validation code.
            sb.Append(string.Format(format, "IOVE", IgnoreOnValidationError));
            sb.Append(string.Format(format, "NAC", NewAuthCount));
            sb.Append(string.Format(format, "AMI", AuthModuleIds));
            sb.Append(string.Format(format, "SCMBCID", SCMBindCustId));
            sb.Append(string.Format(format, "SLTAC", SLTAuthCount));
            //移除最后生成的“!!”分割符
            sb.Length -= 1;
            sb.Length -= 1;
            // The two decrements remove the "!!" after the SLTAC entry, so the text ends with
            // "}}". With 34 entries appended, the builder is always long enough for this.
            return sb.ToString();
        }

        #endregion
    }
}
