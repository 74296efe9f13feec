/*
 * Reads and writes licensing data in a client SQL Server database through the shared DbHelper. The
 * serial record sits in SysSn as five SN/Key column pairs, and only one pair holds the real value;
 * the others hold confused copies. SysSoftWareAuth holds named entries, each encrypted with its
 * own random key and index. SetSysSoftwareAuthListFromSn writes the packaged serial and records
 * which SN/Key pair is real under SNColName/SNKeyColName. GetAuthListOnClientDb reads those two
 * entries back, decrypts the chosen pair, validates it and parses it into key/value pairs. Other
 * methods probe server identity through SQL functions and server properties, and manage the
 * UrlAddr table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Reflection;
using System.Security.Cryptography;

using TellaVan.Model;
using System.ServiceModel;
using Quanerel.Core;
using System.Data;

namespace BelneFen
{
    public partial class DbSrvSpy
    {
        /// <summary>
        /// Compared with DefaultConnString in GetSNOnClientDb to decide whether the cached serial
        /// may be returned without querying.
        /// </summary>
        private string ConnString
        {
            get { return cb; }
            set { cb = value; }
        }

        /// <summary>
        /// Every query and batch in this class runs through this helper; the setter is private, so
        /// only this class assigns it.
        /// </summary>
        public DbHelper DbHelper
        {
            get { return cc; }
            private set { cc = value; }
        }

        /// <summary>
        /// Returns the first SysSn row as a SysSN, caching it in sn on success; a failed read
        /// returns a new empty SysSN and leaves sn as it was.
        /// </summary>
        public SysSN GetSNOnClientDb()
        {
            // The cache is used only for the default connection, when sn is already set and
            // IsOftenGetSn is false; any other connection always re-queries.
            if (DefaultConnString == this.ConnString)
            {
                if (sn != null && !IsOftenGetSn)
                {
                    DbSrvSpy.IsOftenGetSn = false; return sn;
                }
            }
            // Runs before every database read, including the first one.
            this.ClearCache();
            var sql = @"select * from SysSn";
            // Only Rows[0] is used; any further rows in SysSn are ignored.
            var ds = this.DbHelper.FillDataSet(sql);
            // When no table or no row comes back, the log message reports -1 for the row count if
            // there was no table at all. The method then returns an uncached empty SysSN.
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                var dt = ds.Tables[0]; var dr = dt.Rows[0];
                // Each column is optional: a missing string column becomes "" and a missing
                // EncryIndex becomes 0, so older table layouts still load.
                var sysSnDSCols = dt.Columns.Cast<DataColumn>().Select(t => t.ColumnName).ToList();//Dataset中所有的列名
                string Id = sysSnDSCols.Contains("ID") ? BaseUtil.VarToStr(dr["ID"]) : "";
                string sn1 = sysSnDSCols.Contains("SN1") ? BaseUtil.VarToStr(dr["SN1"]) : "";
                string sn2 = sysSnDSCols.Contains("SN2") ? BaseUtil.VarToStr(dr["SN2"]) : "";
                string sn3 = sysSnDSCols.Contains("SN3") ? BaseUtil.VarToStr(dr["SN3"]) : "";
                string sn4 = sysSnDSCols.Contains("SN4") ? BaseUtil.VarToStr(dr["SN4"]) : "";
                string sn5 = sysSnDSCols.Contains("SN5") ? BaseUtil.VarToStr(dr["SN5"]) : "";
                string key1 = sysSnDSCols.Contains("Key1") ? BaseUtil.VarToStr(dr["Key1"]) : "";
                string key2 = sysSnDSCols.Contains("Key2") ? BaseUtil.VarToStr(dr["Key2"]) : "";
                string key3 = sysSnDSCols.Contains("Key3") ? BaseUtil.VarToStr(dr["Key3"]) : "";
                string key4 = sysSnDSCols.Contains("Key4") ? BaseUtil.VarToStr(dr["Key4"]) : "";
                string key5 = sysSnDSCols.Contains("Key5") ? BaseUtil.VarToStr(dr["Key5"]) : "";
                // EncryIndex is the index the real SN pair was encrypted with;
                // GetAuthListOnClientDb passes it to DecryString and ExplainWrappedSn.
                int index = sysSnDSCols.Contains("EncryIndex") ? BaseUtil.VarToInt(dr["EncryIndex"]) : 0;
                sn = new SysSN(Id, sn1, sn2, sn3, sn4, sn5, key1, key2, key3, key4, key5, index);
                return sn;
            }
            else { LogRecorder.AddEventRec("DbSrvSpy.GetSNOnClientDb", string.Format("获取客户DB上存储的SN信息返回的数据行数出现异常:sql={0},ds.Tables.Count={1},ds.Tables[0].Rows.Count={2}", sql, ds.Tables.Count, ds.Tables.Count == 0 ? -1 : ds.Tables[0].Rows.Count)); return new SysSN(); }
        }

        /// <summary>
        /// Asks the server-side function dbo.getharddisksn for the disk code; any failure,
        /// including the function not existing, is logged and yields "-error-".
        /// </summary>
        private string GetDbSrvHardDiskCode()
        {
            var result = "-error-";
            try
            {
                // Only the first column of the first row is read.
                var dsHarDiskCode = this.DbHelper.FillDataSet("select dbo.getharddisksn() HardDiskCode");
                if (dsHarDiskCode.Tables.Count > 0 && dsHarDiskCode.Tables[0].Rows.Count > 0)
                {
                    result = BaseUtil.VarToStr(dsHarDiskCode.Tables[0].Rows[0][0]);
                    return result;
                }
            }
            catch (Exception ex)
            {
                // The exception is swallowed so GetDbSrvInfoOnClientDb can still build its result
                // with "-error-" in this slot.
                LogRecorder.AddExceptionRec("DbSrvSpy", "GetDbSrvHardDiskCode", "", "获取服务器硬盘编号出现异常", ex);
                result = "-error-";
            }
            return result;
        }
        /// <summary>
        /// Same pattern as GetDbSrvHardDiskCode but calls dbo.getmacAddr; exceptions are logged and
        /// turned into "-error-".
        /// </summary>
        private string GetDbSrvMacAddrCode()
        {
            var result = "-error-";
            try
            {
                var dsMacAddrCode = this.DbHelper.FillDataSet("select dbo.getmacAddr() MacAddr");
                if (dsMacAddrCode.Tables.Count > 0 && dsMacAddrCode.Tables[0].Rows.Count > 0)
                {
                    result = BaseUtil.VarToStr(dsMacAddrCode.Tables[0].Rows[0][0]);
                    return result;
                }
            }
            catch (Exception ex)
            {
                LogRecorder.AddExceptionRec("DbSrvSpy", "GetDbSrvMacAddrCode", "", "获取服务器MAC地址出现异常", ex);
                result = "-error-";
            }
            return result;
        }
        /// <summary>
        /// Returns SERVERPROPERTY('ServerName'), or "-error-" on an empty result; unlike the disk
        /// and MAC probes, exceptions propagate to the caller.
        /// </summary>
        private string GetDbInstanceName()
        {
            var dsInstanceName = this.DbHelper.FillDataSet("select serverproperty('ServerName')");
            if (dsInstanceName.Tables.Count > 0 && dsInstanceName.Tables[0].Rows.Count > 0)
            {
                string instanceName = BaseUtil.VarToStr(dsInstanceName.Tables[0].Rows[0][0]);
                return instanceName;
            }
            return "-error-";
        }
        /// <summary>
        /// Returns SERVERPROPERTY('MachineName'), or "-error-" on an empty result; exceptions
        /// propagate.
        /// </summary>
        private string GetDbSrvName()
        {
            var dsMachineName = this.DbHelper.FillDataSet("select serverproperty('MachineName') MachineName");
            if (dsMachineName.Tables.Count > 0 && dsMachineName.Tables[0].Rows.Count > 0)
            {
                string machineName = BaseUtil.VarToStr(dsMachineName.Tables[0].Rows[0][0]);
                return machineName;
            }
            return "-error-";
        }
        /// <summary>
        /// Builds one string of the form
        /// "ProductVersion:x;ProductLevel:y;Edition:z;EngineEdition:n" on the server side, or
        /// returns "-error-" on an empty result.
        /// </summary>
        private string GetDbVersionInfo()
        {
            var dsVersionInfo = this.DbHelper.FillDataSet(@"SELECT
'ProductVersion:' + convert(varchar, SERVERPROPERTY('ProductVersion')) +
';ProductLevel:' + convert(varchar, SERVERPROPERTY('ProductLevel'))+
';Edition:' + convert(varchar, SERVERPROPERTY('Edition')) +
';EngineEdition:' + convert(varchar,SERVERPROPERTY('EngineEdition')) VersionInfo;");
            if (dsVersionInfo.Tables.Count > 0 && dsVersionInfo.Tables[0].Rows.Count > 0)
            {
                var versionInfo = BaseUtil.VarToStr(dsVersionInfo.Tables[0].Rows[0][0]);
                return versionInfo;
            }
            return "-error-";
        }


        private string GetDbName()
        {
            //获取当前db
            var dsDbName = this.DbHelper.FillDataSet("select name FROM master.sys.sysdatabases s where dbid=(select dbid from master.sys.sysprocesses s2 where spid=@@SPID)");
            if (dsDbName.Tables.Count > 0 && dsDbName.Tables[0].Rows.Count > 0)
            {
                var dbName = BaseUtil.VarToStr(dsDbName.Tables[0].Rows[0][0]);
                return dbName;
            }
            return "-error-";
        }

        /// <summary>
        /// Runs six separate queries. Only the disk and MAC probes catch exceptions, so a failure
        /// in any of the other four aborts the whole call.
        /// </summary>
        public DbSrvInfo GetDbSrvInfoOnClientDb()
        {
            string instanceName = this.GetDbInstanceName();
            string dbName = this.GetDbName();
            string macAddrCode = this.GetDbSrvMacAddrCode();
            string hardDiskCode = this.GetDbSrvHardDiskCode();
            string machineName = this.GetDbSrvName();
            string version = this.GetDbVersionInfo();
            // The constructor takes the disk code before the MAC code, which is the reverse of the
            // order the probes are called in.
            return new DbSrvInfo(instanceName, dbName, hardDiskCode, macAddrCode, machineName, version);
        }

        /// <summary>
        /// Turns the stored serial into a dictionary of licence entries. Any exception, including a
        /// failed validation in ValidateEncryCodePart, is logged and yields an empty dictionary.
        /// </summary>
        public Dictionary<string, string> GetAuthListOnClientDb()
        {
            try
            {
                sn = this.GetSNOnClientDb();
                // Returns empty when there is no serial or it has no ID, which is the state after
                // TruncateAuthInfo.
                if (sn == null || String.IsNullOrEmpty(sn.ID))
                {
                    return new Dictionary<string, string>();
                }
                int snIndex = sn.EncryIndex;
                // Both name lookups are cached on the instance once loaded, so later changes to
                // SNColName/SNKeyColName are not re-read by this instance.
                if (dsEncrySnColName == null)
                {
                    dsEncrySnColName = this.DbHelper.FillDataSet("select * from SysSoftWareAuth where [Name] = 'SNColName'");
                }
                SysSoftWareAuth sysSoftWareSNColName = new SysSoftWareAuth();
                if (dsEncrySnColName.Tables.Count > 0 && dsEncrySnColName.Tables[0].Rows.Count > 0)
                    sysSoftWareSNColName = ResolveSysSoftWareAuthDs(dsEncrySnColName.Tables[0].Rows[0]);
                if (dsEncryKeyColName == null)
                {
                    dsEncryKeyColName = this.DbHelper.FillDataSet("select * from SysSoftWareAuth where [Name] = 'SNKeyColName'");
                }
                SysSoftWareAuth sysSoftWareSNKeyColName = new SysSoftWareAuth();
                if (dsEncryKeyColName.Tables.Count > 0 && dsEncryKeyColName.Tables[0].Rows.Count > 0)
                    sysSoftWareSNKeyColName = ResolveSysSoftWareAuthDs(dsEncryKeyColName.Tables[0].Rows[0]);
                // The decrypted Values name SysSN properties (for example "SN3" and "Key3"), which
                // reflection resolves to the real pair chosen by SetSysSoftwareAuthListFromSn.
                var snPropInfo = sn.GetType().GetProperty(sysSoftWareSNColName.Value);
                var snKeyPropInfo = sn.GetType().GetProperty(sysSoftWareSNKeyColName.Value);
                string encryCode = "";
                string encryKey = "";
                // If either name does not match a property, the code falls back to the SN5/Key5
                // pair.
                if (snKeyPropInfo == null || snPropInfo == null)
                {
                    snPropInfo = sn.GetType().GetProperty("SN5");
                    snKeyPropInfo = sn.GetType().GetProperty("Key5");
                }
                if (snKeyPropInfo != null && snPropInfo != null)
                {
                    encryCode = BaseUtil.VarToStr(snPropInfo.GetValue(sn, null));
                    encryKey = BaseUtil.VarToStr(snKeyPropInfo.GetValue(sn, null));
                }
                // Uses the SysSn row's EncryIndex together with the stored key, matching the key
                // and index given to RetrievePackagedString when the row was written.
                string realSnValue = DecryUtil.DecryString(encryCode, encryKey, snIndex);
                return ExplainWrappedSn(realSnValue, snIndex);

            }
            catch (Exception ex)
            {
                LogRecorder.AddExceptionRec("DbSrvSpy", "GetAuthListOnClientDb", "", ex.Message, ex);
                return new Dictionary<string, string>();
            }
        }
        /// <summary>
        /// Validates the wrapped serial, then parses its TEXT part into key/value pairs. Validation
        /// errors propagate as InvalidDbDataException.
        /// </summary>
        public static Dictionary<string, string> ExplainWrappedSn(string realSnValue, int encryIndex)
        {

            //获取序列号内容
            string snText = ""; ValidateEncryCodePart(realSnValue, out snText, encryIndex);
            realSnValue = snText;

            // Example: the text "{KEY:{A}&&VALUE:{1}}!!{KEY:{B}&&VALUE:{2}}" splits into
            // "{KEY:{A}&&VALUE:{1}" and "KEY:{B}&&VALUE:{2}}".
            var firstVersionParts = realSnValue.Split(new string[] { "}!!{" }, StringSplitOptions.RemoveEmptyEntries);
            var firstVersionPairs = firstVersionParts.Select(t => t.TrimEnd('{')).ToList();
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (var pair in firstVersionPairs)
            {
                // The outer braces are removed and doubled "}}" is collapsed, so the second piece
                // above becomes "KEY:{B}&&VALUE:{2}".
                string keyValue = pair.Trim('{').Replace("}}", "}");
                string[] pairParts = keyValue.Split(new string[] { "&&" }, StringSplitOptions.RemoveEmptyEntries);
                string key = ""; string value = "";
                foreach (var part in pairParts)
                {
                    // "KEY:{B}" gives "B" after the prefix and the braces are stripped. The length
                    // checks require at least two characters after each prefix, so "KEY:x" on its
                    // own is ignored.
                    if (part.StartsWith("KEY:") && part.Length >= 6) key = part.Substring(4).TrimStart('{').TrimEnd('}');
                    else if (part.StartsWith("VALUE:") && part.Length >= 8) value = part.Substring(6).TrimStart('{').TrimEnd('}');
                }
                // Pairs with a blank key are dropped. A repeated key overwrites the earlier value,
                // and an empty value is kept.
                if (!String.IsNullOrWhiteSpace(key))
                {
                    result[key] = value;
                }
                key = value = "";
            }
            return result;
        }
        /// <summary>
        /// Splits the serial on "&gt;!!&lt;" and requires TEXT, RNDSEED and VALIDATION parts. It
        /// throws if any part is missing or if the validation code does not match.
        /// </summary>
        private static void ValidateEncryCodePart(string realSnValue, out string snText, int encryIndex)
        {
            // Example: "<TEXT:<abc>>!!<RNDSEED:<r>>!!<VALIDATION:<v>>" yields "TEXT:<abc>",
            // "RNDSEED:<r>" and "VALIDATION:<v>>" after the leading '<' is trimmed.
            string[] partsCollection = realSnValue.Split(new string[] { ">!!<" }, StringSplitOptions.RemoveEmptyEntries);
            List<string> partList = partsCollection.Select(t => t.Trim('<')).ToList();

            var textPart = partList.FirstOrDefault(t => t.StartsWith("TEXT:"));
            var rndSeedPart = partList.FirstOrDefault(t => t.StartsWith("RNDSEED:"));
            var validationPart = partList.FirstOrDefault(t => t.StartsWith("VALIDATION:"));
            string errMsg = "";
            snText = "";
            if (textPart != null)
            {
                // Skips the label and its colon, then trims the angle brackets, so "TEXT:<abc>"
                // becomes "abc".
                textPart = textPart.Substring("TEXT".Length + 1);
                textPart = textPart.Trim('<', '>');
                snText = textPart;
            }
            else { errMsg += "不存在正文部分；"; }
            if (rndSeedPart != null)
            {
                rndSeedPart = rndSeedPart.Substring("RNDSEED".Length + 1);
                rndSeedPart = rndSeedPart.Trim('<', '>');
            }
            else { errMsg += "不存在随机码部分；"; }
            if (validationPart != null)
            {
                validationPart = validationPart.Substring("VALIDATION".Length + 1);
                validationPart = validationPart.Trim('<', '>');
            }
            else { errMsg += "不存在校验码部分；"; }
            // Missing parts are collected first, so one exception lists every absent part.
            if (errMsg.Length > 0)
            {
                errMsg = "序列号解析出现异常：" + errMsg;
                throw new InvalidDbDataException(errMsg);
            }

            // The check recomputes the code from the text and the seed. Any change to the text or
            // the seed makes the codes differ, and the serial is rejected.
            string code = DecryUtil.GenerateValidationCode(textPart, rndSeedPart);
            if (code != validationPart)
            {
                throw new InvalidDbDataException("序列号解析出现异常：序列号校验码不正确");
            }
        }


        /// <summary>
        /// Returns the decrypted CustId entry, or "" when the entry is absent.
        /// </summary>
        public string GetCustIdInSysSoftWareAuth()
        {
            var dsCustId = this.DbHelper.FillDataSet("select * from SysSoftWareAuth where [Name] = 'CustId'");
            if (dsCustId.Tables.Count > 0 && dsCustId.Tables[0].Rows.Count > 0)
            {
                var sysauth = ResolveSysSoftWareAuthDs(dsCustId.Tables[0].Rows[0]);
                return sysauth == null ? "" : sysauth.Value;
            }
            return "";
        }
        /// <summary>
        /// Builds a SysSoftWareAuth from one row; missing columns default to "" or 0, and a null
        /// row gives an empty object.
        /// </summary>
        public SysSoftWareAuth ResolveSysSoftWareAuthDs(DataRow drSysSoftWareAuth)
        {
            if (drSysSoftWareAuth != null)
            {
                //Dataset中所有的列名
                var sysSoftWareDSCols = drSysSoftWareAuth.Table.Columns.Cast<DataColumn>().Select(t => t.ColumnName).ToList();
                string name = sysSoftWareDSCols.Contains("Name") ? BaseUtil.VarToStr(drSysSoftWareAuth["Name"]) : "";
                string shortName = sysSoftWareDSCols.Contains("ShortName") ? BaseUtil.VarToStr(drSysSoftWareAuth["ShortName"]) : "";
                string value = sysSoftWareDSCols.Contains("Value") ? BaseUtil.VarToStr(drSysSoftWareAuth["Value"]) : "";
                string encryKey = sysSoftWareDSCols.Contains("EncryKey") ? BaseUtil.VarToStr(drSysSoftWareAuth["EncryKey"]) : "";
                int index = sysSoftWareDSCols.Contains("EncryIndex") ? BaseUtil.VarToInt(drSysSoftWareAuth["EncryIndex"]) : 0;

                //解密
                var decryShortName = DecryUtil.DecryString(shortName, encryKey, index);
                var decryValue = DecryUtil.DecryString(value, encryKey, index);
                // Name is kept as stored because GenUpdateSysSoftwareAuthSql writes it
                // unencrypted; ShortName and Value are decrypted with the row's own key and index.
                SysSoftWareAuth result = new SysSoftWareAuth(name, decryShortName, decryValue, encryKey, index);
                return result;
            }
            else
            {
                return new SysSoftWareAuth();
            }

        }

        /// <summary>
        /// Writes four entries in one batch; CustStatus is stored as the integer value of
        /// CustStatus.NormaryUse.
        /// </summary>
        public void SetAuthInfoOnClientDb(InstallRec installRec)
        {
            if (installRec == null) throw new ArgumentNullException();
            StringBuilder sql = new StringBuilder();
            sql.Append(this.GenUpdateSysSoftwareAuthSql("CoreDllHashCode", "CDHC", installRec.CoreDllHashCode));
            sql.Append(this.GenUpdateSysSoftwareAuthSql("ProdId", "PID", installRec.ProductId));
            sql.Append(this.GenUpdateSysSoftwareAuthSql("SofewareInstallDate", "SID", installRec.InstallDate.ToString()));
            sql.Append(this.GenUpdateSysSoftwareAuthSql("CustStatus", "CST", ((int)CustStatus.NormaryUse).ToString()));
            this.DbHelper.ExcuteSql(sql.ToString(), false);
        }
        /// <summary>
        /// An empty custId throws ArgumentNullException too, not just null.
        /// </summary>
        public void SetCustId(string custId, string maskLoginPref)
        {
            if (string.IsNullOrEmpty(custId)) throw new ArgumentNullException();
            StringBuilder sql = new StringBuilder();
            sql.Append(this.GenUpdateSysSoftwareAuthSql("CustId", "CID", custId));
            sql.Append(this.GenUpdateSysSoftwareAuthSql("MaskLoginPref", "MLP", maskLoginPref));
            this.DbHelper.ExcuteSql(sql.ToString(), false);
        }
        /// <summary>
        /// Stores "1" or "0", which GetOnlineValidationIsRequiredOnNextTime returns after
        /// decryption.
        /// </summary>
        public void SetOnlineValidationIsRequiredOnNextTime(bool onlineValidationIsRequiredOnNextTime)
        {
            StringBuilder sql = new StringBuilder();
            sql.Append(this.GenUpdateSysSoftwareAuthSql("OnlineValidationIsRequiredOnNextTime", "OVR", onlineValidationIsRequiredOnNextTime ? "1" : "0"));
            this.DbHelper.ExcuteSql(sql.ToString(), false);
        }
        /// <summary>
        /// Returns the decrypted value, or "" when the entry does not exist.
        /// </summary>
        public string GetOnlineValidationIsRequiredOnNextTime()
        {
            string result = "";
            string sql = string.Format(SELECT_SYSSOFTWAREAUTH_FORMAT_STRING, "OnlineValidationIsRequiredOnNextTime");
            var ds = this.DbHelper.FillDataSet(sql);
            if (ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    int index = BaseUtil.VarToInt(ds.Tables[0].Rows[0]["EncryIndex"]);
                    string encryKey = BaseUtil.VarToStr(ds.Tables[0].Rows[0]["EncryKey"]);
                    string encryValue = BaseUtil.VarToStr(ds.Tables[0].Rows[0]["Value"]);
                    result = DecryUtil.DecryString(encryValue, encryKey, index);
                }
            }
            return result;
        }

        /// <summary>
        /// Empties both licensing tables; GetSNOnClientDb then takes its empty-result branch.
        /// </summary>
        public void TruncateAuthInfo()
        {
            string sql = @"delete from SysSn;delete from SysSoftWareAuth;";
            this.DbHelper.ExcuteSql(sql, true);
        }
        /// <summary>
        /// Writes every licence field, then replaces the SysSn row, all as one batch. A null sn
        /// does nothing.
        /// </summary>
        public void SetSysSoftwareAuthListFromSn(SN sn, bool resetCustId = false)
        {
            if (sn == null) return;
            StringBuilder totalSql = new StringBuilder();
            if (resetCustId)
            {
                // CustId is rewritten only on request, so ReRetrieveSnFromIdc keeps the stored
                // customer id.
                totalSql.Append(this.GenUpdateSysSoftwareAuthSql("CustId", "CID", sn.CustId));
            }
            totalSql.Append(this.GenUpdateSysSoftwareAuthSql("AuthCount", "AC", sn.AuthCount));
            totalSql.Append(this.GenUpdateSysSoftwareAuthSql("CoreDllHashCode", "CDHC", sn.CoreDllHashCode));
            totalSql.Append(this.GenUpdateSysSoftwareAuthSql("CustName", "CN", sn.CustName));
            totalSql.Append(this.GenUpdateSysSoftwareAuthSql("CustStatus", "CST", sn.CustStatus));
            totalSql.Append(this.GenUpdateSysSoftwareAuthSql("DBInstanceName", "DIN", sn.DBInstanceName));
            totalSql.Append(this.GenUpdateSysSoftwareAuthSql("DBName", "DN", sn.DBName));
            totalSql.Append(this.GenUpdateSysSoftwareAuthSql("DBSrvMachineName", "DMN", sn.DBSrvMachineName));
            totalSql.Append(this.GenUpdateSysSoftwareAuthSql("DBVersion", "DV", sn.DBVersion));
            totalSql.Append(this.GenUpdateSysSoftwareAuthSql("ExpireDate", "ED", sn.ExpireDate));
            totalSql.Append(this.GenUpdateSysSoftwareAuthSql("FirstLoginDate", "FLD", sn.FirstLoginDate));
            totalSql.Append(this.GenUpdateSysSoftwareAuthSql("HardDiskCode", "HDCD", sn.HardDiskCode));
            totalSql.Append(this.GenUpdateSysSoftwareAuthSql("KMCallBackResult", "CBR", sn.KMCallBackResult));
            // Both dates are the current local time, formatted by DateTime.ToString.
            totalSql.Append(this.GenUpdateSysSoftwareAuthSql("LastDecodeSNDate", "LDD", DateTime.Now.ToString()));
            totalSql.Append(this.GenUpdateSysSoftwareAuthSql("LastRetrieveSNDate", "LRD", DateTime.Now.ToString()));
            totalSql.Append(this.GenUpdateSysSoftwareAuthSql("MACAddr", "MACCD", sn.MACAddr));
            totalSql.Append(this.GenUpdateSysSoftwareAuthSql("MaskLoginPref", "MLP", sn.MaskLoginPref));
            totalSql.Append(this.GenUpdateSysSoftwareAuthSql("ProdAuthType", "PAT", sn.ProdAuthType));
            totalSql.Append(this.GenUpdateSysSoftwareAuthSql("ProdId", "PID", sn.ProdId));
            totalSql.Append(this.GenUpdateSysSoftwareAuthSql("ProdType", "PT", sn.ProdType));
            totalSql.Append(this.GenUpdateSysSoftwareAuthSql("RandomSeed", "RND", sn.RandomSeed));
            totalSql.Append(this.GenUpdateSysSoftwareAuthSql("ReSellerId", "RID", sn.ReSellerId));
            totalSql.Append(this.GenUpdateSysSoftwareAuthSql("ReSellerMobileNum", "RMN", sn.ReSellerMobileNum));
            totalSql.Append(this.GenUpdateSysSoftwareAuthSql("ReSellerName", "RN", sn.ReSellerName));
            totalSql.Append(this.GenUpdateSysSoftwareAuthSql("RegExpireDate", "RED", sn.RegExpireDate));
            // Random.Next(1, 5) excludes its upper bound, so it returns 1 to 4. The pair recorded
            // below is one of SN1/Key1 through SN4/Key4.
            int randomIndex = new Random().Next(1, 5);
            totalSql.Append(this.GenUpdateSysSoftwareAuthSql("SNColName", "SNCN", "SN" + randomIndex.ToString()));
            totalSql.Append(this.GenUpdateSysSoftwareAuthSql("SNKeyColName", "SNKCN", "Key" + randomIndex.ToString()));
            totalSql.Append(this.GenUpdateSysSoftwareAuthSql("SofewareInstallDate", "SID", sn.SoftwareInstallDate));
            totalSql.Append(this.GenUpdateSysSoftwareAuthSql("ValidationContaterMobileNum", "VCMN", sn.ValidationContaterMobileNum));
            totalSql.Append(this.GenUpdateSysSoftwareAuthSql("ValidationContaterName", "VCN", sn.ValidationContaterName));
            totalSql.Append(this.GenUpdateSysSoftwareAuthSql("IgnoreOnValidationError", "IOVE", sn.IgnoreOnValidationError));
            totalSql.Append(this.GenUpdateSysSoftwareAuthSql("NewAuthCount", "NAC", sn.NewAuthCount));
            totalSql.Append(this.GenUpdateSysSoftwareAuthSql("AuthModuleIds", "AMI", sn.AuthModuleIds));
            totalSql.Append(this.GenUpdateSysSoftwareAuthSql("SLTAuthCount", "SLTAC", BaseUtil.VarToStr(sn.SLTAuthCount)));

            // The SysSn row gets its own random key and index, separate from the per-entry keys
            // made by GenUpdateSysSoftwareAuthSql.
            string encryKey = EncryKeyUtil.GenRandomEncryKey();
            int encryIndex = EncryKeyUtil.GenRandomEncryIndex();

            string realSn = sn.RetrievePackagedString(encryKey, encryIndex);
            string realSnKey = encryKey;
            List<string> snList = new List<string>();
            List<string> snKeyList = new List<string>();
            // Example: with randomIndex 3, slot 3 holds the real serial and key and the other four
            // slots hold ConfuseString outputs, while SNColName stores "SN3".
            for (int i = 1; i <= 5; i++)
            {
                if (i == randomIndex)
                {
                    snList.Add(realSn);
                    snKeyList.Add(realSnKey);
                }
                else
                {
                    snList.Add(DecryUtil.ConfuseString(realSn));
                    snKeyList.Add(DecryUtil.ConfuseString(realSnKey));
                }
            }

            // The existing SysSn rows are deleted first, so one row remains, which is the one
            // GetSNOnClientDb reads.
            string snInsertSql = @"
delete from SysSn;
INSERT INTO [SysSn]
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
            // The eleven placeholders map in order to SN1..SN5, Key1..Key5 and the index; the
            // index is inserted without GetSQLValue.
            totalSql.AppendFormat(snInsertSql, SqlUtil.GetSQLValue(snList[0])
                , SqlUtil.GetSQLValue(snList[1])
                , SqlUtil.GetSQLValue(snList[2])
                , SqlUtil.GetSQLValue(snList[3])
                , SqlUtil.GetSQLValue(snList[4])
                , SqlUtil.GetSQLValue(snKeyList[0])
                , SqlUtil.GetSQLValue(snKeyList[1])
                , SqlUtil.GetSQLValue(snKeyList[2])
                , SqlUtil.GetSQLValue(snKeyList[3])
                , SqlUtil.GetSQLValue(snKeyList[4])
                , encryIndex);

            // The auth updates and the SysSn replacement go in the same call.
            this.DbHelper.ExcuteSql(totalSql.ToString(), true);
        }

        /// <summary>
        /// 确保UrlAddr表存在
        /// </summary>
        private void EnsureUrlAddrTable()
        {
            // Checks sysobjects for a user table named UrlAddr first, so repeated calls do nothing
            // once the table exists.
            var createTableSql = @"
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
";
            this.DbHelper.ExcuteSql(createTableSql, false);
        }
        /// <summary>
        /// Replaces all stored addresses with the given list. A null or empty list returns early
        /// and keeps the existing rows.
        /// </summary>
        public void SetUrlAddr(List<UrlAddr> addrs)
        {
            if (addrs == null || addrs.Count == 0) return;
            EnsureUrlAddrTable();
            string deleteSql = @"delete from UrlAddr;";
            string insertFormatSql = @"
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
            string totalSql = deleteSql;
            foreach (var item in addrs)
            {
                // ID is left out so the identity column assigns it; IsEnable is stored as "1" or
                // "0".
                totalSql += string.Format(insertFormatSql, SqlUtil.GetSQLValue(item.ShortName), SqlUtil.GetSQLValue(item.Addr), SqlUtil.GetSQLValue(item.IsEnable ? "1" : "0"), SqlUtil.GetSQLValue(item.Priority));
            }
            this.DbHelper.ExcuteSql(totalSql, true);
            // The in-memory list is updated only after the batch succeeds; if ExcuteSql throws,
            // ChannelService keeps its previous list.
            ChannelService.UrlAddrList = addrs;
        }
        /// <summary>
        /// Loads every UrlAddr row in the order the query returns them, creating the table first if
        /// needed.
        /// </summary>
        public List<UrlAddr> GetUrlAddrList()
        {
            EnsureUrlAddrTable();
            List<UrlAddr> urlAddrs = new List<UrlAddr>();
            var ds = this.DbHelper.FillDataSet("Select * from UrlAddr");
            // A missing result table yields an empty list; an existing but empty table also yields
            // an empty list through the loop.
            if (ds.Tables.Count == 0)
            {
                return urlAddrs;
            }
            else
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    int id = BaseUtil.VarToInt(dr["Id"]);
                    string addr = BaseUtil.VarToStr(dr["Addr"]);
                    // Only "1" counts as enabled, matching what SetUrlAddr writes.
                    bool isEnable = BaseUtil.VarToStr(dr["IsEnable"]) == "1";
                    int priority = BaseUtil.VarToInt(dr["Priority"]);
                    string shortName = BaseUtil.VarToStr(dr["ShortName"]);
                    UrlAddr sltAddr = new UrlAddr
                    {
                        ID = id,
                        Addr = addr,
                        IsEnable = isEnable,
                        Priority = priority,
                        ShortName = shortName
                    };
                    urlAddrs.Add(sltAddr);
                }
                return urlAddrs;
            }
        }
        /// <summary>
        /// Writes the name unencrypted into SysSetting, unlike the SysSoftWareAuth entries.
        /// </summary>
        public void SetCustNameInSetting(string custName)
        {
            this.DbHelper.ExcuteSql(string.Format("update SysSetting set [value]={0} where id='System_Customer_Name'", SqlUtil.GetSQLValue(custName)), false);
        }
        /// <summary>
        /// Stores the enum's integer value as text under KMCallBackResult.
        /// </summary>
        public void SetTelVisitResult(TelVisitingResult result)
        {
            string sql = GenUpdateSysSoftwareAuthSql("KMCallBackResult", "CBR", ((int)result).ToString());
            this.DbHelper.ExcuteSql(sql, false);
        }
        /// <summary>
        /// Stores the current local time as text; GetLastUploadCustDataDate parses it back.
        /// </summary>
        public void RefreshLastUploadCustDataDate()
        {
            DateTime now = DateTime.Now;
            string sql = this.GenUpdateSysSoftwareAuthSql("LastUploadCustDataDate", "LUCDD", now.ToString());
            this.DbHelper.ExcuteSql(sql, false);
        }
        /// <summary>
        /// Returns DateTime.MinValue when no entry exists.
        /// </summary>
        public DateTime GetLastUploadCustDataDate()
        {
            DateTime result = DateTime.MinValue;
            var ds = this.DbHelper.FillDataSet(
                string.Format("select Value,EncryKey,EncryIndex from SysSoftWareAuth where Name='LastUploadCustDataDate'"));
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                var dr = ds.Tables[0].Rows[0];
                var value = BaseUtil.VarToStr(dr["Value"]);
                var encryKey = BaseUtil.VarToStr(dr["EncryKey"]);
                var encryIndex = BaseUtil.VarToInt(dr["EncryIndex"]);
                var decryVlaue = DecryUtil.DecryString(value, encryKey, encryIndex);
                // Decryption uses this row's own key and index, since every entry is encrypted
                // separately.
                result = BaseUtil.VarToDate(decryVlaue);
            }
            return result;
        }
        /// <summary>
        /// Each entry gets a fresh random key and index, so readers must decrypt with the EncryKey
        /// and EncryIndex of that same row. The format string is filled in order: plain name,
        /// encrypted short key, encrypted value, key, index.
        /// </summary>
        private string GenUpdateSysSoftwareAuthSql(string friendlyAuthKey, string shortAuthKey, string value)
        {
            int encryIndex = EncryKeyUtil.GenRandomEncryIndex();
            string encryKey = EncryKeyUtil.GenRandomEncryKey();
            string encryShortAuthKey = DecryUtil.EncryString(shortAuthKey, encryKey, encryIndex);
            string encryValue = DecryUtil.EncryString(value, encryKey, encryIndex);
            return string.Format(UPDATE_SYSSOFTWAREAUTH_FORMAT_STRING,
                SqlUtil.GetSQLValue(friendlyAuthKey),
                SqlUtil.GetSQLValue(encryShortAuthKey),
                SqlUtil.GetSQLValue(encryValue),
                SqlUtil.GetSQLValue(encryKey),
                SqlUtil.GetSQLValue(encryIndex));
        }

        /// <summary>
        /// Fetches the serial for the stored CustId from ArchiveAgent and writes it back without
        /// resetting CustId.
        /// </summary>
        public void ReRetrieveSnFromIdc()
        {
            string custId = this.GetCustIdInSysSoftWareAuth();
            var cSvr = new ArchiveAgent();
            var retrievedSN = cSvr.GetCustSN(custId);
            // A null result leaves the stored licence data unchanged.
            if (retrievedSN != null)
            {
                this.SetSysSoftwareAuthListFromSn(retrievedSN);
            }
        }
    }
}
