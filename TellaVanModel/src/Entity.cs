/*
 * Defines the data objects for operators, system addresses, registration details, installation
 * records and dictionary entries, plus an empty base class that most of them inherit; UrlAddr and
 * RegInfo do not. Each type keeps its values in private fields behind get/set properties, and only
 * the properties carry [DataMember]. Data-contract serialization therefore names members by
 * property, while [Serializable] binary serialization works on the fields, so renaming either
 * changes one of those formats. No type validates or converts anything, and no field has an
 * initializer, so unset values are the CLR defaults: 0, false, null or DateTime.MinValue.
 */
using System;
using System.Runtime.Serialization;

namespace TellaVan.Model
{
    /// <summary>
    /// 实体类
    /// </summary>
    [Serializable]
    [DataContract]
    public class Entity
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public Entity()
        {
        }
    }

    /// <summary>
    /// 经办人
    /// </summary>
    [Serializable]
    [DataContract]
    public class CustOper : Entity
    {
        /// <summary>
        /// An integer key that stays 0 until assigned; the class does not generate it.
        /// </summary>
        int _ID;
        [DataMember]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// Links the operator to a customer by the customer's string code; the class does not check
        /// that such a customer exists.
        /// </summary>
        string _custId;
        [DataMember]
        public string CustId
        {
            get { return _custId; }
            set { _custId = value; }
        }

        string _operId;
        [DataMember]
        public string OperId
        {
            get { return _operId; }
            set { _operId = value; }
        }
        string _operName;
        [DataMember]
        public string OperName
        {
            get { return _operName; }
            set { _operName = value; }
        }
        /// <summary>
        /// Stored and serialized exactly as set; any hashing or encoding is up to the code that
        /// fills it.
        /// </summary>
        string _operPwd;
        [DataMember]
        public string OperPwd
        {
            get { return _operPwd; }
            set { _operPwd = value; }
        }
        /// <summary>
        /// A single string rather than a list, so several roles must share one value in whatever
        /// format the producer uses.
        /// </summary>
        string _roleNames;
        [DataMember]
        public string RoleNames
        {
            get { return _roleNames; }
            set { _roleNames = value; }
        }
        /// <summary>
        /// Left at DateTime.MinValue unless the creator assigns a time; the class never stamps it
        /// itself.
        /// </summary>
        DateTime _operDate;
        [DataMember]
        public DateTime OperDate
        {
            get { return _operDate; }
            set { _operDate = value; }
        }


    }

    /// <summary>
    /// 系统地址
    /// </summary>
    [Serializable]
    [DataContract]
    public class UrlAddr
    {
        int _ID;
        /// <summary>
        /// 地址ID
        /// </summary>
        [DataMember]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// Defaults to false, so a newly built address reads as disabled until IsEnable is set.
        /// </summary>
        bool _IsEnable;
        /// <summary>
        /// 是否启用
        /// </summary>
        [DataMember]
        public bool IsEnable
        {
            get { return _IsEnable; }
            set { _IsEnable = value; }
        }
        /// <summary>
        /// Kept as the full address text; the class does not parse it as a URI.
        /// </summary>
        private string _Addr;
        /// <summary>
        /// 完整网络地址
        /// </summary>
        [DataMember]
        public string Addr
        {
            get { return _Addr; }
            set { _Addr = value; }
        }

        /// <summary>
        /// A plain int that defaults to 0; the class does not define which direction ranks higher,
        /// and it does not sort by it.
        /// </summary>
        private int _Priority;
        /// <summary>
        /// 优先级
        /// </summary>
        [DataMember]
        public int Priority
        {
            get { return _Priority; }
            set { _Priority = value; }
        }

        /// <summary>
        /// 地址描述，如：销售系统官网
        /// </summary>
        private string _ShortName;
        /// <summary>
        /// 地址描述，如：销售系统官网
        /// </summary>
        [DataMember]
        public string ShortName
        {
            get { return _ShortName; }
            set { _ShortName = value; }
        }
    }

    /// <summary>
    /// 录入信息
    /// </summary>
    [Serializable]
    [DataContract]
    public class RegInfo
    {
        /// <summary>
        /// The customer code. Together with the fields below it makes up one registration
        /// submission, and the class holds each one independently with no cross-checks.
        /// </summary>
        string _CustId;
        /// <summary>
        /// 客户ID
        /// </summary>
        [DataMember]
        public string CustId
        {
            get { return _CustId; }
            set { _CustId = value; }
        }
        string _CustName;
        /// <summary>
        /// 客户名称
        /// </summary>
        [DataMember]
        public string CustName
        {
            get { return _CustName; }
            set { _CustName = value; }
        }
        /// <summary>
        /// The property name is also the data-contract member name, so renaming it changes the
        /// serialized form that peers must match.
        /// </summary>
        string _ProvinveName;
        /// <summary>
        /// 所在省名称
        /// </summary>
        [DataMember]
        public string ProvinveName
        {
            get { return _ProvinveName; }
            set { _ProvinveName = value; }
        }
        string _CityName;
        /// <summary>
        /// 所在市名称
        /// </summary>
        [DataMember]
        public string CityName
        {
            get { return _CityName; }
            set { _CityName = value; }
        }
        string _BusinessType;
        /// <summary>
        /// 所属行业
        /// </summary>
        [DataMember]
        public string BusinessType
        {
            get { return _BusinessType; }
            set { _BusinessType = value; }
        }
        string _ResellerId;
        /// <summary>
        /// 经销商ID
        /// </summary>
        [DataMember]
        public string ResellerId
        {
            get { return _ResellerId; }
            set { _ResellerId = value; }
        }
        string _Contacter;
        /// <summary>
        /// 联系人
        /// </summary>
        [DataMember]
        public string Contacter
        {
            get { return _Contacter; }
            set { _Contacter = value; }
        }
        /// <summary>
        /// A mobile number held as free text with no format check.
        /// </summary>
        string _ContacterMobileNum;
        /// <summary>
        /// 手机
        /// </summary>
        [DataMember]
        public string ContacterMobileNum
        {
            get { return _ContacterMobileNum; }
            set { _ContacterMobileNum = value; }
        }
        /// <summary>
        /// This field and the next two are kept as separate strings; the class does not combine
        /// them into a connection string.
        /// </summary>
        string _DbInstanceName;
        /// <summary>
        /// 数据库实例名
        /// </summary>
        [DataMember]
        public string DbInstanceName
        {
            get { return _DbInstanceName; }
            set { _DbInstanceName = value; }
        }
        string _DbName;
        /// <summary>
        /// 数据库名称
        /// </summary>
        [DataMember]
        public string DbName
        {
            get { return _DbName; }
            set { _DbName = value; }
        }
        string _DbSrvName;
        /// <summary>
        /// 数据库服务名称
        /// </summary>
        [DataMember]
        public string DbSrvName
        {
            get { return _DbSrvName; }
            set { _DbSrvName = value; }
        }
        /// <summary>
        /// An opaque identifier string; nothing in this class reads the hardware or formats the
        /// value.
        /// </summary>
        string _HardDiskCode;
        /// <summary>
        /// 硬件主板编号
        /// </summary>
        [DataMember]
        public string HardDiskCode
        {
            get { return _HardDiskCode; }
            set { _HardDiskCode = value; }
        }
        string _MacCode;
        /// <summary>
        /// MAC编号
        /// </summary>
        [DataMember]
        public string MacCode
        {
            get { return _MacCode; }
            set { _MacCode = value; }
        }
        /// <summary>
        /// MaskLoginPref and LoginPageUrl are independent strings; the class does not derive one
        /// from the other.
        /// </summary>
        string _MaskLoginPref;
        /// <summary>
        /// 进入软件登录页面的url前缀
        /// </summary> 
        [DataMember]
        public string MaskLoginPref
        {
            get { return _MaskLoginPref; }
            set { _MaskLoginPref = value; }
        }

        string _LoginPageUrl;
        /// <summary>
        /// 软件真实登陆URL
        /// </summary>
        [DataMember]
        public string LoginPageUrl
        {
            get { return _LoginPageUrl; }
            set { _LoginPageUrl = value; }
        }

        string _ProdId;
        /// <summary>
        /// 产品ID
        /// </summary>
        [DataMember]
        public string ProdId
        {
            get { return _ProdId; }
            set { _ProdId = value; }
        }
        /// <summary>
        /// 软件安装日期
        /// </summary>
        private string _InstallDate;
        /// <summary>
        /// 软件安装日期
        /// </summary>
        [DataMember]
        public string InstallDate
        {
            // Returns the stored text unchanged. Unlike InstallRec.InstallDate it is a string, so
            // copying a value between the two needs an explicit parse or format.
            get { return _InstallDate; }
            set { _InstallDate = value; }
        }     
        /// <summary>
        /// 数据库版本
        /// </summary>
        private string _DBVersion;
        /// <summary>
        /// 数据库版本
        /// </summary>
        [DataMember]
        public string DBVersion
        {
            get { return _DBVersion; }
            set { _DBVersion = value; }
        }
      
        /// <summary>
        /// Hash text carried as given; the class does not compute or verify it.
        /// </summary>
        private string _CoreDllHashCode;
        [DataMember]
        public string CoreDllHashCode
        {
            get { return _CoreDllHashCode; }
            set { _CoreDllHashCode = value; }
        }
       
        /// <summary>
        /// Defaults to false when not set; as a bool it cannot express an unknown state.
        /// </summary>
        private bool _IsFirstrTimeSubmit;
        [DataMember]
        public bool IsFirstrTimeSubmit
        {
            get { return _IsFirstrTimeSubmit; }
            set { _IsFirstrTimeSubmit = value; }
        }

        private string _CustNo;
        /// <summary>
        /// 客户编号
        /// </summary>
        [DataMember]
        public string CustNo
        {
            get { return _CustNo; }
            set { _CustNo = value; }
        }

        /// <summary>
        /// Stays null unless set; the class does not relate it to CustId.
        /// </summary>
        private string _SCMBindCustId;
        /// <summary>
        /// SCM需要绑定的客户ID
        /// </summary>
        [DataMember]
        public string SCMBindCustId
        {
            get { return _SCMBindCustId; }
            set { _SCMBindCustId = value; }
        }
    }

    /// <summary>
    /// 安装记录
    /// </summary>
    [Serializable]
    [DataContract]
    public class InstallRec : Entity
    {
        int _ID;
        [DataMember]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// Named ProductId here while RegInfo uses ProdId, so code that maps one type to the other
        /// must pair them by hand.
        /// </summary>
        string _ProductId;
        /// <summary>
        /// 产品ID
        /// </summary>
        [DataMember]
        public string ProductId
        {
            get { return _ProductId; }
            set { _ProductId = value; }
        }
        string _CustId;
        /// <summary>
        /// 客户ID
        /// </summary>
        [DataMember]
        public string CustId
        {
            get { return _CustId; }
            set { _CustId = value; }
        }
        
        DateTime _InstallDate;
        /// <summary>
        /// 安装日期
        /// </summary>
        [DataMember]
        public DateTime InstallDate
        {
            get { return _InstallDate; }
            set { _InstallDate = value; }
        }

        /// <summary>
        /// The IP text and the province and city derived from it are stored independently; the
        /// class neither validates the address nor looks up its location.
        /// </summary>
        string _IpAddr;
        /// <summary>
        /// 外网IP地址
        /// </summary>
        [DataMember]
        public string IpAddr
        {
            get { return _IpAddr; }
            set { _IpAddr = value; }
        }
        string _ProvinceFromIp;
        /// <summary>
        /// 外网IP所在省
        /// </summary>
        [DataMember]
        public string ProvinceFromIp
        {
            get { return _ProvinceFromIp; }
            set { _ProvinceFromIp = value; }
        }
        string _CityFromIp;
        /// <summary>
        /// 外网IP所在市县
        /// </summary>
        [DataMember]
        public string CityFromIp
        {
            get { return _CityFromIp; }
            set { _CityFromIp = value; }
        }
        /// <summary>
        /// Separate from InstallDate; both default to DateTime.MinValue when unset.
        /// </summary>
        DateTime _OperDate;
        [DataMember]
        public DateTime OperDate
        {
            get { return _OperDate; }
            set { _OperDate = value; }
        }

        string _CoreDllHashCode;
        /// <summary>
        /// 核心dll哈希值
        /// </summary>
        [DataMember]
        public string CoreDllHashCode
        {
            get { return _CoreDllHashCode; }
            set { _CoreDllHashCode = value; }
        }
        /// <summary>
        /// An opaque string carried as given; nothing here generates or checks it.
        /// </summary>
        string _SafeCode;
        [DataMember]
        public string SafeCode
        {
            get { return _SafeCode; }
            set { _SafeCode = value; }
        }
    }

    /// <summary>
    /// 字典
    /// </summary>
    [Serializable]
    [DataContract]
    public class SysDict : Entity
    {
        int _ID;
        [DataMember]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// Each entry pairs an OptionId with an OptionName under a DictType string; the class
        /// enforces no uniqueness or ordering among entries.
        /// </summary>
        string _DictType;
        [DataMember]
        public string DictType
        {
            get { return _DictType; }
            set { _DictType = value; }
        }
        string _OptionId;
        [DataMember]
        public string OptionId
        {
            get { return _OptionId; }
            set { _OptionId = value; }
        }
        string _OptionName;
        [DataMember]
        public string OptionName
        {
            get { return _OptionName; }
            set { _OptionName = value; }
        }
        DateTime _OperDate;
        [DataMember]
        public DateTime OperDate
        {
            get { return _OperDate; }
            set { _OperDate = value; }
        }
    }

    
}
