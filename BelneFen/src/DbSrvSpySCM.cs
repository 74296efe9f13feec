/*
 * Reads and writes licensing records in the client's SQL Server database. The SCM_SysSoftWareAuth
 * table holds name/value rows, and each row's short name and value are encrypted with a random key
 * and index of their own. The SCM_SysSn table has five SN/Key column pairs that carry one packaged
 * serial string. SetSysSoftwareAuthListFromSn writes both tables in one batch and records in the
 * SNColName and SNKeyColName rows which pair is genuine. GetAuthListOnClientDb reads those rows
 * back, decrypts the chosen pair, checks its validation code and turns it into a key/value
 * dictionary through ExplainWrappedSn. Every query runs through the DbHelper built from the
 * constructor's connection string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using Quanerel.Core;
using TellaVan.Model;
using System.Reflection;
using System.Text;

namespace BelneFen
{
    /// <summary>
    /// Works against one database connection. Only the public static flags and DefaultConnString
    /// are shared between instances.
    /// </summary>
    public class DbSrvSpySCM
    {
        /// <summary>
        /// Writes one auth entry by deleting any row with that Name and inserting a fresh one, so
        /// each Name is left with a single row. The placeholders receive values already turned into
        /// SQL literals by SqlUtil.GetSQLValue, which is why the template has no quotes of its own.
        /// </summary>
        private const string UPDATE_SCM_SYSSOFTWAREAUTH_FORMAT_STRING
            = @"
delete from SCM_SysSoftWareAuth where Name = {0};
insert into SCM_SysSoftWareAuth
(
	Name,
	ShortName,
	Value,
	EncryKey,
	EncryIndex
)
VALUES
(
	{0},
	{1},
	{2},
	{3},
	{4}
);
";

        /// <summary>
        /// Here the placeholder sits inside quotes, so the caller passes the bare name rather than
        /// a SQL literal.
        /// </summary>
        private const string SELECT_SCM_SYSSOFTWAREAUTH_FORMAT_STRING = @"SELECT * FROM dbo.SCM_SysSoftWareAuth WHERE Name='{0}'";

        public DbSrvSpySCM(string connString)
        {
            // When connString is empty and DefaultConnString is set, DefaultConnString is used
            // instead. If both are empty, the empty value is passed on to DbHelper.
            if (string.IsNullOrEmpty(connString) && !string.IsNullOrEmpty(BelneFen.DbSrvSpySCM.DefaultConnString))
                connString = BelneFen.DbSrvSpySCM.DefaultConnString;

            // Kept so GetSNOnClientDb can compare it with DefaultConnString and
            // ValidateCustHasRegBasicInfo can build AuthListAnalysisSCM on the same database.
            ConnString = connString;
            DbHelper = new DbHelper(connString);
        }
        private string ConnString { get; set; }
        public DbHelper DbHelper { get;private set; }

        /// <summary>
        /// 从客户db上，获取SCM_SysSn表中存储的数据
        /// </summary>
        /// <returns></returns>
        public SysSN GetSNOnClientDb()
        {
            SysSN sysSnObject = null;
            if (BelneFen.DbSrvSpySCM.DefaultConnString == ConnString)
            {//@ for developing
                if (sysSnObject != null && !BelneFen.DbSrvSpySCM.IsOftenGetSn)
                {
                    BelneFen.DbSrvSpySCM.IsOftenGetSn = false;
                    return sysSnObject;
                }
            }

            string sql = "select * from SCM_SysSn";
            // Only the first row of SCM_SysSn is read. SetSysSoftwareAuthListFromSn deletes all
            // rows before inserting its single row.
            DataSet ds = DbHelper.FillDataSet(sql);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataTable dt = ds.Tables[0];
                DataRow daoSysSN = dt.Rows[0];
                // Column names are collected first so that a missing column gives "" (or 0 for
                // EncryIndex) instead of an exception from the DataRow indexer. This lets older or
                // partial table layouts still be read.
                List<string> colNameList = dt.Columns.Cast<DataColumn>().Select(t => t.ColumnName).ToList();

                string idStr = colNameList.Contains("ID") ? BaseUtil.VarToStr(daoSysSN["ID"]) : "";
                string sn1 = colNameList.Contains("SN1") ? BaseUtil.VarToStr(daoSysSN["SN1"]) : "";
                string sn2 = colNameList.Contains("SN2") ? BaseUtil.VarToStr(daoSysSN["SN2"]) : "";
                string sn3 = colNameList.Contains("SN3") ? BaseUtil.VarToStr(daoSysSN["SN3"]) : "";
                string sn4 = colNameList.Contains("SN4") ? BaseUtil.VarToStr(daoSysSN["SN4"]) : "";
                string sn5 = colNameList.Contains("SN5") ? BaseUtil.VarToStr(daoSysSN["SN5"]) : "";
                string key1 = colNameList.Contains("Key1") ? BaseUtil.VarToStr(daoSysSN["Key1"]) : "";
                string key2 = colNameList.Contains("Key2") ? BaseUtil.VarToStr(daoSysSN["Key2"]) : "";
                string key3 = colNameList.Contains("Key3") ? BaseUtil.VarToStr(daoSysSN["Key3"]) : "";
                string key4 = colNameList.Contains("Key4") ? BaseUtil.VarToStr(daoSysSN["Key4"]) : "";
                string key5 = colNameList.Contains("Key5") ? BaseUtil.VarToStr(daoSysSN["Key5"]) : "";
                int encryIndex = colNameList.Contains("EncryIndex") ? BaseUtil.VarToInt(daoSysSN["EncryIndex"]) : 0;

                // The SNn/Keyn values are passed in column order. GetAuthListOnClientDb later
                // picks one matching pair by property name.
                sysSnObject = new SysSN(idStr, sn1, sn2, sn3, sn4, sn5, key1, key2, key3, key4, key5, encryIndex);
                return sysSnObject;
            }
            else
            {//返回的数据集不符合预期，可能此数据集对象有数据被清掉了
                // When no table comes back, the log reports the row count as -1 rather than
                // touching Tables[0].
                LogRecorder.AddEventRec("DbSrvSpy.GetSNOnClientDb", string.Format("获取客户DB上存储的SN信息返回的数据行数出现异常:sql={0},ds.Tables.Count={1},ds.Tables[0].Rows.Count={2}",
                    sql, ds.Tables.Count, ds.Tables.Count == 0 ? -1 : ds.Tables[0].Rows.Count));
                // Returns a SysSN from the parameterless constructor rather than null.
                // GetAuthListOnClientDb and ValidateCustHasRegBasicInfo test its ID for emptiness.
                return new SysSN();
            }
        }

        /// <summary>
        /// Like the other server-property helpers below, returns "-error-" when the query yields no
        /// row, so GetDbSrvInfoOnClientDb always receives a string.
        /// </summary>
        private string GetDbInstanceName()
        {
            // SERVERPROPERTY('ServerName') gives the host plus any named instance, for example
            // HOST\INSTANCE.
            DataSet ds = DbHelper.FillDataSet("select serverproperty('ServerName')");
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                return BaseUtil.VarToStr(ds.Tables[0].Rows[0][0]);
            }
            else
                return "-error-";
        }

        private string GetDbSrvName()
        {
            // SERVERPROPERTY('MachineName') gives only the computer name, without the instance
            // part.
            DataSet ds = DbHelper.FillDataSet("select serverproperty('MachineName') MachineName");
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                return BaseUtil.VarToStr(ds.Tables[0].Rows[0][0]);
            }
            else
                return "-error-";
        }

        private string GetDbVersionInfo()
        {
            // Joins four SERVERPROPERTY values into one text of the form
            // "ProductVersion:…;ProductLevel:…;Edition:…;EngineEdition:…". It arrives as a single
            // column of a single row.
            DataSet ds = DbHelper.FillDataSet(
                @"SELECT
'ProductVersion:' + convert(varchar, SERVERPROPERTY('ProductVersion')) +
';ProductLevel:' + convert(varchar, SERVERPROPERTY('ProductLevel'))+
';Edition:' + convert(varchar, SERVERPROPERTY('Edition')) +
';EngineEdition:' + convert(varchar,SERVERPROPERTY('EngineEdition')) VersionInfo;"
);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                return BaseUtil.VarToStr(ds.Tables[0].Rows[0][0]);
            }
            else
                return "-error-";
        }

        private string GetDbName()
        {
            // Finds the database of the current connection by matching the session id (@@SPID) in
            // sysprocesses to its dbid in sysdatabases.
            DataSet ds = DbHelper.FillDataSet(
@"select name FROM master.sys.sysdatabases s where dbid=(select dbid from master.sys.sysprocesses s2 where spid=@@SPID)"
);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                return BaseUtil.VarToStr(ds.Tables[0].Rows[0][0]);
            }
            else
                return "-error-";
        }

        /// <summary>
        /// Each part comes from its own query, so this makes four round trips. The user and
        /// password fields are always empty strings.
        /// </summary>
        public DbSrvInfo GetDbSrvInfoOnClientDb()
        {
            string instName = GetDbInstanceName();
            string dbName = GetDbName();
            string dbUser = "";
            string dbPass ="";
            string dbSrvMachineName = GetDbSrvName();
            string dbVersionInfo = GetDbVersionInfo();
            return new DbSrvInfo(instName, dbName, dbUser, dbPass, dbSrvMachineName, dbVersionInfo);
        }


        /// <summary>
        /// The flow is: read the SCM_SysSn row, read the SNColName and SNKeyColName entries, pick
        /// the named SN/Key pair, decrypt it with the row's EncryIndex, then validate and split the
        /// result.
        /// </summary>
        public Dictionary<string, string> GetAuthListOnClientDb()
        {
            try
            {
                SysSN snEntry = GetSNOnClientDb();
                // With no serial row, or an empty ID, an empty dictionary is returned without
                // reading the auth table.
                if (snEntry == null || string.IsNullOrEmpty(snEntry.ID))
                {
                    return new Dictionary<string, string>();
                }

                // The decrypted Value of this entry names the SysSN property that holds the
                // genuine packaged string, for example "SN3". SetSysSoftwareAuthListFromSn writes
                // it.
                string sqlStr = @"
select * from SCM_SysSoftWareAuth where [Name] = 'SNColName'
";
                DataSet ds = DbHelper.FillDataSet(sqlStr);
                SysSoftWareAuth snColName = new SysSoftWareAuth();
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    snColName = ResolveSysSoftWareAuthDs(ds.Tables[0].Rows[0]);
                }

                sqlStr = @"
select * from SCM_SysSoftWareAuth where [Name] = 'SNKeyColName'
";
                ds = DbHelper.FillDataSet(sqlStr);
                SysSoftWareAuth snKeyColName = new SysSoftWareAuth();
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    snKeyColName = ResolveSysSoftWareAuthDs(ds.Tables[0].Rows[0]);
                }



                // Both names are resolved by reflection on the SysSN instance. For example, "SN3"
                // and "Key3" map to its SN3 and Key3 properties.
                PropertyInfo daoSnProperty = snEntry.GetType().GetProperty(snColName.Value);
                PropertyInfo daoKeyProperty = snEntry.GetType().GetProperty(snKeyColName.Value);
                string snText = "";
                string keyText = "";
                // If either name fails to match a property, both are switched to SN5/Key5
                // together, so the serial and its key always come from the same pair.
                if (daoSnProperty == null || daoKeyProperty == null)
                {//解析出来的SN列与KEY列对不上，发生截取过程中的错误。默认选用第5列
                    daoSnProperty = snEntry.GetType().GetProperty("SN5");
                    daoKeyProperty = snEntry.GetType().GetProperty("Key5");
                }

                // If the fallback properties are also missing, snText and keyText stay "" and
                // decryption runs on empty input.
                if (daoKeyProperty != null && daoSnProperty != null)
                {
                    snText = BaseUtil.VarToStr(daoSnProperty.GetValue(snEntry, null));
                    keyText = BaseUtil.VarToStr(daoKeyProperty.GetValue(snEntry, null));
                }


                int encryIndex = snEntry.EncryIndex;
                // The same row-level EncryIndex drives this decryption and is passed on to
                // ExplainWrappedSn.
                string realSnValue = TellaVan.Model.DecryUtil.DecryString(snText, keyText, encryIndex);

                return ExplainWrappedSn(realSnValue, encryIndex);
            }
            catch (Exception ex)
            {
                // Every failure here ends in a logged exception and an empty dictionary, so
                // callers see the same result for a missing licence and an unreadable one. This
                // covers database errors, reflection, decryption and the InvalidDbDataException
                // from ValidateEncryCodePart.
                LogRecorder.AddExceptionRec("DbSrvSpySCM", "GetAuthListOnClientDb", "", ex.Message, ex);
                return new Dictionary<string, string>();
            }
        }


        /// <summary>
        /// Turns a decrypted serial into key/value pairs. The TEXT part holds paragraphs split by
        /// "}!!{", each with KEY: and VALUE: fields split by "&amp;&amp;". Example:
        /// "{KEY:{A}&amp;&amp;VALUE:{1}}!!{KEY:{B}&amp;&amp;VALUE:{2}}" yields A=1 and B=2.
        /// </summary>
        public static Dictionary<string, string> ExplainWrappedSn(string realSnValue, int encryIndex)
        {
            string snTextPart;
            //各SN摘分串验证码验证验证
            ValidateEncryCodePart(realSnValue, out snTextPart, encryIndex);

            string snTextPartPlain = snTextPart;
            // Splitting the example gives "{KEY:{A}&&VALUE:{1}" and "KEY:{B}&&VALUE:{2}}". The
            // leading and trailing braces are removed in the loop below.
            List<string> paragraphList = snTextPartPlain.Split(new string[] {"}!!{"}, StringSplitOptions.RemoveEmptyEntries)
                .Select(t => t.TrimEnd('{')).ToList();
            Dictionary<string, string> sNAuthInfo = new Dictionary<string, string>();
            foreach (string item in paragraphList)
            {
                string trimEnd = item;
                // Strips the outer '{' and collapses every "}}" to "}" anywhere in the paragraph.
                // This turns "KEY:{B}&&VALUE:{2}}" into "KEY:{B}&&VALUE:{2}".
                string small = trimEnd.Trim(new char[] { '{' }).Replace("}}", "}");
                string[] kvparray = small.Split(new string[] { "&&" }, StringSplitOptions.RemoveEmptyEntries);
                string key = "";
                string value = "";
                foreach (string kvpStr in kvparray)
                {
                    // The length checks require at least two characters after the prefix, for
                    // example "KEY:{}". Shorter fields are ignored, and the key then stays empty.
                    if (kvpStr.StartsWith("KEY:") && kvpStr.Length >= 6)
                    {
                        // Substring(4) drops "KEY:", and the brace trims turn "{A}" into "A". The
                        // VALUE branch works the same way with Substring(6).
                        string keyText = kvpStr.Substring(4).TrimStart('{').TrimEnd('}');
                        key = keyText;
                    }
                    else if (kvpStr.StartsWith("VALUE:") && kvpStr.Length >= 8)
                    {
                        string valueText = kvpStr.Substring(6).TrimStart('{').TrimEnd('}');
                        value = valueText;
                    }
                }

                // Paragraphs whose key is empty or whitespace are dropped. A repeated key keeps
                // the value of the last paragraph that has it.
                if (!string.IsNullOrWhiteSpace(key))
                {
                    sNAuthInfo[key] = value;
                }
                key = value = "";
            }
            
            return sNAuthInfo;
        }

        /// <summary>
        /// Expects three parts split by "&gt;!!&lt;", prefixed TEXT:, RNDSEED: and VALIDATION:. It
        /// throws InvalidDbDataException when any part is missing or the validation code does not
        /// match. On success, snText holds the TEXT body.
        /// </summary>
        private static void ValidateEncryCodePart(string realSnValue, out string snText, int encryIndex)
        {

            string[] array = realSnValue.Split(new string[] { ">!!<" }, StringSplitOptions.RemoveEmptyEntries);
            // For "<TEXT:abc>!!<RNDSEED:42>!!<VALIDATION:xyz>", the split gives "<TEXT:abc",
            // "RNDSEED:42" and "VALIDATION:xyz>". Trimming '<' then removes the leading bracket
            // from the first part.
            List<string> list = array.Select(t => t.Trim('<')).ToList();
            // Only the first part with each prefix counts, and later duplicates are ignored.
            string textPart = list.FirstOrDefault(t => t.StartsWith("TEXT:"));
            string seedPart = list.FirstOrDefault(t => t.StartsWith("RNDSEED:"));
            string verificationPart = list.FirstOrDefault(t => t.StartsWith("VALIDATION:"));
            snText = "";
            string errMsg = "";
            if (textPart != null)
            {
                // Skips the prefix plus its colon, then trims any leftover '<' or '>'. In the
                // example this gives "abc"; the VALIDATION part likewise becomes "xyz".
                textPart = textPart.Substring(("TEXT").Length + 1).Trim('<', '>');
                snText = textPart;
            }
            else
            {
                errMsg += "不存在正文部分；";
            }

            if (seedPart != null)
            {
                seedPart = seedPart.Substring(("RNDSEED").Length + 1).Trim('<', '>');
            }
            else
            {
                errMsg += "不存在随机码部分；";
            }

            if (verificationPart != null)
            {
                verificationPart = verificationPart.Substring("VALIDATION".Length + 1).Trim('<', '>');
            }
            else
            {
                errMsg += "不存在校验码部分；";
            }

            // All missing parts are listed in one message before the single throw.
            if (errMsg.Length > 0)
            {
                errMsg = "序列号解析出现异常：" + errMsg;
                throw new InvalidDbDataException(errMsg);
            }

            // The code is recomputed from the TEXT body and the seed, then compared with exact
            // string equality to the stored code.
            string calVerificationStr = TellaVan.Model.DecryUtil.GenerateValidationCode(textPart, seedPart);

            if (calVerificationStr != verificationPart)
            {
                throw new InvalidDbDataException("序列号解析出现异常：序列号校验码不正确");
            }
        }

        /// <summary>
        /// 从客户数据库的系统授权信息中，获取CustId
        /// </summary>
        public string GetCustIdInSysSoftWareAuth()
        {
            // Returns "" when the CustId row does not exist. Otherwise the value is decrypted
            // through ResolveSysSoftWareAuthDs.
            string sqlStr = "select * from SCM_SysSoftWareAuth where [Name] = 'CustId'";
            DataSet ds = DbHelper.FillDataSet(sqlStr);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                SysSoftWareAuth rep = ResolveSysSoftWareAuthDs(ds.Tables[0].Rows[0]);
                return rep == null ? "" : rep.Value;
            }
            else
                return "";
        }

        /// <summary>
        /// Name is stored in plain text, while ShortName and Value are decrypted with the row's own
        /// EncryKey and EncryIndex, the same pair GenUpdateSysSoftwareAuthSql used to encrypt them.
        /// Missing columns read as "" or 0, and a null row gives a default object.
        /// </summary>
        public SysSoftWareAuth ResolveSysSoftWareAuthDs(DataRow drSysSoftWareAuth)
        {
            if (drSysSoftWareAuth != null)
            {
                List<string> colNameList = drSysSoftWareAuth.Table.Columns.Cast<DataColumn>().Select(t => t.ColumnName).ToList();
                string nameStr = colNameList.Contains("Name") ? BaseUtil.VarToStr(drSysSoftWareAuth["Name"]) : "";
                string shortNameStr = colNameList.Contains("ShortName") ? BaseUtil.VarToStr(drSysSoftWareAuth["ShortName"]) : "";
                string valueStr = colNameList.Contains("Value") ? BaseUtil.VarToStr(drSysSoftWareAuth["Value"]) : "";
                string formatInfoStr = colNameList.Contains("EncryKey") ? BaseUtil.VarToStr(drSysSoftWareAuth["EncryKey"]) : "";
                int encryIndex = colNameList.Contains("EncryIndex") ? BaseUtil.VarToInt(drSysSoftWareAuth["EncryIndex"]) : 0;

                string realShortName = TellaVan.Model.DecryUtil.DecryString(shortNameStr, formatInfoStr, encryIndex);
                string realValueStr = TellaVan.Model.DecryUtil.DecryString(valueStr, formatInfoStr, encryIndex);

                SysSoftWareAuth rep = new SysSoftWareAuth(nameStr, realShortName, realValueStr, formatInfoStr, encryIndex);
                return rep;
            }
            else
            {
                return new SysSoftWareAuth();
            }
        }

        /// <summary>
        /// 设置授权信息到客户|测试|研发端数据库
        /// </summary>
        /// <param name="installRec"></param>
        public void SetAuthInfoOnClientDb(InstallRec installRec)
        {
            if (installRec == null)
                throw new ArgumentNullException();

            StringBuilder sb = new StringBuilder();

            // These four entries go out in one batch. CustStatus is always set to Inited, whatever
            // it was before.
            sb.Append(GenUpdateSysSoftwareAuthSql("CoreDllHashCode", "CDHC", installRec.CoreDllHashCode));
            sb.Append(GenUpdateSysSoftwareAuthSql("ProdId", "PID", installRec.ProductId));
            sb.Append(GenUpdateSysSoftwareAuthSql("SofewareInstallDate", "SID", installRec.InstallDate.ToString()));
            sb.Append(GenUpdateSysSoftwareAuthSql("CustStatus", "CST", ((int)CustStatus.Inited).ToString()));

            DbHelper.ExcuteSql(sb.ToString(),false);
        }

        public void SetCustId(string custId, string maskLoginPref)
        {
            // Only custId is checked. maskLoginPref is written as given, even if empty.
            if (string.IsNullOrEmpty(custId))
                throw new ArgumentNullException();

            StringBuilder sb = new StringBuilder();

            sb.Append(GenUpdateSysSoftwareAuthSql("CustId", "CID", custId));
            sb.Append(GenUpdateSysSoftwareAuthSql("MaskLoginPref", "MLP", maskLoginPref));

            DbHelper.ExcuteSql(sb.ToString(), false);
        }

        /// <summary>
        /// 设置为客户下次重新在线授权或者续授权
        /// </summary>
        /// <param name="onlineValidationIsRequiredOnNextTime"></param>
        public void SetOnlineValidationIsRequiredOnNextTime(bool onlineValidationIsRequiredOnNextTime)
        {
            StringBuilder sb = new StringBuilder();

            // Stored as "1" or "0" text. GetOnlineValidationIsRequiredOnNextTime returns that
            // decrypted text.
            sb.Append(GenUpdateSysSoftwareAuthSql("OnlineValidationIsRequiredOnNextTime", "OVR", onlineValidationIsRequiredOnNextTime ? "1" : "0"));

            DbHelper.ExcuteSql(sb.ToString(), false);
        }
        /// <summary>
        /// 获取客户下次要重新在线授权或者续授权
        /// </summary>
        /// <returns></returns>
        public string GetOnlineValidationIsRequiredOnNextTime()
        {
            string reg = "";
            // The name is a fixed literal, so it fills the quoted placeholder directly.
            string sql = string.Format(SELECT_SCM_SYSSOFTWAREAUTH_FORMAT_STRING, "OnlineValidationIsRequiredOnNextTime");
            DataSet ds = DbHelper.FillDataSet(sql);
            if (ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // The columns are read by name without checking they exist, unlike
                    // ResolveSysSoftWareAuthDs. Returns "" when no row is found.
                    int encryIndex = BaseUtil.VarToInt(ds.Tables[0].Rows[0]["EncryIndex"]);
                    string encryKey = BaseUtil.VarToStr(ds.Tables[0].Rows[0]["EncryKey"]);
                    string value = BaseUtil.VarToStr(ds.Tables[0].Rows[0]["Value"]);

                    reg = TellaVan.Model.DecryUtil.DecryString(value, encryKey, encryIndex);
                }
            }
            return reg;
        }

        /// <summary>
        /// 清除所有授权信息
        /// </summary>
        public void TruncateAuthInfo()
        {
            string sqlStr = @"delete from SysSn;delete from SysSoftWareAuth;";
            DbHelper.ExcuteSql(sqlStr, true);
        }

        /// <summary>
        /// A null sn writes nothing. CustId is rewritten only when resetCustId is true, so by
        /// default the stored CustId is kept.
        /// </summary>
        public void SetSysSoftwareAuthListFromSn(SN sn, bool resetCustId = false)
        {
            if (sn == null)
                return;

            StringBuilder sb = new StringBuilder();
            if (resetCustId)
            {
                sb.Append(GenUpdateSysSoftwareAuthSql("CustId", "CID", sn.CustId));
            }

            sb.Append(GenUpdateSysSoftwareAuthSql("AuthCount", "AC", sn.AuthCount));
            sb.Append(GenUpdateSysSoftwareAuthSql("CoreDllHashCode", "CDHC", sn.CoreDllHashCode));
            sb.Append(GenUpdateSysSoftwareAuthSql("CustName", "CN", sn.CustName));
            sb.Append(GenUpdateSysSoftwareAuthSql("CustStatus", "CST", sn.CustStatus));
            sb.Append(GenUpdateSysSoftwareAuthSql("DBInstanceName", "DIN", sn.DBInstanceName));
            sb.Append(GenUpdateSysSoftwareAuthSql("DBName", "DN", sn.DBName));
            sb.Append(GenUpdateSysSoftwareAuthSql("DBSrvMachineName", "DMN", sn.DBSrvMachineName));
            sb.Append(GenUpdateSysSoftwareAuthSql("DBVersion", "DV", sn.DBVersion));
            sb.Append(GenUpdateSysSoftwareAuthSql("ExpireDate", "ED", sn.ExpireDate));
            sb.Append(GenUpdateSysSoftwareAuthSql("FirstLoginDate", "FLD", sn.FirstLoginDate));
            sb.Append(GenUpdateSysSoftwareAuthSql("HardDiskCode", "HDCD", sn.HardDiskCode));
            sb.Append(GenUpdateSysSoftwareAuthSql("KMCallBackResult", "CBR", sn.KMCallBackResult));
            // Both dates are set to the local current time at the moment of writing, not taken
            // from sn.
            sb.Append(GenUpdateSysSoftwareAuthSql("LastDecodeSNDate", "LDD", DateTime.Now.ToString()));
            sb.Append(GenUpdateSysSoftwareAuthSql("LastRetrieveSNDate", "LRD", DateTime.Now.ToString()));
            sb.Append(GenUpdateSysSoftwareAuthSql("MACAddr", "MACCD", sn.MACAddr));
            sb.Append(GenUpdateSysSoftwareAuthSql("MaskLoginPref", "MLP", sn.MaskLoginPref));
            sb.Append(GenUpdateSysSoftwareAuthSql("ProdAuthType", "PAT", sn.ProdAuthType));
            sb.Append(GenUpdateSysSoftwareAuthSql("ProdId", "PID", sn.ProdId));
            sb.Append(GenUpdateSysSoftwareAuthSql("ProdType", "PT", sn.ProdType));
            sb.Append(GenUpdateSysSoftwareAuthSql("RandomSeed", "RND", sn.RandomSeed));
            sb.Append(GenUpdateSysSoftwareAuthSql("ReSellerId", "RID", sn.ReSellerId));
            sb.Append(GenUpdateSysSoftwareAuthSql("ReSellerMobileNum", "RMN", sn.ReSellerMobileNum));
            sb.Append(GenUpdateSysSoftwareAuthSql("ReSellerName", "RN", sn.ReSellerName));
            sb.Append(GenUpdateSysSoftwareAuthSql("RegExpireDate", "RED", sn.RegExpireDate));
            // Random.Next(1,5) returns 1, 2, 3 or 4, because its upper bound is exclusive.
            Random rd =new Random();
            int snPartIdx = rd.Next(1,5);

            // Records which column pair holds the genuine data. For example, snPartIdx 3 gives
            // "SN3" and "Key3", which GetAuthListOnClientDb resolves by reflection.
            sb.Append(GenUpdateSysSoftwareAuthSql("SNColName", "SNCN", "SN" + snPartIdx));
            sb.Append(GenUpdateSysSoftwareAuthSql("SNKeyColName", "SNKCN", "Key" + snPartIdx));

            sb.Append(GenUpdateSysSoftwareAuthSql("SofewareInstallDate", "SID", sn.SoftwareInstallDate));
            sb.Append(GenUpdateSysSoftwareAuthSql("ValidationContaterMobileNum", "VCMN", sn.ValidationContaterMobileNum));
            sb.Append(GenUpdateSysSoftwareAuthSql("ValidationContaterName", "VCN", sn.ValidationContaterName));
            sb.Append(GenUpdateSysSoftwareAuthSql("IgnoreOnValidationError", "IOVE", sn.IgnoreOnValidationError));
            sb.Append(GenUpdateSysSoftwareAuthSql("NewAuthCount", "NAC", sn.NewAuthCount));
            sb.Append(GenUpdateSysSoftwareAuthSql("AuthModuleIds", "AMI", sn.AuthModuleIds));

            // One key and index are used for the packaged string. They are separate from the
            // per-entry pairs drawn inside GenUpdateSysSoftwareAuthSql.
            string enKey = EncryKeyUtil.GenRandomEncryKey();
            int enIdx = EncryKeyUtil.GenRandomEncryIndex();
            string retrievePackSnString = sn.RetrievePackagedString(enKey, enIdx);


            List<string> enSNs = new List<string>();
            List<string> enKeys = new List<string>();

            // Fills five slots in column order. Slot snPartIdx gets the real string and key, and
            // the others get ConfuseString output. For example, snPartIdx 2 puts the real values
            // in enSNs[1] and enKeys[1].
            for (int i = 1; i <= 5; i++)
            {
                if (i != snPartIdx)
                {
                    enSNs.Add(TellaVan.Model.DecryUtil.ConfuseString(retrievePackSnString));
                    enKeys.Add(TellaVan.Model.DecryUtil.ConfuseString(enKey));
                }
                else
                {
                    enSNs.Add(retrievePackSnString);
                    enKeys.Add(enKey);
                }
            }

            // Clears SCM_SysSn and inserts one row. enIdx goes into the last placeholder as a bare
            // number, while the ten strings are SQL literals.
            string insertScmSysSnSql = @"
delete from SCM_SysSn;
INSERT INTO [SCM_SysSn]
           ([SN1]
           ,[SN2]
           ,[SN3]
           ,[SN4]
           ,[SN5]
           ,[Key1]
           ,[Key2]
           ,[Key3]
           ,[Key4]
           ,[Key5]
           ,[EncryIndex])
     VALUES
           ({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10});";

            // This statement is appended after all the auth entries, so the entire write is sent
            // in one ExcuteSql call.
            sb.AppendFormat(insertScmSysSnSql, SqlUtil.GetSQLValue(enSNs[0]), SqlUtil.GetSQLValue(enSNs[1]), SqlUtil.GetSQLValue(enSNs[2]), SqlUtil.GetSQLValue(enSNs[3]), SqlUtil.GetSQLValue(enSNs[4]),
                SqlUtil.GetSQLValue(enKeys[0]), SqlUtil.GetSQLValue(enKeys[1]), SqlUtil.GetSQLValue(enKeys[2]), SqlUtil.GetSQLValue(enKeys[3]), SqlUtil.GetSQLValue(enKeys[4]), enIdx);

            DbHelper.ExcuteSql(sb.ToString(), true);
        }

        /// <summary>
        /// Creates UrlAddr only when no user table of that name exists. SetUrlAddr and
        /// GetUrlAddrList both call it first, so they also work on databases without the table.
        /// </summary>
        private void EnsureUrlAddrTable()
        {
            DbHelper.ExcuteSql(@"
if not exists (select 1
            from  sysobjects
           where  id = object_id('UrlAddr')
            and   type = 'U')
begin

create table UrlAddr (
   ID                   int                  identity,
   ShortName            varchar(50)          null,
   Addr                 varchar(100)         null,
   IsEnable             varchar(1)           null,
   Priority             int                  null,
   constraint PK_URLADDR primary key (ID)
)

end
",false);
        }

        public void SetUrlAddr(List<UrlAddr> addrs)
        {
            // A null or empty list leaves the table and ChannelService.UrlAddrList unchanged
            // instead of clearing them.
            if (addrs == null || addrs.Count == 0)
                return;

            EnsureUrlAddrTable();

            string sql = "delete from UrlAddr;";
            string template = @"
insert into UrlAddr
(
	ShortName,
	Addr,
	IsEnable,
	Priority
)
VALUES
(
	{0},
	{1},
	{2},
	{3}
);
";
            string totalSql = sql;
            foreach (UrlAddr addr in addrs)
            {
                // IsEnable is stored as "1" or "0" in a varchar(1) column. GetUrlAddrList maps "1"
                // back to true and anything else to false.
                totalSql += string.Format(template, SqlUtil.GetSQLValue(addr.ShortName), SqlUtil.GetSQLValue(addr.Addr), SqlUtil.GetSQLValue(addr.IsEnable ? "1" : "0"), SqlUtil.GetSQLValue(addr.Priority));
            }

            DbHelper.ExcuteSql(totalSql, true);

            // The static list is replaced only after the SQL has run without throwing.
            ChannelService.UrlAddrList = addrs;
        }

        public List<UrlAddr> GetUrlAddrList()
        {
            EnsureUrlAddrTable();

            List<UrlAddr> rets = new List<UrlAddr>();
            DataSet ds = DbHelper.FillDataSet(@"Select * from UrlAddr");
            // With no result table the list is empty. Each row must contain all five column names
            // read below.
            if (ds.Tables.Count == 0)
                return rets;

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                int id = BaseUtil.VarToInt(row["Id"]);
                string addr = BaseUtil.VarToStr(row["Addr"]);
                bool isEnable = BaseUtil.VarToStr(row["IsEnable"]) == "1";
                int priority = BaseUtil.VarToInt(row["Priority"]);
                string shortName = BaseUtil.VarToStr(row["ShortName"]);
                UrlAddr urlAddr = new UrlAddr() { ID = id, Addr = addr, IsEnable = isEnable, Priority = priority, ShortName = shortName };
                rets.Add(urlAddr);
            }
            return rets;
        }


        public void SetCustNameInSetting(string custName)
        {
            // Updates the existing System_Customer_Name row only. If that row is absent, the
            // UPDATE changes nothing.
            DbHelper.ExcuteSql(string.Format(@"update SysSetting set [value]={0} where id='System_Customer_Name'", SqlUtil.GetSQLValue(custName)), false);
        }


        public void SetTelVisitResult(TelVisitingResult result)
        {
            // The enum is stored as its integer value in text form.
            string authSql = GenUpdateSysSoftwareAuthSql("KMCallBackResult", "CBR", ((int)result).ToString());
            DbHelper.ExcuteSql(authSql, false);
        }

        public void RefreshLastUploadCustDataDate()
        {
            DateTime dtNow = DateTime.Now;
            // The time is written with DateTime.ToString in the current culture.
            // GetLastUploadCustDataDate parses it back with BaseUtil.VarToDate.
            string authSql = GenUpdateSysSoftwareAuthSql("LastUploadCustDataDate", "LUCDD", dtNow.ToString());
            DbHelper.ExcuteSql(authSql, false);
        }

        public DateTime GetLastUploadCustDataDate()
        {
            // Stays DateTime.MinValue when no matching row exists.
            DateTime dtRet = DateTime.MinValue;
            DataSet ds = DbHelper.FillDataSet(string.Format(
                @"select Value,EncryKey,EncryIndex from SysSoftWareAuth where Name='LastUploadCustDataDate'"));
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow row = ds.Tables[0].Rows[0];
                string enValStr = BaseUtil.VarToStr(row["Value"]);
                string key = BaseUtil.VarToStr(row["EncryKey"]);
                int encryIndex = BaseUtil.VarToInt(row["EncryIndex"]);
                string deValStr = TellaVan.Model.DecryUtil.DecryString(enValStr, key, encryIndex);
                dtRet = BaseUtil.VarToDate(deValStr);
            }
            return dtRet;

        }

        /// <summary>
        /// Each call draws its own random key and index, so every entry is encrypted differently.
        /// The short name and value share that pair, and both are stored in the row so
        /// ResolveSysSoftWareAuthDs can decrypt them. Name stays plain so lookups by Name work. The
        /// method only builds SQL text; the caller executes it.
        /// </summary>
        private string GenUpdateSysSoftwareAuthSql(string friendlyAuthKey, string shortAuthKey, string value)
        {
            int enIdx = EncryKeyUtil.GenRandomEncryIndex();
            string enKey = EncryKeyUtil.GenRandomEncryKey();
            string enAuthKeyStr = TellaVan.Model.DecryUtil.EncryString(shortAuthKey, enKey, enIdx);
            string enValueStr = TellaVan.Model.DecryUtil.EncryString(value, enKey, enIdx);
            return string.Format(UPDATE_SCM_SYSSOFTWAREAUTH_FORMAT_STRING, SqlUtil.GetSQLValue(friendlyAuthKey), SqlUtil.GetSQLValue(enAuthKeyStr), SqlUtil.GetSQLValue(enValueStr), SqlUtil.GetSQLValue(enKey), SqlUtil.GetSQLValue(enIdx));
        }


        /// <summary>
        /// Fetches a fresh serial from ArchiveAgent using the stored CustId. The CustId row itself
        /// is not rewritten, because resetCustId defaults to false.
        /// </summary>
        public void ReRetrieveSnFromIdc()
        {
            string custId = GetCustIdInSysSoftWareAuth();
            var snObj = new ArchiveAgent().GetCustSN(custId);

            if (snObj != null)
            {
                SetSysSoftwareAuthListFromSn(snObj);
            }
        }

        /// <summary>
        /// 验证客户是否已填报基本信息，即CustId是否有效
        /// 当CustId无效时，先从本地DB上获取，再从网络上获取，而不是直接让客户重新提交
        /// 当该客户输入了错误的信息时禁止查询或者要求客户重新提交
        /// </summary>
        /// <param name="errMsg"></param>
        /// <param name="regExpireDate"></param>
        /// <returns></returns>
        public bool ValidateCustHasRegBasicInfo(ref string errMsg, DateTime? regExpireDate)
        {
            // The stored state is treated as valid only when the serial row has an ID, its
            // EncryIndex is zero or more, and a CustId is found in the decrypted auth list.
            SysSN snEntry = GetSNOnClientDb();
            Dictionary<string, string> authInfo = GetAuthListOnClientDb();
            AuthListAnalysisSCM agent = new AuthListAnalysisSCM(ConnString, authInfo);
            string custIdStr = agent.GetCustIdInSysSoftWareAuth();
            
            if (snEntry == null || snEntry.EncryIndex < 0 || StrUtil.IsEmpty(snEntry.ID)||StrUtil.IsEmpty(custIdStr))
            {
                
                // With a known CustId, the serial is downloaded, written back, and the whole check
                // repeats on the refreshed data. Download errors become errMsg and a false result.
                if(!StrUtil.IsEmpty(custIdStr))
                {//从网络上根据CustId获取Sn
                    try
                    {
                        var snFromIdc = new ArchiveAgent().GetCustSN(custIdStr);
                        if (snFromIdc != null)
                        {
                            SetSysSoftwareAuthListFromSn(snFromIdc);
                            return ValidateCustHasRegBasicInfo(ref errMsg, regExpireDate);
                        }
                        else
                        {
                            errMsg = "ContosoIDC上未找到匹配的客户信息。";
                            return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        errMsg = ex.Message;
                        return false;
                    }
                }
                else
                {
                    // Without a CustId, the telephone visit result decides. "Complete and correct"
                    // returns false with no message, "wrong information" returns false with a
                    // message, and any other result returns true.
                    var result = agent.GetTelVisitingResult();
                    if (result == TelVisitingResult.信息完整客户正确)
                        return false;
                    else if (result == TelVisitingResult.信息错误)
                    {
                        // The optional deadline is formatted as yyyy-MM-dd. When regExpireDate is
                        // null, the message has no date.
                        string regStr = regExpireDate.HasValue ? string.Format("于（{0}）之前", regExpireDate.Value.ToString("yyyy-MM-dd")) : "";
                        errMsg = string.Format("您此前提交的基本信息有误，请{0}重新填写。", regStr);
                        return false;
                    }
                    else
                        return true;
                }
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 在软件注册信息未注册，软件基础信息中找不到授权信息时，是否生成试用授权
        /// </summary>
        /// <returns></returns>
        public bool BuildAuthWhileNotFound()
        {
            // Returns true only when SysSetting has a BuildAuthNotFound row whose first column is
            // exactly "1". Any query error gives false.
            try
            {
                DataSet ds = DbHelper.FillDataSet(@"SELECT Value FROM SysSetting where id='BuildAuthNotFound'");
                return ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 && ds.Tables[0].Columns.Count > 0 && BaseUtil.VarToStr(ds.Tables[0].Rows[0][0]) == "1";
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 根据CheckPointType和CheckPointName决定是否插入信息到SN表中
        /// 如果为true，则每次从客户Db上获取SN信息，没执行一次把SN信息入库一次
        /// 如果为false，则只有当CheckPointType 不等于基础信息检测时（Type为800时)，入库一次
        /// </summary>
        public static bool IsInsertSn = true;
        /// <summary>
        /// 设置为true，对win服务的业务表中的SysSoftwareAuth进行持续地获取
        /// 设置为false，只有当客户端打开一次时，对win服务的业务表中的SysSoftwareAuth进行获取，且只获取一次
        /// </summary>
        public static bool IsOftenGetSn = false;

        /// <summary>
        /// Serves as the constructor's fallback connection string. GetSNOnClientDb also compares an
        /// instance's ConnString with it.
        /// </summary>
        public static string DefaultConnString = "";

        private static Dictionary<string, DateTime> DictBulletinContent = new Dictionary<string, DateTime>();
    }
    

}
