/*
 * Two plain data records derived from Entity. AuthRec holds one authorization change as paired old
 * and new values. CustSalesStat holds one customer's sales totals for a given year and month.
 * Every property is a bare get/set over a private field, with no validation, defaults or computed
 * values, so any checks must happen in the code that fills them. Both classes are marked for
 * DataContract serialization, which goes through the DataMember properties, and for binary
 * serialization through [Serializable], which writes the private fields.
 */
using Quanerel.Core;
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;


namespace TellaVan.Model
{
    /// <summary>
    /// 授权复核记录表
    /// </summary>
    [DataContractAttribute]   
    [Serializable]
    public class AuthRec : Entity
    {
                
        /// <summary>
        /// Because [DataMember] sits on the properties while [Serializable] works on fields, the
        /// two serialized forms depend on different names. Renaming a property changes the data
        /// contract, and renaming a backing field such as _ID changes the binary form. Nothing here
        /// assigns ID, so a new instance holds 0 until a caller sets it.
        /// </summary>
        private int _ID;
        /// <summary>
        /// 自增列
        /// </summary>
        [DataMemberAttribute]
        public int ID
        {
            get{ return _ID;}
            set{ _ID=value;}
        }        
        private string _CustId;
        /// <summary>
        /// 客户编号
        /// </summary>
        [DataMemberAttribute]
        public string CustId
        {
            get{ return _CustId;}
            set{ _CustId=value;}
        }        
        private string _ResellerId;
        /// <summary>
        /// 经销商编号
        /// </summary>
        [DataMemberAttribute]
        public string ResellerId
        {
            get{ return _ResellerId;}
            set{ _ResellerId=value;}
        }        
        private string _ProductionType;
        /// <summary>
        /// 加密锁产品类型
        /// </summary>
        [DataMemberAttribute]
        public string ProductionType
        {
            get{ return _ProductionType;}
            set{ _ProductionType=value;}
        }        
        /// <summary>
        /// The Old/New pairs below are stored side by side with no link between them. The setters
        /// never check that the new serial number, count or date differs from or exceeds the old
        /// one.
        /// </summary>
        private string _OldSN;
        /// <summary>
        /// 授权锁旧序列号
        /// </summary>
        [DataMemberAttribute]
        public string OldSN
        {
            get{ return _OldSN;}
            set{ _OldSN=value;}
        }        
        private string _NewSN;
        /// <summary>
        /// 授权锁新序列号
        /// </summary>
        [DataMemberAttribute]
        public string NewSN
        {
            get{ return _NewSN;}
            set{ _NewSN=value;}
        }        
        /// <summary>
        /// No difference is computed. A caller wanting the increase subtracts the two, e.g. old 5
        /// and new 8 give 3 added. Negative values are accepted as is.
        /// </summary>
        private int _OldAllowedAuthCount;
        /// <summary>
        /// 到期前可授权度
        /// </summary>
        [DataMemberAttribute]
        public int OldAllowedAuthCount
        {
            get{ return _OldAllowedAuthCount;}
            set{ _OldAllowedAuthCount=value;}
        }        
        private int _NewAllowedAuthCount;
        /// <summary>
        /// 授权后可授权度
        /// </summary>
        [DataMemberAttribute]
        public int NewAllowedAuthCount
        {
            get{ return _NewAllowedAuthCount;}
            set{ _NewAllowedAuthCount=value;}
        }        
        /// <summary>
        /// DateTime is a non-nullable value type, so an unset date reads as DateTime.MinValue
        /// rather than null. Code that handles a missing date must test for that value.
        /// </summary>
        private DateTime _OldExpireDate;
        /// <summary>
        /// 授权前的到期日
        /// </summary>
        [DataMemberAttribute]
        public DateTime OldExpireDate
        {
            get{ return _OldExpireDate;}
            set{ _OldExpireDate=value;}
        }        
        private DateTime _NewExpireDate;
        /// <summary>
        /// 授权后的到期日
        /// </summary>
        [DataMemberAttribute]
        public DateTime NewExpireDate
        {
            get{ return _NewExpireDate;}
            set{ _NewExpireDate=value;}
        }        
        /// <summary>
        /// The listed operation types are only a convention. Any string, including null or a
        /// misspelling, is stored unchanged.
        /// </summary>
        private string _OperType;
        /// <summary>
        /// 操作类型。约定：新购、增加授权、增加年限
        /// </summary>
        [DataMemberAttribute]
        public string OperType
        {
            get{ return _OperType;}
            set{ _OperType=value;}
        }        
        private string _OperId;
        /// <summary>
        /// 操作员编号。数据管理人员工号
        /// </summary>
        [DataMemberAttribute]
        public string OperId
        {
            get{ return _OperId;}
            set{ _OperId=value;}
        }        
        /// <summary>
        /// The format in the summary only describes how the value is shown. The DateTime itself
        /// carries no format, and its Kind (local or UTC) is whatever the caller supplies.
        /// </summary>
        private DateTime _OperDate;
        /// <summary>
        /// YYYY-MM-DD HH:mm:ss
        /// </summary>
        [DataMemberAttribute]
        public DateTime OperDate
        {
            get{ return _OperDate;}
            set{ _OperDate=value;}
        }        
    }
    
    /// <summary>
    /// 客户销售统计月度汇总表
    /// </summary>
    [DataContractAttribute]   
    [Serializable]
    public class CustSalesStat : Entity
    {
                
        private int _ID;
        /// <summary>
        /// 自增列
        /// </summary>
        [DataMemberAttribute]
        public int ID
        {
            get{ return _ID;}
            set{ _ID=value;}
        }        
        private string _CustId;
        /// <summary>
        /// 客户编号
        /// </summary>
        [DataMemberAttribute]
        public string CustId
        {
            get{ return _CustId;}
            set{ _CustId=value;}
        }        
        /// <summary>
        /// StatYear and StatMonth are plain ints with no range check, so a month of 0 or 13 is
        /// stored as is. Nothing here keeps one row per customer and month.
        /// </summary>
        private int _StatYear;
        /// <summary>
        /// 统计年份
        /// </summary>
        [DataMemberAttribute]
        public int StatYear
        {
            get{ return _StatYear;}
            set{ _StatYear=value;}
        }        
        private int _StatMonth;
        /// <summary>
        /// 统计月份
        /// </summary>
        [DataMemberAttribute]
        public int StatMonth
        {
            get{ return _StatMonth;}
            set{ _StatMonth=value;}
        }        
        private string _BranchName;
        /// <summary>
        /// 公司分支机构名称
        /// </summary>
        [DataMemberAttribute]
        public string BranchName
        {
            get{ return _BranchName;}
            set{ _BranchName=value;}
        }        
        private string _BranchPropertyName;
        /// <summary>
        /// 分支机构属性
        /// </summary>
        [DataMemberAttribute]
        public string BranchPropertyName
        {
            get{ return _BranchPropertyName;}
            set{ _BranchPropertyName=value;}
        }        
        private string _BranchRegionName;
        /// <summary>
        /// 分支机构所属大区。需要经营数据管理系统维护
        /// </summary>
        [DataMemberAttribute]
        public string BranchRegionName
        {
            get{ return _BranchRegionName;}
            set{ _BranchRegionName=value;}
        }        
        /// <summary>
        /// decimal keeps currency amounts exact in base ten, avoiding the rounding of double. An
        /// unset amount reads as 0.
        /// </summary>
        private decimal _SalesSum;
        /// <summary>
        /// 有效金额
        /// </summary>
        [DataMemberAttribute]
        public decimal SalesSum
        {
            get{ return _SalesSum;}
            set{ _SalesSum=value;}
        }        
        /// <summary>
        /// Gross profit is stored independently of SalesSum. No margin or ratio is derived, and
        /// nothing requires it to stay below the sales amount.
        /// </summary>
        private decimal _SalesGrossProfile;
        /// <summary>
        /// 毛利
        /// </summary>
        [DataMemberAttribute]
        public decimal SalesGrossProfile
        {
            get{ return _SalesGrossProfile;}
            set{ _SalesGrossProfile=value;}
        }        
        private DateTime _OperDate;
        /// <summary>
        /// 更新日期
        /// </summary>
        [DataMemberAttribute]
        public DateTime OperDate
        {
            get{ return _OperDate;}
            set{ _OperDate=value;}
        }        
    }
}
