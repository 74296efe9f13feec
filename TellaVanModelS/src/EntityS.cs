/*
 * Declares plain data records for customers, licences, resellers, products and usage statistics.
 * Almost every type derives from the empty EntityS base, except UrlAddrS and Class1. Each record
 * is just a set of public fields that callers fill directly, with no checks on the values. The few
 * read-only properties build display text from those fields each time they are read, so the field
 * must be set before the property is read. Fields left unassigned keep their defaults: null for
 * strings and arrays, 0 for numbers, false for bools, and DateTime.MinValue for dates.
 */
using System;

namespace TellaVan.ModelS
{
    /// <summary>
    /// 实体基类。
    /// </summary>
    public class EntityS
    {

        /// <summary>
        /// Has no state to set up. Its only job is to keep EntityS constructible without arguments,
        /// and every derived record's empty constructor chains to it implicitly.
        /// </summary>
        public EntityS()
        { }
    }

    /// <summary>
    /// 电话回访记录实体。
    /// </summary>
    public class CustTelVisitingS : EntityS
    {
        /// <summary>
        /// Until assigned this is 0, so a record built in memory cannot be told apart from one
        /// whose stored key really is 0.
        /// </summary>
        public int ID;
        public string CustId;
        public string CustName;
        public string VisitingResult;
        public string OperId;
        /// <summary>
        /// Is DateTime.MinValue until set, which is the same sentinel that StatDateString further
        /// down treats as "no date".
        /// </summary>
        public DateTime OperDate;
        public string Remark;
        public CustTelVisitingS()
        { }
    }

    /// <summary>
    /// 授权调整记录实体。
    /// </summary>
    public class AuthRecS : EntityS
    {
        public int ID;
        public string CustId;
        public string CustName;
        public string ResellerId;
        public string ResellerName;
        public string ProductionType;
        public string ProductionTypeName;
        public string OldSN;
        public string NewSN;
        /// <summary>
        /// The Old/New pairs for counts and expiry dates let a single record describe both sides of
        /// an adjustment, so nothing needs the previous row to show what changed.
        /// </summary>
        public int OldAllowedAuthCount;
        public int NewAllowedAuthCount;
        public DateTime OldExpireDate;
        public DateTime NewExpireDate;
        public string OperType;
        public string OperTypeName;
        public string OperId;
        public DateTime OperDate;
        public AuthRecS()
        { }
    }


    /// <summary>
    /// 授权验证记录实体。
    /// </summary>
    public class ValidationRecS : EntityS
    {
        /// <summary>
        /// Compares against the exact string "1". Null, "0", " 1" and every other value all give
        /// the invalid label "无效", so only "1" yields "有效".
        /// </summary>
        public string IsValidName
        {
            get
            {
                return this.IsValid == "1" ? "有效" : "无效";
            }
        }

        public int ID;
        public string CustId;
        public string CustName;
        public string HarewareCodeOnClientSrv;
        public string SNOnClientSrv;
        public string HardwareCodeOnIDCServer;
        public string SNOnIDCServer;
        public string CoreDllHashCodeOnClientSrv;
        public DateTime ValidationDate;
        /// <summary>
        /// Holds the validity flag as a string rather than a bool, which is why IsValidName
        /// compares text.
        /// </summary>
        public string IsValid;
        public DateTime OperDate;
        /// <summary>
        /// 授权验证摘要信息。
        /// </summary>
        public string ValidationSummary;

        //本次验证到的客户名。
        public string AuthCustName;
        //查到的真正的客户名。
        public string RealCustName;
        public ValidationRecS()
        { }
    }

    /// <summary>
    /// 产品实体。
    /// </summary>
    public class ProductS : EntityS
    {
        public string Code;
        public string Name;
        public string IsOnSale;
        public string AuthType;
        public string AuthTypeName;
        public string ProductType;
        public string ProductTypeName;
        public string LatestVersion;
        public DateTime OperDate;
        /// <summary>
        /// Starts at 0 when unassigned, so a product read without this field looks as if it grants
        /// no licences.
        /// </summary>
        public int DefaultAuthCount;

        /// <summary>
        /// Follows the same rule as IsValidName: only the exact string "1" in IsOnSale gives "正常".
        /// Null or anything else gives "停止销售", so an unset product shows as not on sale.
        /// </summary>
        public string IsOnSaleName
        {
            get
            {
                return this.IsOnSale == "1" ? "正常" : "停止销售";
            }
        }

        public ProductS()
        { }
    }

    /// <summary>
    /// 非法请求记录实体。
    /// </summary>
    public class IllegalRequestS : EntityS
    {
        public int ID;
        public string CustId;
        public string CustName;
        public string MethodName;
        public string IpAddr;
        public string Remark;

        public IllegalRequestS()
        { }
    }

    /// <summary>
    /// 客户登录统计实体。
    /// </summary>
    public class CustLoginStatS : EntityS
    {
        public int ID;
        public string CustId;
        public string CustName;
        public DateTime StatDate;
        public int LoginCount;
        public DateTime OperDate;

        /// <summary>
        /// An unset StatDate equals DateTime.MinValue because DateTime is a struct, and it maps to
        /// an empty string instead of a formatted year. Any other date becomes a four-digit year, a
        /// hyphen and a two-digit month, with day and time dropped. So every date in the same month
        /// renders the same text.
        /// </summary>
        public string StatDateString
        {
            get
            {
                if (StatDate == DateTime.MinValue)
                    return "";
                else
                    return StatDate.ToString("yyyy-MM");
            }
        }
 
        public CustLoginStatS()
        { }
    }

    /// <summary>
    /// 代理商授权调整记录实体。
    /// </summary>
    public class AgencyOperationFlowS : EntityS
    {
        public int ID;
        public string ResellerId;
        public string ResellerName;
        public string CustId;
        public string CustName;
        public string OperType;
        public string OperTypeName;
        public int AuthCount;
        public string AuthType;
        public string AuthTypeName;
        public DateTime ExpireDate;
        public DateTime OperDate;
        public string Remark;

        public AgencyOperationFlowS()
        { }
    }

    /// <summary>
    /// 服务器地址。
    /// </summary>
    public class UrlAddrS
    {
        /// <summary>
        /// Unlike the other records this class does not derive from EntityS. IsEnable defaults to
        /// false and Priority to 0, and nothing here orders or filters addresses by them.
        /// </summary>
        public int ID;
        public string ShortName;
        public bool IsEnable;
        public string Addr;
        public int Priority;

        public UrlAddrS()
        { }
    }

    /// <summary>
    /// 客户反馈记录实体。
    /// </summary>
    public class CustFeedBackS : EntityS
    {
        public int ID;
        public string CustId;
        public string CustName;
        public string Title;
        public string Content;
        public string FileLocation;
        public DateTime OperDate;
        public string Contacter;
        public string ContacterMobileNum;
	public CustFeedBackS()
	{ }
    }

    /// <summary>
    /// 代理商充值流水记录实体。
    /// </summary>
    public class ResellerRechargeFlowS : EntityS
    {
        public int ID;
        public string ResellerId;
        public string ResellerName;
        /// <summary>
        /// Uses decimal so amounts keep exact base-10 values. Adding several recharges will not
        /// collect binary rounding error, as double could.
        /// </summary>
        public decimal RechargeAmt;
        public DateTime OperDate;
        public string Remark;
        public ResellerRechargeFlowS()
        { }
    }

    /// <summary>
    /// Holds paired client-side and IDC-server copies of serial number, hardware code, licence
    /// count and expiry date. A mismatch between the two sides can then be recorded together with
    /// its IllegalType in one row.
    /// </summary>
    public class IllegalAuthS : EntityS
    {
        public int ID;
        public string CustId;
        public string CustName;
        public string SNOnClientSrv;
        public string CoreDllHashCodeOnClientSrv;
        public string HarewareCodeOnClientSrv;
        public string SNOnIDCSrv;
        public string HardwareCodeOnIDCSrv;
        public DateTime OperDate;
        public int AuthCountOnIDCSrv;
        public int AuthCountOnClientSrv;
        public DateTime ExpireDateOnIDCSrv;
        public DateTime ExpireDateOnClientSrv;
        public string IllegalType;
        public string IllegalTypeName;
        public string Remark;

        public IllegalAuthS()
        { }
    }
    /// <summary>
    /// 客户注册信息实体。
    /// </summary>
    public class CustValidationInfoS : EntityS
    {
        public string CustId;
        public string ProductId;
        public string ProdVersion;
        public string CustName;
        public string BusinessType;
        public string CompanyProvince;
        public string CompanyCity;
        public string Contacter;
        public string ContacterMobileNum;
        public string ResellerId;
        public string ResellerName;
        public DateTime InstallDate;
        public DateTime FirstLoginDate;
        public DateTime FirstGrantAuthDate;
        public DateTime LastOnlineValidateDate;
        /// <summary>
        /// Holds the licence count as a string here, while other records use int. Code that needs
        /// it as a number must parse it and deal with null or non-numeric text.
        /// </summary>
        public string AuthCount;
        public DateTime ExpireDate;
        public string AuthType;
        /// <summary>
        /// DBSrvName, DBInstanceName and DBName have the same names as the fields in
        /// CustDbChangeRecS, so a change record's values can be copied straight across.
        /// </summary>
        public string DBSrvName;
        public string DBInstanceName;
        public string DBName;
        public string HardDiskCode;
        public string MACAddr;
        public string Status;
        public string StatusName;
        public string Remark;
        public string MaskLoginPref;
        public string LoginPageUrl;
        public DateTime OperDate;
        public string DBVersion;
        public int DelayExpireDateTimes;
        public DateTime RegExpireDate;
        public string IgnoreOnValidationError;
        public DateTime UpdateRegInfoDate;
        public string StatusBeforeDisable;

        /// <summary>
        /// Is a separate field from ProductId and is not derived from it. Both must be filled for
        /// the pair to agree.
        /// </summary>
        public string ProductName;

        public CustValidationInfoS()
        { }
    }

    /// <summary>
    /// 安装记录实体。
    /// </summary>
    public class InstallRecS : EntityS
    {
        public int ID;
        public string ProductId;
        public string ProductName;
        public string CustId;
        public string CustName;
        public DateTime InstallDate;
        public string IpAddr;
        public string ProvinceFromIp;
        public string CityFromIp;
        public DateTime OperDate;
        public string CoreDllHashCode;
        public string SafeCode;
        public string MaskLoginPref;

        public InstallRecS()
        { }
    }

    /// <summary>
    /// 授权操作日志实体。
    /// </summary>
    public class AuthOperLogS : EntityS
    {
        public int ID;
        public string CustId;
        public string CustName;
        public string IpAddr;
        public DateTime OperDate;
        public string Remark;
        public string Description;
        public string OperId;
        public string OperType;
	public AuthOperLogS()
	{ }
    }

    /// <summary>
    /// 客户销售统计信息。
    /// </summary>
    public class CustSalesStatS : EntityS
    {
        public int ID;
        public string CustId;
        public string CustName;
        /// <summary>
        /// StatYear and StatMonth are plain ints with no range check. A month of 0 or 13 is
        /// accepted as given, unlike the DateTime used by the other statistics records.
        /// </summary>
        public int StatYear;
        public int StatMonth;
        public string BranchName;
        public string BranchPropertyName;
        public string BranchRegionName;
        public decimal SalesSum;
        /// <summary>
        /// Is decimal like SalesSum, so sums of monthly figures stay exact.
        /// </summary>
        public decimal SalesGrossProfile;
        public DateTime OperDate;

	public CustSalesStatS()
	{ }
    }

    /// <summary>
    /// 供应商记录实体。
    /// </summary>
    public class CustSupplierS : EntityS
    {
        public int ID;
        public string CustId;
        public string CustName;
        public string SupplierName;
        public string SupplierRegionName;
        public string SupplierAddr;
        public string Contacter;
        public string ContacterMobileNum;
        public DateTime OperDate;
	public CustSupplierS()
	{ }
    }

    /// <summary>
    /// 客户功能使用统计信息。
    /// </summary>
    public class CustFuncUseStatS : EntityS
    {
        public int ID;
        public string CustId;
        public string CustName;
        public string FuncName;
        public DateTime StatDate;
        public int UseCount;
        public DateTime OperDate;

        /// <summary>
        /// Uses the same rule as CustLoginStatS.StatDateString: DateTime.MinValue gives an empty
        /// string, and any other date gives year and month only.
        /// </summary>
        public string StatDateString
        {
            get
            {
                if (StatDate == DateTime.MinValue)
                    return "";
                else
                    return StatDate.ToString("yyyy-MM");
            }
        }
	public CustFuncUseStatS()
	{ }
    }

    /// <summary>
    /// 系统配置实体。
    /// </summary>
    public class SysSettingS : EntityS
    {
        /// <summary>
        /// The key here is a string, while most other records use an int ID, so lookups must
        /// compare text.
        /// </summary>
        public string ID;
        public string Name;
        public string Value;
        public string Remark;
	public SysSettingS()
	{ }
    }

    /// <summary>
    /// 客户端操作员实体。
    /// </summary>
    public class CustOperS : EntityS
    {
        public int ID;
        public string CustId;
        public string CustName;
        public string OperId;
        public string OperPwd;
        public string RoleNames;
        public DateTime OperDate;
        public string OperName;
	public CustOperS()
	{ }
    }

    /// <summary>
    /// 客户名称变更记录实体。
    /// </summary>
    public class CustNameChangeRecS : EntityS
    {
        public int ID;
        public string CustId;
        public string CustName;
        public string Remark;
        /// <summary>
        /// Keeps the old name in CustName next to NewCustName, so one record shows both sides of
        /// the rename.
        /// </summary>
        public string NewCustName;
        public DateTime OperDate;

        public CustNameChangeRecS()
        { }
    }

    /// <summary>
    /// 系统字典实体。
    /// </summary>
    public class SysDictS : EntityS
    {
        public int ID;
        /// <summary>
        /// Nothing here stops two entries from sharing the same DictType and OptionId. Any
        /// uniqueness must come from wherever these records are stored.
        /// </summary>
        public string DictType;
        public string OptionId;
        public string OptionName;
        public DateTime OperDate;

        public SysDictS()
        { }
    }

    /// <summary>
    /// 客户商品统计实体。
    /// </summary>
    public class CustItemStatS : EntityS
    {
        public int ID;
        public string CustId;
        public string CustName;
        public string ItemClsName;
        public string ParentItemClsName;
        public int ItemsCount;
        public DateTime OperDate;

        public CustItemStatS()
        { }
    }

    /// <summary>
    /// Stores a snapshot of the database location fields for one customer together with when it was
    /// recorded.
    /// </summary>
    public class CustDbChangeRecS:EntityS
    {
        public int ID;
        public string CustId;
        public string CustName;
        public string DBSrvName;
        public string DBName;
        public string DBInstanceName;
        public DateTime OperDate;

        public CustDbChangeRecS()
        { }
    }

    public class AbnormalFileModRecS : EntityS
    {
        public int ID;
        public string CustId;
        public string CustName;
        public string DefaultDllHashCode;
        public string CoreDllHashCodeOnClient;
        public DateTime OperDate;
        public string Remark;
        public string CoreDllFileFullName;
        /// <summary>
        /// Is an array, which is a reference type. Assigning it to another record shares the same
        /// bytes rather than copying them, so changing one changes both.
        /// </summary>
        public byte[] CoreDllBinaryOnClient;

        public AbnormalFileModRecS()
        { }
    }

    /// <summary>
    /// Has no fields and does not derive from EntityS, so it carries no data.
    /// </summary>
    public class Class1
    {
        public Class1()
        { }
    }

    /// <summary>
    /// The branch fields use the same names as the branch columns in CustSalesStatS.
    /// ParentBranchName adds one level of hierarchy as plain text, not as a link to another record.
    /// </summary>
    public class CustBranchS : EntityS
    {
        public int ID;
        public string CustId;
        public string CustName;
        public string BranchRegionName;
        public string BranchName;
        public string BranchPropertyName;
        public string ParentBranchName;
        public DateTime OperDate;

        public CustBranchS()
        { }
    }




}
