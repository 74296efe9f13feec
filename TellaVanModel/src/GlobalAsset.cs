namespace TellaVan.Model
{
	public static partial class GlobalAsset
	{
		public partial class Sql
		{
		}

		/// <summary>
		/// Short codes for licence-key attributes. Each one is paired by member name with an entry
		/// in AuthKeyFriendlyName, so a new attribute needs a member in both classes. Every code
		/// must stay unique within this class.
		/// </summary>
		public class AuthKey
		{
			/// <summary>
			/// These are const, so their values are copied into each assembly that uses them at
			/// build time. A changed code only takes effect there once that assembly is rebuilt.
			/// </summary>
			public const string LastOnlineValidationDate = "LVD"; //上一次联网验证的时间
			public const string ProdId = "PID";
			public const string ProdType = "PT";
			public const string ProdAuthType = "PAT";
			public const string CustId = "CID";
			public const string DBName = "DN"; //使用的数据库
			public const string DBInstanceName = "DIN";// 数据中心的实例 id
			public const string SofewareInstallDate = "SID"; //允许该Hash系统安装的时间
			public const string FirstLoginDate = "FLD"; //后续则不能再改了
			public const string CustStatus = "CST"; // 客户状态
			public const string AuthCount = "AC"; // 授权许可数
			public const string ExpireDate = "ED"; // 有效使用期限
			public const string LastDecodeSNDate = "LDD"; //最近一次使用SN的时间，用于判断SN字符串是否已经失效
			public const string LastRetrieveSNDate = "LRD"; //最近一次成功从服所器获取 SN 的时间 
			public const string CoreDllHashCode = "CDHC"; //防止核心DLL 被篡改
			public const string CustName = "CN";// 客户名称
			public const string ReSellerId = "RID";// 分销商代码
			public const string ReSellerName = "RN";// 分销商名称
			public const string ReSellerMobileNum = "RMN";// 分销商手机
			public const string ValidationContaterName = "VCN";// 管理员姓名
			public const string ValidationContaterMobileNum = "VCMN"; // 管理员手机
			public const string HardDiskCode = "HDCD";//机器唯一号
			public const string MACAddr = "MACCD";// 网卡地址
			public const string MaskLoginPref = "MLP";//要处理的界面列表，用于 屏蔽页面功能
			public const string SNColName = "SNCN";// 存储 enctypted SN字符串的列名
			public const string SNKeyColName = "SNKCN";// 存储 enctypted SN(钥匙)字符串的列名
			public const string RandomSeed = "RND"; // SN 字符串加密时候使用的随机种子
			public const string DBSrvMachineName = "DMN";// 服务器的机器名称，用于记录远程数据库 信息，反解析时候与之核实是否一致
			public const string DBVersion = "DV";//数据库的版本号
			public const string KMCallBackResult = "CBR";//自定义回调函数所执行的结果 1 成功
			public const string RegExpireDate = "RED"; //注册码 超期无效日期
			public const string IgnoreOnValidationError = "IOVE";//当在线验证遇到异常，或者其它意外情况时候的选择；建议默认 为 N， 即 当验证异常时候禁止使用系统。如果是 Y 则当发生异常时候允许使用软件
			public const string OnlineValidationIsRequiredOnNextTime = "OVR";//强制立即向服务器提交在线验证一次情求
			public const string LastUploadCustDataDate = "LUCDD"; //上一上提交客户信息的时间

		}

		/// <summary>
		/// Readable names for the same attributes. Each value equals its member name, e.g. CustId
		/// is "CustId" here where AuthKey.CustId is "CID".
		/// </summary>
		public class AuthKeyFriendlyName
		{
			public const string LastOnlineValidationDate = "LastOnlineValidationDate";//上一次联网验证的时间
			public const string ProdId = "ProdId";
			public const string ProdType = "ProdType";
			public const string ProdAuthType = "ProdAuthType";
			public const string CustId = "CustId";
			public const string DBName = "DBName"; //使用的数据库
			public const string DBInstanceName = "DBInstanceName";// 数据中心的实例 id
			public const string SofewareInstallDate = "SofewareInstallDate"; //允许该Hash系统安装的时间
			public const string FirstLoginDate = "FirstLoginDate"; //后续则不能再改了
			public const string CustStatus = "CustStatus"; // 客户状态
			public const string AuthCount = "AuthCount"; // 授权许可数
			public const string ExpireDate = "ExpireDate"; // 有效使用期限
			public const string LastDecodeSNDate = "LastDecodeSNDate"; //最近一次使用SN的时间，用于判断SN字符串是否已经失效
			public const string LastRetrieveSNDate = "LastRetrieveSNDate"; //最近一次成功从服务器获取 SN 的时间 
			public const string CoreDllHashCode = "CoreDllHashCode"; //防止核心DLL 被篡改
			public const string CustName = "CustName";//客户名称
			public const string ReSellerId = "ReSellerId";// 分销商代码
			public const string ReSellerName = "ReSellerName";// 分销商名称
			public const string ReSellerMobileNum = "ReSellerMobileNum";// 分销商手机
			public const string ValidationContaterName = "ValidationContaterName";// 管理员姓名
			public const string ValidationContaterMobileNum = "ValidationContaterMobileNum";// 管理员手机
			public const string HardDiskCode = "HardDiskCode";//机器唯一号
			public const string MACAddr = "MACAddr";//网卡地址
			public const string MaskLoginPref = "MaskLoginPref";//要处理的界面列表，用于 屏蔽页面功能
			public const string SNColName = "SNColName";//存储 enctypted SN字符串的列名
			public const string SNKeyColName = "SNKeyColName"; //存储 enctypted SN(钥匙)字符串的列名
			public const string RandomSeed = "RandomSeed"; // SN 字符串加密时候使用的随机种子
			public const string DBSrvMachineName = "DBSrvMachineName";//服务器的机器名称，用于记录远程数据库 信息，反解析时候与之核实是否一致
			public const string DBVersion = "DBVersion";//数据库的版本号
			/// <summary>
			/// SafeCode exists only here; AuthKey has no short code for it.
			/// </summary>
			public const string SafeCode = "SafeCode"; // 安全结尾码
			public const string KMCallBackResult = "KMCallBackResult";//自定义回调函数所执行的结果 1 成功
			public const string RegExpireDate = "RegExpireDate"; //注册码 超期无效日期
			public const string IgnoreOnValidationError = "IgnoreOnValidationError"; //当在线验证遇到异常，或者其它意外情况时候的选择；建议默认 为 N， 即 当验证异常时候禁止使用系统。如果是 Y 则当发生异常时候允许使用软件
			public const string OnlineValidationIsRequiredOnNextTime = "OnlineValidationIsRequiredOnNextTime";//强制立即向服务器提交在线验证一次情求
			public const string LastUploadCustDataDate = "LastUploadCustDataDate";// 上一上提交客户信息的时间
		}

		/// <summary>
		/// Marker strings, each wrapped in hyphens, unlike the short codes in AuthKey.
		/// </summary>
		public class ErrMsg
		{
			public const string EncounterFailureOnRetrieve = "-error-";
			public const string NotFoundEntryInSn = "-NotFoundEntryInSn-";
		}

		/// <summary>
		/// Labels for the text, random-seed and validation parts of an SN string. They are const
		/// too, so they are fixed at build time.
		/// </summary>
		public class LabelText
		{
			public const string SnTextLabel = "TEXT";
			public const string SnRandomSeedLabel = "RNDSEED";
			public const string SnValidationLabel = "VALIDATION";
		}
	}
}
