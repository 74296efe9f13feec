/*
 * Checks a product license against the customer's live database and exposes single license entries
 * to callers. The license is a string-to-string map keyed by short codes; when the map passed in
 * is empty, it is read from the client database instead. Every entry is read through
 * GetAuthEntryValue, which returns the sentinel "-NotFoundEntryInSn-" for an absent key, and each
 * getter maps that sentinel to its own default. Each Validate* method compares a license value
 * with a value queried live through DbHelper, and returns an AuthAnalysisResult holding the pass
 * flag, the live value and the license value. Server facts are fetched once and cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quanerel.Core;
using EnumUtil = TellaVan.Model.EnumUtil;
using TellaVan.Model;
using TellaVan;
using System.Data;

namespace BelneFen
{
    /// <summary>
    /// 授权列表分析
    /// </summary>
    public class AuthListAnalysis
    {
        /// <summary>
        /// Runs the count, customer-name and server-time queries; it is built in Init from the same
        /// connection string as _dbSrvSpy.
        /// </summary>
        private DbHelper _db;
        /// <summary>
        /// Reads the fallback license list, the SN record, the customer id and server hardware
        /// facts from the client database.
        /// </summary>
        private DbSrvSpy _dbSrvSpy;
        /// <summary>
        /// The license entries keyed by short code; after Init it is never null, though it can
        /// still be empty if the database fallback returns nothing.
        /// </summary>
        private Dictionary<string, string> _authList;
        /// <summary>
        /// Null until EnsureRetrieveDbSrvInfo first loads it, then reused by later calls.
        /// </summary>
        private DbSrvInfo _dbSrvInfo;
        /// <summary>
        /// Maps each AuthType to a query whose first cell of the first row is the count of license
        /// points currently in use.
        /// </summary>
        private Dictionary<AuthType, string> _retrieveAuthCountSqlDict;
        /// <summary>
        /// Query whose first cell is the customer name that ValidateCustName compares with the
        /// license's "CN" entry.
        /// </summary>
        private string _retrieveCustNameSql;

        /// <summary>
        /// 只读，通过_db这个实例化数据库访问对象把授权数据查出来，然后往字段里写数据
        /// </summary>
        /// <param name="connString"></param>
        /// <param name="authList"></param>
        public AuthListAnalysis(string connString, Dictionary<string, string> authList)
        {
            // The default count queries: branch rows for multi-machine multi-db; approved MAC
            // addresses plus operators that do not require MAC validation for multi-machine
            // single-db; and all operators for single-machine accounts.
            Dictionary<AuthType, string> retrieveAuthCountSqlDict = new Dictionary<AuthType, string>();
            retrieveAuthCountSqlDict.Add(AuthType.MultiMachineMultiDb, "select count(1) from branch");
            retrieveAuthCountSqlDict.Add(AuthType.MultiMachineSingleDb, "select (select count(1) totalCount from SysMacAddr  where ApproveFlag = '1') + (select count(1) totalCount from Operator o where o.RequireValidateMacAddr='0' or o.RequireValidateMacAddr='' or o.RequireValidateMacAddr is null)"); //有审核标记的+启用登录时MAC地址验证的
            retrieveAuthCountSqlDict.Add(AuthType.SingleMachineAccount, "select count(1) from operator");//计算数据库中现有操作员个数
            string retrieveCustNameSql = "SELECT [value] from SysSetting where [id] = 'System_Customer_Name'";
            Init(connString, authList, retrieveAuthCountSqlDict, retrieveCustNameSql);
        }
        /// <summary>
        /// 可动态设置计算授权点的Sql列表
        /// </summary>
        /// <param name="connString"></param>
        /// <param name="authList"></param>
        /// <param name="retrieveAuthCountSqlDict"></param>
        /// <param name="retrieveCustNameSql"></param>
        public AuthListAnalysis(string connString, Dictionary<string, string> authList, Dictionary<AuthType, string> retrieveAuthCountSqlDict, string retrieveCustNameSql)
        {
            // The caller's map replaces the built-in one, so ValidateAuthCount throws for any
            // AuthType the caller leaves out.
            Init(connString, authList, retrieveAuthCountSqlDict,retrieveCustNameSql);
        }

        /// <summary>
        /// Guards the database fallback in Init so it is taken at most once per instance.
        /// </summary>
        private bool hasRetrievedSnFromIdc = false;

        /// <summary>
        /// The argument checks run first, so a null authList never reaches the fallback; only an
        /// empty one triggers it.
        /// </summary>
        private void Init(string connString, Dictionary<string, string> authList,Dictionary<AuthType,string> retrieveAuthCountSqlDict,string retrieveCustNameSql)
        {
            if (authList == null)
            {
                throw new ArgumentNullException("authList", "授权列表不允许为Null");
            }
            if (retrieveAuthCountSqlDict == null)
            {
                throw new ArgumentNullException("retrieveAuthCountSqlDict", "查询软件实际授权点的SQL列表不允许为Null");
            }
            if (retrieveAuthCountSqlDict.Count == 0)
            {
                throw new ArgumentException("查询软件实际授权点的SQL列表至少包含一条记录", "retrieveAuthCountSqlDict");
            }
            AuthList = authList;
            // DbSrvSpy has to be created before the fallback just below, which reads the license
            // list through it.
            DbSrvSpy = new DbSrvSpy(connString);
            if ((AuthList == null || AuthList.Count == 0) && !hasRetrievedSnFromIdc)
            {
                hasRetrievedSnFromIdc = true;
                AuthList = DbSrvSpy.GetAuthListOnClientDb();
            }
            // DbHelper uses the same connection string as DbSrvSpy, so live counts and the
            // fallback license list come from the same database.
            DbHelper = new DbHelper(connString);
            RetrieveAuthCountSqlDict = retrieveAuthCountSqlDict;
            RetrieveCustNameSql = retrieveCustNameSql;
        }

        private DbHelper DbHelper
        {
            get { return _db; }
            set { _db = value; }
        }
        private DbSrvSpy DbSrvSpy
        {
            get { return _dbSrvSpy; }
            set { _dbSrvSpy = value; }
        }
        private Dictionary<string, string> AuthList
        {
            get { return _authList; }
            set { _authList = value; }
        }
        private DbSrvInfo DbSrvInfo
        {
            get { return _dbSrvInfo; }
            set { _dbSrvInfo = value; }
        }
        private Dictionary<AuthType, string> RetrieveAuthCountSqlDict
        {
            get { return _retrieveAuthCountSqlDict; }
            set { _retrieveAuthCountSqlDict = value; }
        }
        private string RetrieveCustNameSql
        {
            get { return _retrieveCustNameSql; }
            set { _retrieveCustNameSql = value; }
        }

        /// <summary>
        /// 获取客户端数据库服务器信息，如果为Null，则从客户数据库服务器获取
        /// </summary>
        private void EnsureRetrieveDbSrvInfo()
        {
            // The first caller pays for the server query and later callers reuse the result;
            // nothing resets the cache.
            if (DbSrvInfo == null)
            {
                DbSrvInfo = DbSrvSpy.GetDbSrvInfoOnClientDb();
            }
        }

        /// <summary>
        /// 获取授权列表项目值
        /// </summary>
        /// <param name="key"></param>
        /// <returns>没有找到项值返回 -NotFoundEntryInSn-</returns>
        public string GetAuthEntryValue(string key)
        {
            // A linear scan: with no matching key, FirstOrDefault yields a default pair whose
            // Value is null, and ?? turns it into the sentinel, as it does for a key present with
            // a null value.
            return AuthList.Where(t => t.Key == key).FirstOrDefault().Value ?? "-NotFoundEntryInSn-";
        }

        /// <summary>
        /// 获取注册到期时间，没有找到或为空时返回Null
        /// </summary>
        /// <returns></returns>
        public DateTime? GetRegExpireDate()
        {
            DateTime? regExpireDate = null;
            string regExpireDateStr = GetAuthEntryValue("RED");
            // Both the sentinel and an empty value leave the result null instead of being parsed
            // as a date.
            if (regExpireDateStr != "-NotFoundEntryInSn-" && !StrUtil.IsEmpty(regExpireDateStr))
            {
                regExpireDate = BaseUtil.VarToDate(regExpireDateStr);
            }
            return regExpireDate;
        }

        /// <summary>
        /// 检查授权列表是否存在
        /// </summary>
        /// <returns></returns>
        public bool AuthInfoExists()
        {
            // A non-empty list is not enough: the SN record on the client database must also have
            // an ID, and that record is queried again on every call.
            return AuthList != null && AuthList.Count > 0 //授权列表不为空
                && !StrUtil.IsEmpty(DbSrvSpy.GetSNOnClientDb().ID); //SN ID不为Null。经过斟酌，硬件可以换了，但SN不能换。如果换硬件后SN是测试的，那这时候让客户重新添加一条SN信息，然后再获取真实的SN。
        }

        /// <summary>
        /// 检查数据库环境是否合法
        /// </summary>
        /// <returns></returns>
        public AuthAnalysisResult<DbSrvInfo> ValidateDbSrvEnviroment()
        {
            // The server facts are loaded once and cached, so a hardware change during the
            // object's lifetime is not seen here.
            EnsureRetrieveDbSrvInfo();
            //从客户数据库服务器上获取的信息
            string macCodeFromClientDb = DbSrvInfo.MacCode;
            string macCodeFromSn = GetAuthEntryValue("MACCD");
            string hardDiskCodeFromClientDb = DbSrvInfo.HardDiskCode;
            string hardDiskCodeFromSn = GetAuthEntryValue("HDCD");
            string dbInstanceNameFromClientDb = DbSrvInfo.DbInstanceName;
            string dbInstanceNameFromSn = GetAuthEntryValue("DIN");
            string dbNameFromClientDb = DbSrvInfo.DbName;
            string dbNameFromSn = GetAuthEntryValue("DN");
            string dbSrvNameFromClientDb = DbSrvInfo.DbSrvName;
            string dbSrvNameFromSn = GetAuthEntryValue("DMN");
            // Both sides get the same empty extra-info string, so that field cannot cause a
            // mismatch on its own.
            string dbSrvExInfoFromClientDb = ""; //不再判断，不再进行记录
            string dbSrvExInfoFromSn = ""; //不再判断，不再进行记录
            
            //从客户数据库服务器上获取的数据库服务器信息
            DbSrvInfo dbSrvInfoFromClientDb = new DbSrvInfo(
                dbInstanceNameFromClientDb
                , dbNameFromClientDb
                , hardDiskCodeFromClientDb
                , macCodeFromClientDb
                , dbSrvNameFromClientDb
                , dbSrvExInfoFromClientDb
                );

            //从授权文件中获取的数据库服务器信息
            DbSrvInfo dbSrvInfoFromSn = new DbSrvInfo(
                dbInstanceNameFromSn
                , dbNameFromSn
                , hardDiskCodeFromSn
                , macCodeFromSn
                , dbSrvNameFromSn
                , dbSrvExInfoFromSn
                );

            // Pass or fail depends entirely on DbSrvInfo.Equals over the five collected values.
            // The live values go first in the result and the license values second.
            bool validateSucceed = dbSrvInfoFromClientDb.Equals(dbSrvInfoFromSn);
            return new AuthAnalysisResult<DbSrvInfo>(validateSucceed, dbSrvInfoFromClientDb, dbSrvInfoFromSn);
        }

        /// <summary>
        /// Picks the count query by the license's "PAT" type, runs it, and passes when the live
        /// count does not exceed the licensed count "AC".
        /// </summary>
        public AuthAnalysisResult<string> ValidateAuthCount() 
        {
            string authCountFromSn = GetAuthEntryValue("AC");
            string authTypeFromSn = GetAuthEntryValue("PAT");
            int authTypeId = BaseUtil.VarToInt(authTypeFromSn);
            // Any integer casts to AuthType, so an unknown type falls through to the
            // InvalidOperationException below.
            AuthType cusAuthType = (AuthType)authTypeId;
            if (RetrieveAuthCountSqlDict.ContainsKey(cusAuthType))
            {
                
                DataSet ds = DbHelper.FillDataSet(RetrieveAuthCountSqlDict[cusAuthType]); //使用客户的授权类型获取查询语句计算现有数量
                if (ds.Tables.Count > 0 && ds.Tables[0].Columns.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    // Only the first cell of the first row is read; it can be a plain number or a
                    // pair such as "101;2".
                    string authCountFromSqlResult = BaseUtil.VarToStr(ds.Tables[0].Rows[0][0]);//当前使用授权点数量计算结果 101 2;//计算得到的使用授权点的结果也支持形如 101;2，并且实现了并列的判断条件 多机多库模式下以服务来判断授权点数
                    // The pair branch runs only when both strings contain ';' after their first
                    // character; any other mix falls back to a whole-value integer comparison.
                    if (authCountFromSqlResult.IndexOf(";") > 0 && authCountFromSn.IndexOf(";") > 0)
                    {
                        // Despite the names, the ...FromSqlResultInt locals are parsed from the
                        // license value, and the ...FromSnInt locals below are parsed from the
                        // live query result.
                        int authCountFromSqlResultInt = BaseUtil.VarToInt(authCountFromSn.Split(';')[0]);
                        int authCountFromSqlResultIntTerminal = BaseUtil.VarToInt(authCountFromSn.Split(';')[1]);
                        int authCountFromSnInt = BaseUtil.VarToInt(authCountFromSqlResult.Split(';')[0]);
                        int authCountFromSnIntTerminal = BaseUtil.VarToInt(authCountFromSqlResult.Split(';')[1]);
                        // Both parts must pass. For example, live "100;2" against licensed "101;2"
                        // gives 100 <= 101 and 2 <= 2, so it passes; live "102;2" fails.
                        return new AuthAnalysisResult<string>(authCountFromSnInt <= authCountFromSqlResultInt && authCountFromSnIntTerminal <= authCountFromSqlResultIntTerminal, authCountFromSqlResult, authCountFromSn);
                    }
                    else
                    {
                        // For example, a live count of 5 against a licensed "10" passes, and 11
                        // fails.
                        return new AuthAnalysisResult<string>((BaseUtil.VarToInt(authCountFromSqlResult) <= BaseUtil.VarToInt(authCountFromSn)), authCountFromSqlResult, authCountFromSn);
                    }
                    
                }
                else
                {
                    throw new ArgumentException(string.Format("获取软件当前使用到的授权点数的SQL执行有误，返回的记录行数为0，软件授权类型:{0}，执行的SQL{1}", cusAuthType, RetrieveAuthCountSqlDict[cusAuthType]));
                }
            }
            else
            {
                throw new InvalidOperationException(string.Format("分析授权点数有效之前需要先设置获取当前使用授权点数的SQL"));
            }
        }

        /// <summary>
        /// 授权是否到期，到期条件为服务器当前时间大于授权到期时间
        /// </summary>
        /// <returns></returns>
        public AuthAnalysisResult<DateTime> ValidateExpireDate()
        {
            DateTime expireDate = BaseUtil.VarToDate(GetAuthEntryValue("ED"));
            // Uses the database server's clock, not the local machine's, so changing the client's
            // clock does not affect the result.
            DataSet ds = DbHelper.FillDataSet("select getdate() SysDate");
            if (ds.Tables.Count == 0 || ds.Tables[0].Columns.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                throw new InvalidOperationException(string.Format("获取客户DB服务器系统时间返回结果异常，SQL：{0}", "select getdate() SysDate"));
            }
            else
            {
                DateTime sysDate = BaseUtil.VarToDate(ds.Tables[0].Rows[0][0]);
                // Passes while the server time is on or before the "ED" expiry date; the expiry
                // day itself counts as valid only up to the time of day that "ED" carries.
                return new AuthAnalysisResult<DateTime>(sysDate <= expireDate, sysDate, expireDate);
            }
        }

        /// <summary>
        ///  设计意图是在距离授权到期还有10天的时候提示，但由于运维人员的水平和时间问题，先仅限于少于0天提示
        /// </summary>
        /// <returns></returns>
        public AuthAnalysisResult<DateTime> ValidateTipsBeforeExpire()
        {
            DateTime expireDate = BaseUtil.VarToDate(GetAuthEntryValue("ED"));
            DataSet ds = DbHelper.FillDataSet("select getdate() SysDate");
            if (ds.Tables.Count == 0 || ds.Tables[0].Columns.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                throw new InvalidOperationException(string.Format("获取客户DB服务器系统时间返回结果异常，SQL：{0}", "select getdate() SysDate"));
            }
            else
            {
                DateTime sysDate = BaseUtil.VarToDate(ds.Tables[0].Rows[0][0]);
                // True when more than 10 days remain or when expiry has already been reached, and
                // false only in between. For example, 15 days left gives true, 5 gives false, and
                // -1 gives true.
                return new AuthAnalysisResult<DateTime>((expireDate - sysDate).TotalDays > 10 || ((expireDate - sysDate).TotalDays <= 0), sysDate, expireDate);
            }
        }

        /// <summary>
        /// 获取客户状态
        /// </summary>
        /// <returns></returns>
        public CustStatus GetCustStatus()
        {
            string custStatusStr = BaseUtil.VarToStr(GetAuthEntryValue("CST"));
            // The range check runs before the empty test; its result is only used when the value
            // is present.
            TellaVan.Model.EnumValidationResult<CustStatus> valResult = EnumUtil.ValidateValueInEnumRange<CustStatus>(custStatusStr);
            // A missing or empty status and an out-of-range value both map to
            // CustStatus.Exception.
            if (StrUtil.IsEmpty(custStatusStr) || custStatusStr== "-NotFoundEntryInSn-")
            {
                return CustStatus.Exception;
            }else if (valResult.IsValid)
            {
                return valResult.EnumValue;
            }
            else
            {
                return CustStatus.Exception;
            }
        }

        /// <summary>
        /// 可以在某些出错情况下跳过出错
        /// </summary>
        /// <returns></returns>
        public bool CanIgnoreOnValidationError()
        {
            // Only the exact string "1" enables this; a missing entry returns the sentinel, so it
            // counts as false.
            return GetAuthEntryValue("IOVE") == "1";
        }

        /// <summary>
        /// 是否在线校验
        /// </summary>
        /// <returns></returns>
        public bool OnlineValidationIsRequiredOnNextTime()
        {
            return GetAuthEntryValue("OVR") == "1";
        }

        /// <summary>
        /// 获取客户ID
        /// </summary>
        /// <returns></returns>
        public string GetCustIdInSysSoftWareAuth()
        {
            string custId= BaseUtil.VarToStr(GetAuthEntryValue("CID"));
            // A customer id missing from the license is taken from the client database instead.
            if (custId == "-NotFoundEntryInSn-" || string.IsNullOrEmpty(custId))
            {
                custId = DbSrvSpy.GetCustIdInSysSoftWareAuth();
            }
            return custId;
        }

        /// <summary>
        /// 获取客户名称
        /// </summary>
        /// <returns></returns>
        public string GetCustName()
        {
             return BaseUtil.VarToStr(GetAuthEntryValue("CN"));
        }

        /// <summary>
        /// 获取模块ID列表
        /// </summary>
        /// <returns></returns>
        public string GetModuleIds()
        {
            return BaseUtil.VarToStr(GetAuthEntryValue("AMI"));
        }

        /// <summary>
        /// 获取授权到期时间
        /// </summary>
        /// <returns></returns>
        public string GetExpireDate()
        {
           return BaseUtil.VarToStr(GetAuthEntryValue("ED"));
        }

        /// <summary>
        /// 获取经销商ID
        /// </summary>
        /// <returns></returns>
        public string GetResellerId()
        {
            return BaseUtil.VarToStr(GetAuthEntryValue("RID"));
        }

        /// <summary>
        /// 获取经销商名称
        /// </summary>
        /// <returns></returns>
        public string GetResellerName()
        {
            return BaseUtil.VarToStr(GetAuthEntryValue("RN"));
        }

        /// <summary>
        /// 获取校验联系人姓名
        /// </summary>
        /// <returns></returns>
        public string GetValidationContaterName()
        {
            return BaseUtil.VarToStr(GetAuthEntryValue("VCN"));
        }

        /// <summary>
        /// 获取校验联系人手机号
        /// </summary>
        /// <returns></returns>
        public string GetValidationContaterMobileNum()
        {
            return BaseUtil.VarToStr(GetAuthEntryValue("VCMN"));
        }

        /// <summary>
        /// 获取数据库实例名
        /// </summary>
        /// <returns></returns>
        public string GetDbInstanceName()
        {
            return BaseUtil.VarToStr(GetAuthEntryValue("DIN"));
        }

        /// <summary>
        /// 是否已经电访
        /// </summary>
        /// <returns></returns>
        public TelVisitingResult GetTelVisitingResult()
        {
            string telVisitingResult = BaseUtil.VarToStr(GetAuthEntryValue("CBR"));
            TellaVan.Model.EnumValidationResult<TelVisitingResult> valResult = EnumUtil.ValidateValueInEnumRange<TelVisitingResult>(telVisitingResult);
            // A missing or empty entry gives Exception, but a present value outside the enum gives
            // TelVisitingFailure, so the two cases can be told apart.
            if (StrUtil.IsEmpty(telVisitingResult) || telVisitingResult == "-NotFoundEntryInSn-")
            {
                return TelVisitingResult.Exception;
            }
            if (valResult.IsValid)
            {
                return valResult.EnumValue;
            }
            else
            {
                return TelVisitingResult.TelVisitingFailure;
            }
        }

        /// <summary>
        /// 验证源码文件Core.dll是否被修改过
        /// </summary>
        /// <returns></returns>
        public AuthAnalysisResult<string> ValidateCoreDllHashCode()
        {
            string coreDllHashCodeFromSN = BaseUtil.VarToStr(GetAuthEntryValue("CDHC"));
            string coreDllFullName = new DllService().GetCoreDllFullName();
            Md5Service md5 = new Md5Service();
            // The live hash is lowercase hex from Md5Service, so "CDHC" must be stored in the same
            // form to match.
            string coreDllHashCodeFromClientSide = md5.GetFileMd5Code(coreDllFullName);
            // An empty license hash never passes. Md5Service returns an empty string for a missing
            // file, so a missing file also never passes while the license hash is set.
            return new AuthAnalysisResult<string>(coreDllHashCodeFromSN != "" && coreDllHashCodeFromSN == coreDllHashCodeFromClientSide, coreDllHashCodeFromClientSide, coreDllHashCodeFromSN);
        }

        /// <summary>
        /// 验证客户名称与授权文件中的是否匹配
        /// </summary>
        /// <returns></returns>
        public AuthAnalysisResult<string> ValidateCustName()
        {
            string custNameFromSN = BaseUtil.VarToStr(GetAuthEntryValue("CN"));

            DataSet ds = DbHelper.FillDataSet(RetrieveCustNameSql);
            // Unlike the other checks, this one tests rows before columns; the outcome is the
            // same.
            if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0 || ds.Tables[0].Columns.Count == 0)
            {
                throw new InvalidOperationException(string.Format("获取客户名称SQL执行后返回结果异常，SQL：{0}", RetrieveCustNameSql));
            }
            string custNameFromDb= BaseUtil.VarToStr(ds.Tables[0].Rows[0][0]);
            // An exact, case-sensitive comparison, so trailing spaces or differing case fail.
            return new AuthAnalysisResult<string>(custNameFromDb == custNameFromSN, custNameFromDb, custNameFromSN);
        }

        /// <summary>
        /// 产品类型
        /// </summary>
        /// <returns></returns>
        public ProdType GetProdType()
        {
            string prodType= GetAuthEntryValue("PT");
            int prodTypeInt = 0;
            // An unparsable or missing "PT" becomes 0 rather than an error.
            return (ProdType)(int.TryParse(prodType, out prodTypeInt) ? BaseUtil.VarToInt(prodType) : 0);
        }

        /// <summary>
        /// 验证数据库服务器系统时间非法，4个时间：1.授权文件安装时间[SIDate],2.本次软件首次登录时间[FLogDate],3.上次软件在线校验时间[LVDate],4.当前数据库服务器系统时间
        /// </summary>
        /// <returns></returns>
        public AuthAnalysisResult<string> ValidateDbSrvDateTimeIllegal()
        {
            DateTime sn_LastValidationTime = BaseUtil.VarToDate(GetAuthEntryValue("LVD"));
            DateTime sn_SNInstallTime = BaseUtil.VarToDate(GetAuthEntryValue("SID"));
            DateTime sn_LocalFirstLoginDateTime = BaseUtil.VarToDate(GetAuthEntryValue("FLD"));
            // Reads the server clock through GetDbSrvDateTime, which throws on an empty result.
            DateTime sysdateOnDbSrv = GetDbSrvDateTime();

            string remark = string.Format("软件安装时间:{0};首次登录时间:{1},最后在线校验时间:{2}", sn_SNInstallTime, sn_LocalFirstLoginDateTime, sn_LastValidationTime);
            string sysDate = string.Format("数据库服务器当前系统时间:{0}", sysdateOnDbSrv);
            // Fails when the server clock is earlier than any of the three recorded times. For
            // example, a last validation at 10:00 with a server time of 09:00 fails.
            if (sysdateOnDbSrv < sn_LastValidationTime || sysdateOnDbSrv < sn_SNInstallTime || sysdateOnDbSrv < sn_LocalFirstLoginDateTime)
            {
                // Both strings are returned for display: the server time as the live value, and
                // the three recorded times as the license value.
                return new AuthAnalysisResult<string>(false,sysDate,remark);
            }
            else
            {
                return new AuthAnalysisResult<string>(true, sysDate, remark);
            }
        }



        /// <summary>
        /// 获取数据库服务器时间
        /// </summary>
        /// <returns></returns>
        public DateTime GetDbSrvDateTime()
        {
            DataSet ds = DbHelper.FillDataSet("select getdate() SysDate");
            if (ds.Tables.Count == 0 || ds.Tables[0].Columns.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                throw new InvalidOperationException(string.Format("获取客户DB服务器系统时间返回结果异常，SQL：{0}", "select getdate() SysDate"));
            }
            DateTime sysDate = BaseUtil.VarToDate(ds.Tables[0].Rows[0][0]);
            return sysDate;
        }

        public AuthType GetAuthType()
        {
            string authTypeStr = GetAuthEntryValue("PAT");
            // The initial 2 is always overwritten by TryParse; the default for a missing or
            // unparsable value comes from the explicit return below.
            int authType = 2;
            if (authTypeStr == "-NotFoundEntryInSn-" || !int.TryParse(authTypeStr, out authType))
            {
                return AuthType.MultiMachineSingleDb;
            }
            return (AuthType)BaseUtil.VarToInt(authTypeStr);
        }

        /// <summary>
        /// 获取授权点数
        /// </summary>
        /// <returns></returns>
        public string GetAuthCount()
        {
            string authCount = GetAuthEntryValue("AC");
            if (authCount == "-NotFoundEntryInSn-")
            {
                // A missing count reads as "0".
                return "0";
            }
            else
            {
                return authCount;
            }
        }
        public string GetNewAuthCountString()
        {
            string authCount = GetAuthEntryValue("NAC");
            if (authCount == "-NotFoundEntryInSn-")
            {
                // A missing new count reads as a single space, not an empty string.
                return " ";
            }
            else
            {
                return authCount;
            }
        }

        /// <summary>
        /// 获取产品ID
        /// </summary>
        /// <returns></returns>
        public string GetProdId()
        {
            // Returns the raw entry, so callers receive the sentinel itself when "PID" is absent.
            return GetAuthEntryValue("PID");
        }

        /// <summary>
        /// 获取SN安装日期
        /// </summary>
        /// <returns></returns>
        public string GetInstallDate()
        {
            // Bypasses GetAuthEntryValue, so an absent or null "SID" gives "-" instead of the
            // sentinel.
            KeyValuePair<string, string> kvp = AuthList.FirstOrDefault(t => t.Key == "SID");
            return kvp.Value==null ? "-" : kvp.Value;
        }

        /// <summary>
        /// 获取SCM绑定客户ID
        /// </summary>
        /// <returns></returns>
        public string GetSCMBindCustId()
        {
            return BaseUtil.VarToStr(GetAuthEntryValue("SCMBCID"));
        }

        /// <summary>
        /// 获取上次在线校验授权点数
        /// </summary>
        /// <returns></returns>
        public int GetSLTAuthCount()
        {
            string authCount = GetAuthEntryValue("SLTAC");
            if (authCount == "-NotFoundEntryInSn-")
            {
                // A missing entry reads as 0 instead of being parsed.
                return 0;
            }
            else
            {
                return BaseUtil.VarToInt(authCount);
            }
        }
    }
}
