/*
 * Checks a key/value authorization list against the SQL Server database it is installed on.
 * AuthListAnalysisSCM is built from a connection string and that list, and reads the list from the
 * client database through DbSrvSpySCM when the one given is empty. Each Get method reads one entry
 * by its short key. Each Validate method compares an entry with a value taken from the server
 * (server identity, a count query, getdate(), a customer-name query or a file MD5) and returns an
 * AuthAnalysisResult holding the outcome and both compared values. DbHelper runs raw SQL on one
 * SqlConnection and turns query failures into logged, empty DataSets, so callers check table,
 * column and row counts themselves.
 */
using System.Collections.Generic;
using System;
using System.Data;
using TellaVan;
using TellaVan.Model;
using Quanerel.Core;
using EnumUtil = TellaVan.Model.EnumUtil;
using System.Linq;
using System.Data.SqlClient;

namespace BelneFen
{
    /// <summary>
    /// Six identity values of a database server, compared field by field by Equals;
    /// ValidateDbSrvEnviroment builds one from the live server and one from the list entries.
    /// </summary>
    public class DbSrvInfo
    {
        public string DbSrvName { get; private set; }
        public string DbVersion { get; private set; }
        public string DbInstanceName { get; private set; }
        public string DbName { get; private set; }
        public string HardDiskCode { get; private set; }
        public string MacCode { get; private set; }

        public DbSrvInfo(string dbInstanceName, string dbName, string hardDiskCode, string macCode, string dbSrvName, string dbVersion)
        {
            DbInstanceName = dbInstanceName;
            DbName = dbName;
            HardDiskCode = hardDiskCode;
            MacCode = macCode;
            DbSrvName = dbSrvName;
            DbVersion = dbVersion;   
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Equal only when all six strings match exactly under ordinal string ==, so a difference
        /// in case or spacing in any field makes the instances unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is DbSrvInfo))
                return false;
            DbSrvInfo ty = obj as DbSrvInfo;
            return this.DbInstanceName == ty.DbInstanceName
                && this.DbName == ty.DbName
                && this.HardDiskCode == ty.HardDiskCode
                && this.MacCode == ty.MacCode
                && this.DbSrvName == ty.DbSrvName
                && this.DbVersion == ty.DbVersion;
        }

        public override string ToString()
        {
            return string.Format("数据库实例名称:{0};数据库名称:{1};DB服务器硬盘编号:{2};DB服务器网卡编号:{3};DB服务器名称:{4};DB版本号:{5}", this.DbInstanceName, this.DbName, this.HardDiskCode, this.MacCode, this.DbSrvName, this.DbVersion);
        }
    }
    /// <summary>
    /// Answers questions about one authorization list. Entries are read through GetAuthEntryValue;
    /// the server-side checks go through DbHelper or DbSrvSpySCM using the same connection string.
    /// </summary>
    public class AuthListAnalysisSCM
    {
        /// <summary>
        /// Starts false and is set only inside Init, so in a new instance it is false when Init
        /// first tests it.
        /// </summary>
        private bool hasRetrievedSnFromIdc = false;
        
        /// <summary>
        /// Default setup: three count queries keyed by AuthType, plus a query reading the customer
        /// name from SysSetting. ValidateAuthCount runs the query for the type stored in the list,
        /// and ValidateCustName runs the name query.
        /// </summary>
        public AuthListAnalysisSCM(string connString, Dictionary<string, string> authList)
        {
            Dictionary<AuthType, string> dictionary = new Dictionary<AuthType, string>();
            dictionary.Add(AuthType.NumBranch, "select count(1) from branch");
            // Counts approved rows in SysMacAddr plus operators whose RequireValidateMacAddr is
            // '0', empty or null, and returns the sum as one value.
            dictionary.Add(AuthType.NumMAC, "select (select count(1) totalCount from SysMacAddr  where ApproveFlag = '1') + (select count(1) totalCount from Operator o where o.RequireValidateMacAddr='0' or o.RequireValidateMacAddr='' or o.RequireValidateMacAddr is null)");
            dictionary.Add(AuthType.NumUser, "select count(1) from operator");
            
            this.Init(connString, authList, dictionary, "SELECT [value] from SysSetting where [id] = 'System_Customer_Name'");

        }

        /// <summary>
        /// Lets callers supply their own count queries and customer-name query; the same argument
        /// checks in Init apply.
        /// </summary>
        public AuthListAnalysisSCM(string connString, Dictionary<string, string> authList, Dictionary<AuthType, string> retrieveAuthCountSqlDict, string retrieveCustNameSql)
        {
            this.Init(connString, authList, retrieveAuthCountSqlDict, retrieveCustNameSql);
        }

        /// <summary>
        /// Rejects a null list and a null or empty query map before storing anything. Because of
        /// the null check, a list reaching the empty-list branch below is never null, only empty.
        /// </summary>
        private void Init(string  connString, Dictionary<string, string> authList, Dictionary<AuthType, string> retrieveAuthCountSqlDict, string retrieveCustNameSql)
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
            this.AuthList = authList;
            this.DbSrvSpySCM = new DbSrvSpySCM(connString);

            // An empty list is replaced with the one DbSrvSpySCM reads from the client database.
            // The flag limits this to one attempt per instance.
            if ((this.AuthList == null || this.AuthList.Count == 0) && !this.hasRetrievedSnFromIdc)
            {
                this.hasRetrievedSnFromIdc = true;
                this.AuthList = this.DbSrvSpySCM.GetAuthListOnClientDb();
            }
            this.DbHelper = new DbHelper(connString);
            this.RetrieveAuthCountSqlDict = retrieveAuthCountSqlDict;
            this.RetrieveCustNameSql = retrieveCustNameSql;
        }

        private DbHelper DbHelper { get; set; }
        private DbSrvSpySCM DbSrvSpySCM { get; set; }
        private Dictionary<string, string> AuthList { get; set; }
        private DbSrvInfo DbSrvInfo { get; set; }
        private Dictionary<AuthType, string> RetrieveAuthCountSqlDict { get; set; }
        private string RetrieveCustNameSql { get; set; }

        /// <summary>
        /// Reads the server identity at most once per instance and caches it in DbSrvInfo, so later
        /// validations reuse the first result.
        /// </summary>
        private void EnsureRetrieveDbSrvInfo()
        {
            if (this.DbSrvInfo == null)
            {
                this.DbSrvInfo = this.DbSrvSpySCM.GetDbSrvInfoOnClientDb();
            }
        }

        /// <summary>
        /// FirstOrDefault on the dictionary yields a default pair whose Value is null for a missing
        /// key, so both a missing key and a null value return the sentinel "-NotFoundEntryInSn-"
        /// that other methods compare against.
        /// </summary>
        public string GetAuthEntryValue(string key)
        {
            return this.AuthList.FirstOrDefault(t => t.Key == key).Value ?? "-NotFoundEntryInSn-";
        }

        /// <summary>
        /// Returns null when the RED entry is missing or empty; otherwise it returns whatever
        /// BaseUtil.VarToDate makes of the text.
        /// </summary>
        public DateTime? GetRegExpireDate()
        {
            DateTime? regExpireTime = null;
            string regExpireTimeString = this.GetAuthEntryValue("RED");
            if (regExpireTimeString != "-NotFoundEntryInSn-" && !StrUtil.IsEmpty(regExpireTimeString))
            {
                DateTime regExpireTimeValue = BaseUtil.VarToDate(regExpireTimeString);
                regExpireTime = regExpireTimeValue;
            }
            else
            {
                regExpireTime = null;
            }

            return regExpireTime;
        }
        
        /// <summary>
        /// Requires a non-empty list and a non-empty ID on the SysSN record read from the client
        /// database, so it queries the server on every call.
        /// </summary>
        public bool AuthInfoExists()
        {
            return AuthList != null && AuthList.Count > 0 && !StrUtil.IsEmpty(this.DbSrvSpySCM.GetSNOnClientDb().ID);
        }

        /// <summary>
        /// The "auth" values come from the live server and the "reg" values come from the list
        /// entries MACCD, HDCD, DIN, DN, DMN and DV. A missing entry becomes the sentinel text and
        /// so fails the comparison.
        /// </summary>
        public AuthAnalysisResult<DbSrvInfo> ValidateDbSrvEnviroment()
        {
            this.EnsureRetrieveDbSrvInfo();
            string authMacCode = this.DbSrvInfo.MacCode;
            string regMacCode = this.GetAuthEntryValue("MACCD");
            string authHardDiskCode = this.DbSrvInfo.HardDiskCode;
            string regHardDiskCode = this.GetAuthEntryValue("HDCD");
            string authDbInstanceName = this.DbSrvInfo.DbInstanceName;
            string regDbInstanceName = this.GetAuthEntryValue("DIN");
            string authDbName = this.DbSrvInfo.DbName;
            string regDbName = this.GetAuthEntryValue("DN");
            string authDbSrvName = this.DbSrvInfo.DbSrvName;
            string regDbSrvName = this.GetAuthEntryValue("DMN");
            string authDbVersion = this.DbSrvInfo.DbVersion;
            string regDbVersion = this.GetAuthEntryValue("DV");

            // Both sides are wrapped as DbSrvInfo so that Equals compares all six fields at once,
            // and the caller receives both objects to show which field differs.
            DbSrvInfo authDbSrvInfo = new DbSrvInfo(authDbInstanceName, authDbName, authHardDiskCode, authMacCode, authDbSrvName, authDbVersion);
            DbSrvInfo regDbSrvInfo = new DbSrvInfo(regDbInstanceName, regDbName, regHardDiskCode, regMacCode, regDbSrvName, regDbVersion);
            bool result = authDbSrvInfo.Equals(regDbSrvInfo);
            return new AuthAnalysisResult<DbSrvInfo>(result, authDbSrvInfo, regDbSrvInfo);
        }

        /// <summary>
        /// Compares the used count from the query chosen by the PAT entry with the limit in the AC
        /// entry; a used count equal to the limit still passes.
        /// </summary>
        public AuthAnalysisResult<string> ValidateAuthCount()
        {
            string authLimitCount = this.GetAuthEntryValue("AC");
            string authType = this.GetAuthEntryValue("PAT");
            int authTypeNumValue = BaseUtil.VarToInt(authType);
            AuthType authTypeEnumValue = (AuthType)authTypeNumValue;
            // If PAT names a type with no query in the map, this falls through to the
            // InvalidOperationException at the end.
            if (this.RetrieveAuthCountSqlDict.ContainsKey(authTypeEnumValue))
            {
                DataSet retrieveAuthCountResultDs = this.DbHelper.FillDataSet(this.RetrieveAuthCountSqlDict[authTypeEnumValue]);
                // FillDataSet returns an empty DataSet when the query fails, so this check also
                // catches SQL errors and sends them to the ArgumentException below.
                if (retrieveAuthCountResultDs.Tables.Count > 0 && retrieveAuthCountResultDs.Tables[0].Columns.Count > 0 && retrieveAuthCountResultDs.Tables[0].Rows.Count > 0)
                {
                    string authUsedCountString = BaseUtil.VarToStr(retrieveAuthCountResultDs.Tables[0].Rows[0][0]);

                    // Two-part counts are used only when both strings contain a semicolon after
                    // the first character. Example: limit "5;20" and used "3;25" give 3 <= 5 true
                    // and 25 <= 20 false, so the result is false.
                    if (authUsedCountString.IndexOf(";") > 0 && authLimitCount.IndexOf(";") > 0)
                    {
                        int authLimitCountByAssemble = BaseUtil.VarToInt(authLimitCount.Split(';')[0]);
                        int authLimitCountByIdPath = BaseUtil.VarToInt(authLimitCount.Split(';')[1]);
                        int authUsedCountByAssemble = BaseUtil.VarToInt(authUsedCountString.Split(';')[0]);
                        int authUsedCountByIdPath = BaseUtil.VarToInt(authUsedCountString.Split(';')[1]);

                        return new AuthAnalysisResult<string>(authUsedCountByAssemble <= authLimitCountByAssemble && authUsedCountByIdPath <= authLimitCountByIdPath, authUsedCountString, authLimitCount);
                    }
                    // Single-number case. Example: used "12", limit "10" gives 12 <= 10, so the
                    // result is false.
                    return new AuthAnalysisResult<string>(BaseUtil.VarToInt(authUsedCountString) <= BaseUtil.VarToInt(authLimitCount), authUsedCountString, authLimitCount);
                }

                // Reached when the query returned no table, no column or no row, including after a
                // failed query.
                throw new ArgumentException(string.Format("获取软件当前使用到的授权点数的SQL执行有误，返回的记录行数为0，软件授权类型:{0}，执行的SQL{1}", authTypeEnumValue, this.RetrieveAuthCountSqlDict[authTypeEnumValue]));
            }
            
            throw new InvalidOperationException(string.Format("分析授权点数有效之前需要先设置获取当前使用授权点数的SQL"));
        }

        /// <summary>
        /// Uses the database server clock from getdate() rather than the local clock, and passes
        /// while the server time is on or before the ED date.
        /// </summary>
        public AuthAnalysisResult<DateTime> ValidateExpireDate()
        {
            DateTime authExpireDate = BaseUtil.VarToDate(this.GetAuthEntryValue("ED"));
            DataSet sysDateResult = this.DbHelper.FillDataSet("select getdate() SysDate");
            if (sysDateResult.Tables.Count == 0 || sysDateResult.Tables[0].Columns.Count == 0 || sysDateResult.Tables[0].Rows.Count == 0)
            {
                throw new InvalidOperationException(string.Format("获取客户DB服务器系统时间返回结果异常，SQL：{0}", "select getdate() SysDate"));
            }
            DateTime dbSrvCurDateTime = BaseUtil.VarToDate(sysDateResult.Tables[0].Rows[0][0]);
            return new AuthAnalysisResult<DateTime>(dbSrvCurDateTime <= authExpireDate, dbSrvCurDateTime, authExpireDate);
        }

        public AuthAnalysisResult<DateTime> ValidateTipsBeforeExpire()
        {
            DateTime authExpireDate = BaseUtil.VarToDate(this.GetAuthEntryValue("ED"));
            DataSet sysDateResult = this.DbHelper.FillDataSet("select getdate() SysDate");
            if (sysDateResult.Tables.Count == 0 || sysDateResult.Tables[0].Columns.Count == 0 || sysDateResult.Tables[0].Rows.Count == 0)
            {
                throw new InvalidOperationException(string.Format("获取客户DB服务器系统时间返回结果异常，SQL：{0}", "select getdate() SysDate"));
            }
            // Worked cases: 15 days left gives true; 5 days left gives false, the window where the
            // warning applies; an ED date 2 days in the past gives -2 <= 0, so true.
            DateTime dbSrvCurDateTime = BaseUtil.VarToDate(sysDateResult.Tables[0].Rows[0][0]);
            //validation passed: more than 10 days left before the expire date
            //validation passed: expire date has passed
            return new AuthAnalysisResult<DateTime>((authExpireDate - dbSrvCurDateTime).TotalDays > 10d 
                || (authExpireDate - dbSrvCurDateTime).TotalDays <= 0, dbSrvCurDateTime, authExpireDate);
        }

        /// <summary>
        /// The empty and sentinel cases return Unkown before the validation result is used, and any
        /// text that is not a valid CustStatus value also gives Unkown.
        /// </summary>
        public TellaVan.Model.CustStatus GetCustStatus()
        {
            string custStatusValue = BaseUtil.VarToStr(this.GetAuthEntryValue("CST"));
            // The validation runs before the empty check, so it also sees the sentinel text; its
            // result is ignored in that case.
            var validateResult = EnumUtil.ValidateValueInEnumRange<CustStatus>(custStatusValue);
            if (StrUtil.IsEmpty(custStatusValue) || custStatusValue == "-NotFoundEntryInSn-")
                return CustStatus.Unkown;
            else if (validateResult.IsValid)
                return validateResult.EnumValue;
            else
                return CustStatus.Unkown;
        }

        /// <summary>
        /// True only for the exact text "1"; a missing entry gives the sentinel and so false.
        /// </summary>
        public bool CanIgnoreOnValidationError()
        {
            return this.GetAuthEntryValue("IOVE") == "1";
        }

        public bool OnlineValidationIsRequiredOnNextTime()
        {
            return this.GetAuthEntryValue("OVR") == "1";
        }

        /// <summary>
        /// Falls back to the customer id that DbSrvSpySCM reads from the database when CID is
        /// missing or empty.
        /// </summary>
        public string GetCustIdInSysSoftWareAuth()
        {
            string result = BaseUtil.VarToStr(this.GetAuthEntryValue("CID"));
            if (result == "-NotFoundEntryInSn-" || string.IsNullOrEmpty(result))
            {
                result = this.DbSrvSpySCM.GetCustIdInSysSoftWareAuth();
            }

            return result;
        }

        public string GetCustName()
        {
            return BaseUtil.VarToStr(this.GetAuthEntryValue("CN"));
        }

        public string GetModuleIds()
        {
            return BaseUtil.VarToStr(this.GetAuthEntryValue("AMI"));
        }

        public string GetExpireDate()
        {
            return BaseUtil.VarToStr(this.GetAuthEntryValue("ED"));
        }

        public string GetResellerId()
        {
            return BaseUtil.VarToStr(this.GetAuthEntryValue("RID"));
        }

        public string GetResellerName()
        {
            return BaseUtil.VarToStr(this.GetAuthEntryValue("RN"));
        }

        public string GetValidationContaterName()
        {
            return BaseUtil.VarToStr(this.GetAuthEntryValue("VCN"));
        }

        public string GetValidationContaterMobileNum()
        {
            return BaseUtil.VarToStr(this.GetAuthEntryValue("VCMN"));
        }
        
        public string GetDbInstanceName()
        {
            return BaseUtil.VarToStr(this.GetAuthEntryValue("DIN"));
        }

        /// <summary>
        /// Missing or empty CBR gives Unkown, a valid TelVisitingResult value is returned as
        /// parsed, and any other text gives Rejected.
        /// </summary>
        public TellaVan.Model.TelVisitingResult GetTelVisitingResult()
        {
            string custStatusValue = BaseUtil.VarToStr(this.GetAuthEntryValue("CBR"));
            var validateResult = EnumUtil.ValidateValueInEnumRange<TelVisitingResult>(custStatusValue);
            if (StrUtil.IsEmpty(custStatusValue) || custStatusValue == "-NotFoundEntryInSn-")
                return TelVisitingResult.Unkown;
            else if (StrUtil.IsEmpty(custStatusValue))
                return TelVisitingResult.Noncommittal;
            else if (validateResult.IsValid)
                return validateResult.EnumValue;
            else
                return TelVisitingResult.Rejected;
        }

        /// <summary>
        /// Hashes the file named by DllService with Md5Service and compares it with the CDHC entry;
        /// an empty stored value fails the check whatever the file hashes to.
        /// </summary>
        public AuthAnalysisResult<string> ValidateCoreDllHashCode()
        {
            string hashCodeFromSysSn = BaseUtil.VarToStr(this.GetAuthEntryValue("CDHC"));
            string coreDllFullName = new DllService().GetCoreDllFullName();
            Md5Service md5Srv = new Md5Service();
            string curCoreDllHashCode = md5Srv.GetFileMd5Code(coreDllFullName);
            return new  AuthAnalysisResult<string>(hashCodeFromSysSn != "" && hashCodeFromSysSn == curCoreDllHashCode, curCoreDllHashCode, hashCodeFromSysSn);
        }

        /// <summary>
        /// Compares the customer name from RetrieveCustNameSql with the CN entry using exact string
        /// equality.
        /// </summary>
        public AuthAnalysisResult<string> ValidateCustName()
        {
            string custNameInSysSn = BaseUtil.VarToStr(this.GetAuthEntryValue("CN"));
            DataSet custNameInSysSettingResult = this.DbHelper.FillDataSet(this.RetrieveCustNameSql);
            // An empty DataSet here can also mean the query failed inside FillDataSet, which logs
            // the error and returns no tables.
            if (custNameInSysSettingResult.Tables.Count == 0 || custNameInSysSettingResult.Tables[0].Rows.Count == 0 || custNameInSysSettingResult.Tables[0].Columns.Count == 0)
            {
                throw new InvalidOperationException(string.Format("获取客户名称SQL执行后返回结果异常，SQL：{0}", this.RetrieveCustNameSql));
            }
            string custNameInSysSetting = BaseUtil.VarToStr(custNameInSysSettingResult.Tables[0].Rows[0][0]);

            return new AuthAnalysisResult<string>(custNameInSysSetting == custNameInSysSn, custNameInSysSetting, custNameInSysSn);

        }

        /// <summary>
        /// TryParse only guards the conversion: text that is not an integer, including the
        /// sentinel, becomes ProdType 0. An integer is cast without checking that ProdType defines
        /// it.
        /// </summary>
        public ProdType GetProdType()
        {
            string authProdTypeValue = this.GetAuthEntryValue("PT");
            int result = 0;
            return (ProdType)(int.TryParse(authProdTypeValue, out result) ? BaseUtil.VarToInt(authProdTypeValue) : 0);
        }
        
        /// <summary>
        /// Fails when the server clock is earlier than any of the LVD, SID or FLD dates, which
        /// would mean the server time is behind a recorded event. Both returned strings carry the
        /// compared times for display.
        /// </summary>
        public AuthAnalysisResult<string> ValidateDbSrvDateTimeIllegal()
        {
            DateTime lastOnlineValidationTime = BaseUtil.VarToDate(this.GetAuthEntryValue("LVD"));
            DateTime firstInstallDate = BaseUtil.VarToDate(this.GetAuthEntryValue("SID"));
            DateTime firstLoginTime = BaseUtil.VarToDate(this.GetAuthEntryValue("FLD"));
            DateTime dbSrvCurDateTime = this.GetDbSrvDateTime();
                       
                        
            string dateTimeDetailInSysSn = string.Format("软件安装时间:{0};首次登录时间:{1},最后在线校验时间:{2}", firstInstallDate, firstLoginTime, lastOnlineValidationTime);
            string dateTimeInSrv = string.Format("数据库服务器当前系统时间:{0}", dbSrvCurDateTime);

            if (dbSrvCurDateTime < lastOnlineValidationTime || dbSrvCurDateTime < firstInstallDate || dbSrvCurDateTime < firstLoginTime)
            {
                return new AuthAnalysisResult<string>(false, dateTimeInSrv, dateTimeDetailInSysSn);
            }

            return new AuthAnalysisResult<string>(true, dateTimeInSrv, dateTimeDetailInSysSn);

        }

        /// <summary>
        /// Same getdate() query as the expiry checks. It throws when FillDataSet returns no row,
        /// which includes the case where the query failed.
        /// </summary>
        public DateTime GetDbSrvDateTime()
        {
            DataSet getSrvDateTimeResult = this.DbHelper.FillDataSet("select getdate() SysDate");
            if (getSrvDateTimeResult.Tables.Count == 0 || getSrvDateTimeResult.Tables[0].Columns.Count == 0 || getSrvDateTimeResult.Tables[0].Rows.Count == 0)
            {
                throw new InvalidOperationException(string.Format("获取客户DB服务器系统时间返回结果异常，SQL：{0}", "select getdate() SysDate"));
            }
            DateTime dbSrvCurDateTime = BaseUtil.VarToDate(getSrvDateTimeResult.Tables[0].Rows[0][0]);
            return dbSrvCurDateTime;
        }

        /// <summary>
        /// A missing or non-numeric PAT gives NumMAC. A numeric value is cast to AuthType as is,
        /// even one that AuthType does not define.
        /// </summary>
        public AuthType GetAuthType()
        {
            string authTypeValue = this.GetAuthEntryValue("PAT");
            int result = 2;
            if (authTypeValue == "-NotFoundEntryInSn-" || !int.TryParse(authTypeValue, out result))
            {
                return AuthType.NumMAC;
            }

            return (AuthType)BaseUtil.VarToInt(authTypeValue);
        }

        /// <summary>
        /// A missing AC entry gives "0" instead of the sentinel; any other stored text is returned
        /// unchanged.
        /// </summary>
        public string GetAuthCount()
        {
            string authCount = this.GetAuthEntryValue("AC");
            if (authCount == "-NotFoundEntryInSn-")
            {
                return "0";
            }
            return authCount;
        }

        /// <summary>
        /// A missing NAC entry gives a single space instead of the sentinel.
        /// </summary>
        public string GetNewAuthCountString()
        {
            string newAuthCount = this.GetAuthEntryValue("NAC");
            if (newAuthCount == "-NotFoundEntryInSn-")
            {
                return " ";
            }
            return newAuthCount;
        }

        public string GetProdId()
        {
            return this.GetAuthEntryValue("PID");
        }

        /// <summary>
        /// Reads SID directly and returns "-" when it is missing or null, unlike the sentinel used
        /// by GetAuthEntryValue.
        /// </summary>
        public string GetInstallDate()
        {
            KeyValuePair<string, string> kvp = this.AuthList.FirstOrDefault(t => t.Key == "SID");
            return kvp.Value == null ? "-" : kvp.Value;
        }

        public string GetSCMBindCustId()
        {
            return BaseUtil.VarToStr(this.GetAuthEntryValue("SCMBCID"));
        }
    }

    /// <summary>
    /// Wraps one SqlConnection created from the connection string and shared by every command built
    /// in CreateCmd.
    /// </summary>
    public class DbHelper
    {
        private SqlConnection _mainDbConn;
        public DbHelper(string connString)
        {
            this._mainDbConn = new SqlConnection(connString);
        }

        /// <summary>
        /// Gives an empty string when there is no connection object; otherwise it returns that
        /// connection's connection string.
        /// </summary>
        public string ConnString
        {
            get
            {
                return this._mainDbConn == null ? "" : this._mainDbConn.ConnectionString;
            }
        }

        /// <summary>
        /// SqlDataAdapter.Fill opens the shared connection itself when it is closed and closes it
        /// again afterwards, so no explicit open is needed here.
        /// </summary>
        public DataSet FillDataSet(string sql)
        {
            SqlCommand cmd = this.CreateCmd(sql);
            try
            {
                DataSet set = new DataSet();
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                adapter.Fill(set);
                return set;
            }
            catch (Exception exception)
            {
                // Failures whose message contains the text "用户定义的函数" are not logged; every failure
                // still ends with the empty DataSet below.
                if (!exception.Message.Contains("用户定义的函数"))
                    LogRecorder.AddExceptionRec("DbHelper", "FillDataSet", string.Format("sql={0}", sql), "执行SQL返回数据集出现异常", exception);
            }
            // Only reached after an exception, so a caller sees an empty DataSet rather than the
            // error.
            return new DataSet();
        }

        private SqlCommand CreateCmd(string sql)
        {
            return new SqlCommand { Connection = this._mainDbConn, CommandText = sql, CommandType = CommandType.Text };
        }

        /// <summary>
        /// Runs a statement with no result, optionally inside a transaction. Exceptions are caught
        /// and logged here, never rethrown, so callers get no signal that the statement failed.
        /// </summary>
        public void ExcuteSql(string sql, bool usingTransaction = false)
        {
            SqlCommand cmd = this.CreateCmd(sql);
            try
            {                
                // Opens the connection only when it is not already open, so a connection that is
                // already open is reused.
                if (!(cmd.Connection.State == ConnectionState.Open))
                {
                    cmd.Connection.Open();
                }

                SqlTransaction trans = null;
                // The transaction covers only this single command and is committed straight after
                // it.
                if (usingTransaction)
                {
                    trans = cmd.Connection.BeginTransaction();
                    cmd.Transaction = trans;
                    cmd.ExecuteNonQuery();
                    trans.Commit();
                }
                else
                {
                    cmd.ExecuteNonQuery();
                }
               
                cmd.Connection.Close();
            }
            catch (Exception exception)
            {
                // SQL containing "FUNCTION" or "SysSn" is not logged as an exception. SQL
                // containing "SysSn" gets an event record instead.
                if (!sql.Contains("FUNCTION") && !sql.Contains("SysSn"))
                {
                    LogRecorder.AddExceptionRec("DbHelper", "ExcuteSql", string.Format("sql={0}", sql), "执行SQL出现异常", exception);
                }
                if (sql.Contains("SysSn"))
                {                    
                    LogRecorder.AddEventRec("DbHelper", "创建授权表以及创建外部dll程序异常");
                }
                
            }
            finally
            {
                // Closes the connection after a failure, when the Close call in the try block was
                // skipped.
                if (cmd != null && cmd.Connection != null && cmd.Connection.State == ConnectionState.Open)
                    cmd.Connection.Close();
            }
        }
    }

    /// <summary>
    /// Immutable record: every string argument is passed through BaseUtil.VarToStr, and the
    /// parameterless form uses empty strings with EncryIndex -1.
    /// </summary>
    public class SysSoftWareAuth
    {
        public SysSoftWareAuth() : this("", "", "", "", -1) { }
        public SysSoftWareAuth(string name, string shortName, string value, string encryKey, int encryIndex)
        {
            this.Name =  BaseUtil.VarToStr(name);
            this.ShortName = BaseUtil.VarToStr(shortName);
            this.Value = BaseUtil.VarToStr(value);
            this.EncryKey = BaseUtil.VarToStr(encryKey);
            this.EncryIndex = encryIndex;
        }

        public string Name { get; private set; }
        public string ShortName { get; private set; }
        public string Value { get; private set; }        
        public string EncryKey { get; private set; }
        public int EncryIndex { get; private set; }
    }

    /// <summary>
    /// Immutable record of an ID, five SN values, five keys and an index. AuthInfoExists treats an
    /// empty ID as meaning there is no authorization information.
    /// </summary>
    public class SysSN
    {
        /// <summary>
        /// Default instance: every string empty and EncryIndex -1, so its ID is empty.
        /// </summary>
        public SysSN() : this("", "", "", "", "", "", "", "", "", "", "", -1) { }

        public SysSN(string id, string sn1, string sn2, string sn3, string sn4, string sn5, string key1, string key2, string key3, string key4, string key5, int encryIndex)
        {
            this.ID = BaseUtil.VarToStr(id);
            this.SN1 = BaseUtil.VarToStr(sn1);
            this.SN2 = BaseUtil.VarToStr(sn2);
            this.SN3 = BaseUtil.VarToStr(sn3);
            this.SN4 = BaseUtil.VarToStr(sn4);
            this.SN5 = BaseUtil.VarToStr(sn5);
            this.Key1 = BaseUtil.VarToStr(key1);           
            this.Key2 = BaseUtil.VarToStr(key2);
            this.Key3 = BaseUtil.VarToStr(key3);
            this.Key4 = BaseUtil.VarToStr(key4);
            this.Key5 = BaseUtil.VarToStr(key5);
            this.EncryIndex = encryIndex;
        }

        public string ID { get; private set; }
        public string SN1 { get; private set; }
        public string SN2 { get; private set; }
        public string SN3 { get; private set; }
        public string SN4 { get; private set; }
        public string SN5 { get; private set; }

        public string Key1 { get; private set; }
        public string Key2 { get; private set; }
        public string Key3 { get; private set; }
        public string Key4 { get; private set; }
        public string Key5 { get; private set; }
        public int EncryIndex { get; private set; }
    }
}
