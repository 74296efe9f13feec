/*
 * Exposes token-checked operations for installation records, registration, reseller checks,
 * feedback attachments, validation records and customer server details. Each public method first
 * rejects null arguments, then calls DecryUtil.DecryToken on the AccessToken. On failure it
 * records the call through AddInvalidAccessLog, then returns an empty result or throws, depending
 * on the method. On success the work is handed to AuthServiceBase helpers, or SQL text is built
 * with EscapeSql and run through a fresh DbOpr that is cleared afterwards. Most failures go to
 * LogRecorder.AddExceptionRec; some methods swallow them and others rethrow.
 */
namespace TellaVan
{
    using TellaVan.Data;
    using TellaVan.Model;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;
    using Quanerel.Core;
    using DbOpr = TellaVan.Data.DbOpr;
    using DbUtil = TellaVan.DataS.DbUtil;
    using System.ServiceModel.Web;
    using System.Data; 

    /// <summary>
    /// Required means this service can only be hosted with ASP.NET compatibility mode switched on;
    /// WCF refuses to activate it otherwise.
    /// </summary>
    [System.ServiceModel.Activation.AspNetCompatibilityRequirements(RequirementsMode = System.ServiceModel.Activation.AspNetCompatibilityRequirementsMode.Required)]
    public class BraroMex : AuthServiceBase, ITellaVan
    {
        private const string NotFoundEntryValue = "-NotFoundEntryInSn-";

        private BraroMex()
        {
        }

        /// <summary>
        /// With a null token the result is an empty string. A token that passes DecryToken gets the
        /// server's current local time as text. Any other token is logged as an invalid access and
        /// ends in an InvalidOperationException.
        /// </summary>
        public string Test(AccessToken token)
        {
            if (token == null) return "";

            if (DecryUtil.DecryToken(token))
            {
                return DateTime.Now.ToString();
            }
            else
            {
                this.AddInvalidAccessLog(token, "Test");

                throw new InvalidOperationException("校验不通过");
            }

        }

        #region 回传服务器的信息

        /// <summary>
        /// 上传客户下机构信息
        /// </summary>
        /// <param name="branchList"></param>
        /// <param name="token"></param>
        public void UlBranchList(List<CustBranch> branchList, AccessToken token)
        {
        }

        /// <summary>
        /// 上传客户下机构操作员信息
        /// </summary>
        /// <param name="custOperatorList"></param>
        /// <param name="token"></param>
        public void UlCustOperatorList(List<CustOper> custOperatorList, AccessToken token)
        {
        }

        /// <summary>
        /// 上传客户功能使用情况
        /// </summary>
        /// <param name="funcUsingStatList"></param>
        /// <param name="token"></param>
        public void UlFuncUsingStatList(List<CustFuncUseStat> funcUsingStatList, AccessToken token)
        {
        }

        /// <summary>
        /// 上传客户商品总数信息
        /// </summary>
        /// <param name="itemClsStatList"></param>
        /// <param name="token"></param>
        public void UlItemClsStatList(List<CustItemStat> itemClsStatList, AccessToken token)
        {
        }

        /// <summary>
        /// 上传客户当天登陆情况
        /// </summary>
        /// <param name="loginStatList"></param>
        /// <param name="token"></param>
        public void UlLoginStatList(List<CustLoginStat> loginStatList, AccessToken token)
        {
        }

        /// <summary>
        /// 上传客户供应商信息
        /// </summary>
        /// <param name="supplierList"></param>
        /// <param name="token"></param>
        public void UlSupplierList(List<CustSupplier> supplierList, AccessToken token)
        {
        }

        /// <summary>
        /// 上传客户文件篡改信息
        /// </summary>
        /// <param name="abnormalFileModRec"></param>
        /// <param name="token"></param>
        public void UlAbnormalFileModRec(AbnormalFileModRec abnormalFileModRec, AccessToken token)
        {
        }

        /// <summary>
        /// 上传客户集团名称修改记录
        /// </summary>
        /// <param name="custNameChangeRec"></param>
        /// <param name="token"></param>
        public void UlCustNameChangeRec(CustNameChangeRec custNameChangeRec, AccessToken token)
        {
        }

        /// <summary>
        /// 上传客户销量统计
        /// </summary>
        /// <param name="custSalesStatList"></param>
        /// <param name="token"></param>
        public void UlCustSalesStatList(List<CustSalesStat> custSalesStatList, AccessToken token)
        {
        }

        #endregion
         
        #region 关联框架业务

        /// <summary>
        /// 添加安装业务数据
        /// </summary>
        public string AddInstallInfo(InstallRec installRec, AccessToken token)
        {
            // A null record or token returns null without logging, so the caller cannot tell this
            // case apart from a rejected token or a failed insert.
            if (installRec == null || token == null)
                return null;

            try
            {
                if (DecryUtil.DecryToken(token))
                {
                    // The server assigns the customer id as a new GUID and ignores any CustId the
                    // client sent. It is written into the record before Insert so the stored row
                    // and the returned value are the same string.
                    string custId = Guid.NewGuid().ToString();
                    installRec.CustId = custId;
                    new InstallRecService().Insert(installRec);

                    return custId;
                }
                else
                {
                    this.AddInvalidAccessLog(token, "AddInstallInfo");
                    return null;
                }
            }
            catch (Exception exp)
            {
                // If the failure happened after the GUID was assigned, the logged CustId is the
                // new server-side id rather than the client's value.
                LogRecorder.AddExceptionRec("BraroMex", "AddInstallInfo",
                           string.Format("客户ID：{0};IP地址：{1};产品ID：{2};安全登录前缀:{3}",
                                installRec.CustId, installRec.IpAddr, installRec.ProductId, installRec.SafeCode), "上传安装记录出现异常", exp);

                // Any exception during the insert ends here, so null is the only failure signal
                // the caller gets.
                return null;
            }
        }

        public bool CheckContacterMobileNumIsValidate(string mobileNum, AccessToken token)
        {
            return true;
        }

        /// <summary>
        /// 关联框架注册授权信息
        /// </summary>
        public SN AddRegInfo(RegInfo regInfo, AccessToken token)
        {
            // Nulls return null quietly. Every other failure reaches the caller as an exception.
            if (regInfo == null || token == null)
                return null;

            try
            {
                if (DecryUtil.DecryToken(token))
                {
                    string p = Newtonsoft.Json.JsonConvert.SerializeObject(regInfo);

                    // The base helper takes the token as well, so the registration logic is shared
                    // with other callers of AddRegInfo_base.
                    SN sn = AddRegInfo_base(regInfo, token);

                    return sn;
                }
                else
                {
                    this.AddInvalidAccessLog(token, "AddRegInfo");
                    // This exception is raised inside the try block. It is therefore caught below,
                    // logged a second time with the registration fields, and rethrown. A rejected
                    // token leaves both an invalid-access entry and an exception record.
                    throw new Exception("无效访问");
                }
            }
            catch (Exception exp)
            {
                LogRecorder.AddExceptionRec("BraroMex", "AddRegInfo",
                           string.Format("客户ID:{0},客户名称:{1},业态:{2},经销商ID:{3},DB服务器名称:{4};DB实例名称:{5};\r\nDB名称:{6};DB版本号:{7};DB服务器硬盘编号:{8};DB服务器MAC编号:{9};登录页Url:{10}"
                           , regInfo.CustId, regInfo.CustName, regInfo.BusinessType, regInfo.ResellerId, regInfo.DbSrvName, regInfo.DbInstanceName, regInfo.DbName, regInfo.DBVersion, regInfo.HardDiskCode, regInfo.MacCode, regInfo.LoginPageUrl), "上传安装记录出现异常", exp);

                // Rethrows after logging, so the client sees the failure instead of a null result.
                throw exp;
            }

        }

        /// <summary>
        /// 验证经销商账户是否有效
        /// </summary>
        /// <param name="id"></param>
        /// <param name="pwd"></param>
        /// <param name="resellerOrgId"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public bool ValidateResellerAccount(string id, string pwd, ref string resellerOrgId, AccessToken token)
        {
            // When these guards return false, resellerOrgId is left exactly as the caller passed
            // it in.
            if (StrUtil.IsEmpty(id) || StrUtil.IsEmpty(pwd) || token == null)
                return false;
            try
            {
                if (DecryUtil.DecryToken(token))
                {
                    // Delegates to the token-less overload on the base class, which fills
                    // resellerOrgId on success.
                    return ValidateResellerAccount(id, pwd, ref resellerOrgId);
                }
                else
                {
                    this.AddInvalidAccessLog(token, "ValidateResellerAccount");
                    return false;
                }
            }
            catch (Exception exp)
            {
                // Only the account id is logged, never the password.
                LogRecorder.AddExceptionRec("BraroMex", "ValidateResellerAccount",
                           string.Format("id:{0}", id), "校验经销商登录账户出现异常", exp);

                return false;
            }

        }

        /// <summary>
        /// 获取授权号码授权信息
        /// </summary>
        public SN GetCustSN(string custId, AccessToken token)
        {
            // Unlike most methods here, this one has no try/catch. Exceptions from GetCustSNInfo
            // reach the caller unlogged.
            if (StrUtil.IsEmpty(custId) || token == null)
                return null;

            if (DecryUtil.DecryToken(token))
            {
                SN sn = this.GetCustSNInfo(custId);

                return sn;
            }
            else
            {
                this.AddInvalidAccessLog(token, "获取客户SN信息(GetCustSN)");
                // A rejected token ends in an InvalidOperationException that carries no message;
                // the method name is recorded only in the invalid-access log.
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// 获取启用的站点授权类型信息
        /// </summary>
        /// <param name="productId">产品编码</param>
        /// <param name="token"></param>
        public DataTable GetAuthSiteType(string productId, AccessToken token)
        {
            // The table is created before any check so every exit returns a non-null DataTable. On
            // early exits, errors or an empty result it has no columns and no rows.
            DataTable tbl = new DataTable("Table1");

            if (StrUtil.IsEmpty(productId) || token == null)
                return tbl;

            try
            {
                if (!DecryUtil.DecryToken(token))
                {
                    this.AddInvalidAccessLog(token, "GetAuthSiteType");
                    return tbl;
                }

                // The product id is placed inside a quoted SQL literal, so EscapeSql doubles its
                // single quotes first. Only rows whose IsEnable column equals '0' are selected.
                string sql = "select Id,Name,SortId from AuthSiteType where IsEnable='0' and ProductId='" + EscapeSql(productId) + "' ";

                DbOpr br = new DbOpr();

                DataSet ds = br.GetDateSetByText(sql);
                // Clear is called as soon as the DataSet is read, before the result is inspected.
                br.Clear();

                // When the query finds no rows, the empty column-less "Table1" is returned rather
                // than the query's empty schema.
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    tbl = ds.Tables[0];
                }

                return tbl;
            }
            catch (Exception exp)
            {
                LogRecorder.AddExceptionRec("BraroMex", "GetAuthSiteType",
                           string.Format("productId:{0}", productId), "获取站点授权类型信息AuthSiteType出现异常", exp);

                return tbl;
            }

        }

        /// <summary>
        /// 添加客户反馈信息
        /// </summary>
        public void AddFeedBack(CustFeedBack custFeedBack, byte[] accessoryContent, string accessoryName, AccessToken token)
        {
            // A null feedback or token returns without logging.
            if (custFeedBack == null || token == null)
                return;

            try
            {
                if (DecryUtil.DecryToken(token))
                {
                    // The attachment is written before the database insert so its path can be
                    // stored with the feedback. An empty string comes back when there was no
                    // attachment or the write failed, and the feedback is still inserted.
                    string fileLocation = WriteFileToHardDisk(accessoryContent, accessoryName);

                    CustFeedBackService bll = new CustFeedBackService();
                    custFeedBack.FileLocation = fileLocation;

                    bll.Insert(custFeedBack);
                }
                else
                {
                    // A rejected token is only logged; the caller receives no error.
                    this.AddInvalidAccessLog(token, "AddFeedBack");
                }
            }
            catch (Exception exp)
            {
                // All exceptions are logged with the feedback fields and swallowed, so the void
                // return says nothing about success.
                LogRecorder.AddExceptionRec("BraroMex", "AddFeedBack",
                           string.Format("Contacter:{0};ContacterMobileNum:{1},Content:{2};CustId:{3};Title:{4}"
                           , custFeedBack.Contacter, custFeedBack.ContacterMobileNum, custFeedBack.Content, custFeedBack.CustId, custFeedBack.Title), "上传客户反馈信息出现异常", exp);
            }
        }


        /// <summary>
        /// IDC写文件锁对象
        /// </summary>
        private static object _writeFileLock = new object();

        /// <summary>
        /// Returns the full path of the written attachment, or an empty string when there is
        /// nothing to write or the write fails. All writes in the process are serialized through
        /// the static lock.
        /// </summary>
        private static string WriteFileToHardDisk(byte[] accessoryContent, string accessoryName)
        {
            lock (_writeFileLock)
            {
                string filePath = "";

                bool hasException = false;

                // A null or zero-length attachment skips all disk work, and the empty path is
                // returned.
                if (accessoryContent != null && accessoryContent.Length > 0)
                {
                    // The GUID prefix keeps stored names distinct even when two clients upload the
                    // same name. For example, an attachment named C:\docs\a.txt is stored as
                    // "<guid>_a.txt".
                    string fileName = Guid.NewGuid().ToString() + "_" + GetAccessoryFileName(BaseUtil.VarToStr(accessoryName));
                    string path = BaseUtil.VarToStr(System.Configuration.ConfigurationManager.AppSettings["AccessoryPath"]);

                    try
                    {
                        // If the configured path is unusable, for instance empty (CreateDirectory
                        // throws on an empty string), the catch below switches to an "Accessory"
                        // folder beside the executing assembly.
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                    }
                    catch (Exception exp)
                    {
                        LogRecorder.AddExceptionRec("BraroMex", "AddFeedBack", "", string.Format("config配置文件中的附件地址配置节点设置值{0}无效", path), exp);

                        path = Path.Combine(new FileInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).Directory.FullName, "Accessory");
                    }

                    filePath = Path.Combine(path, fileName);

                    try
                    {
                        // FileMode.Create truncates any existing file with the same name. The GUID
                        // prefix keeps that from colliding with earlier uploads.
                        using (FileStream fs = new FileStream(filePath, FileMode.Create))
                        {
                            fs.Write(accessoryContent, 0, accessoryContent.Length);
                        }
                    }
                    catch (Exception exp)
                    {
                        hasException = true;
                        LogRecorder.AddExceptionRec("BraroMex", "AddFeedBack", "", string.Format("向IDC硬盘写入附件{0}出现异常", filePath), exp);
                    }

                    // A failed write is reported to the caller as an empty path, not as an
                    // exception.
                    filePath = hasException ? "" : filePath;
                }

                return filePath;
            }
        }

        /// <summary>
        /// 取附件名称中的文件名部分
        /// </summary>
        private static string GetAccessoryFileName(string name)
        {
            // Cuts the name after the last directory or volume separator so a client-supplied path
            // cannot place the file outside the target folder. Examples: "C:\tmp\r.doc" becomes
            // "r.doc", "r.doc" is unchanged, and "dir/" becomes an empty name.
            int index = name.LastIndexOfAny(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar, Path.VolumeSeparatorChar });
            return index >= 0 ? name.Substring(index + 1) : name;
        }

        /// <summary>
        /// 放验证记录
        /// </summary>
        public void AddValidationRec(ValidationRec validationRec, AccessToken token)
        {
            // Has no try/catch, so exceptions from the base AddValidationRec reach the caller.
            // Null input returns silently.
            if (validationRec == null || token == null)
                return;

            if (DecryUtil.DecryToken(token))
            {
                this.AddValidationRec(validationRec);
            }
            else
            {
                this.AddInvalidAccessLog(token, "AddValidationRec");
            }
        }

        /// <summary>
        /// 获取所有的系统 url地址
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public List<UrlAddr> GetAllUrlAddrs(AccessToken token)
        {
            // The caller gets null both for a missing token and for a rejected one; only the
            // rejected case is logged.
            if (token == null) return null;

            if (DecryUtil.DecryToken(token))
            {
                List<UrlAddr> list = GetAllUrlAddrs_Base();

                return list;
            }
            else
            {
                this.AddInvalidAccessLog(token, "GetAllUrlAddrs");
                return null;
            }
        }

        /// <summary>
        /// 更新客户服务器信息
        /// </summary>
        /// <param name="custValidationInfo"></param>
        public void UpdateCustSrvInfo(CustValidationInfo custValidationInfo, AccessToken token)
        {
            // A rejected token is only logged, and exceptions from the base UpdateCustSrvInfo are
            // not caught here.
            if (custValidationInfo == null || token == null)
                return;

            if (DecryUtil.DecryToken(token))
            {
                UpdateCustSrvInfo(custValidationInfo);
            }
            else
            {
                this.AddInvalidAccessLog(token, "UpdateCustSrvInfo");
            }
        }

        /// <summary>
        /// 上传客户服务器信息
        /// </summary>
        /// <param name="custValidationInfo"></param>
        public void UpLoadCustSrvInfo(CustValidationInfo custValidationInfo, AccessToken token)
        {
            // Files a change request instead of updating the registration directly. The currently
            // registered server details become the "Old" columns, the uploaded details become the
            // "New" columns, and the row is stored unapproved.
            if (custValidationInfo == null || token == null)
                return;
            try
            {
                if (DecryUtil.DecryToken(token))
                {
                    // 获得授权信息
                    string custName = "";
                    string resellerId = "";
                    // These defaults stay in place when the stored procedure finds no
                    // registration, so the row is still inserted with empty old values and the
                    // current time as the install date.
                    string installDate = DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss");
                    string dbInstanceName = "";
                    string dbName = "";
                    string dbSrvName = "";
                    string dbVersion = "";
                    string hardDiskCode = "";
                    string macAddr = "";

                    System.Collections.Hashtable ht = new System.Collections.Hashtable();
                    ht.Add("CustId", BaseUtil.VarToStr(custValidationInfo.CustId));
                    DbOpr bll = new DbOpr();
                    // Sys_Pr_Get_SN is called with CustId as its only parameter, and only the
                    // first row of the first table is read.
                    DataSet ds = bll.GetDataSet(ht, "Sys_Pr_Get_SN");
                    bll.Clear();
                    if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        //存在
                        DataRow dr = ds.Tables[0].Rows[0];
                        custName = BaseUtil.VarToStr(dr["CustName"]);
                        resellerId = BaseUtil.VarToStr(dr["ResellerId"]);
                        installDate = BaseUtil.VarToStr(dr["InstallDate"]);
                        dbInstanceName = BaseUtil.VarToStr(dr["DBInstanceName"]);
                        dbName = BaseUtil.VarToStr(dr["DBName"]);
                        dbSrvName = BaseUtil.VarToStr(dr["DBSrvName"]);
                        dbVersion = BaseUtil.VarToStr(dr["DBVersion"]);
                        hardDiskCode = BaseUtil.VarToStr(dr["HardDiskCode"]);
                        macAddr = BaseUtil.VarToStr(dr["MACAddr"]);

                    }
                    CustValidationInfoService custValidationInfoService = new CustValidationInfoService();

                    // Every value is passed through EscapeSql because it lands inside a quoted
                    // literal. UploadDateTime comes from the database clock, and ApproveFlag
                    // starts at '0'.
                    string strInsert = string.Format(@"insert into CustServerReplace 
			                                               (CustId,CustName,ResellerId,UploadDateTime,ApproveFlag,InstallDate,OldDBInstanceName,OldDBName,OldDBSrvName,OldDBVersion,OldHardDiskCode,OldMACAddr,
			                                                NewDBInstanceName,NewDBName,NewDBSrvName,NewDBVersion,NewHardDiskCode,NewMACAddr)
                                                    values ('{0}','{1}','{2}',getdate(),'0','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}','{12}','{13}','{14}','{15}')",
                                                      EscapeSql(custValidationInfo.CustId),
                                                      EscapeSql(custName),
                                                      EscapeSql(resellerId),
                                                      EscapeSql(installDate),
                                                      EscapeSql(dbInstanceName),
                                                      EscapeSql(dbName),
                                                      EscapeSql(dbSrvName),
                                                      EscapeSql(dbVersion),
                                                      EscapeSql(hardDiskCode),
                                                      EscapeSql(macAddr),
                                                      EscapeSql(custValidationInfo.DBInstanceName),
                                                      EscapeSql(custValidationInfo.DBName),
                                                      EscapeSql(custValidationInfo.DBSrvName),
                                                      EscapeSql(custValidationInfo.DBVersion),
                                                      EscapeSql(custValidationInfo.HardDiskCode),
                                                      EscapeSql(custValidationInfo.MACAddr));

                    custValidationInfoService.InsertCustServerReplace(strInsert);
                }
                else
                {
                    this.AddInvalidAccessLog(token, "UpLoadCustSrvInfo");
                }
            }
            catch (Exception exp)
            {
                // The log entry uses the token's CustId rather than the uploaded one, and the
                // exception is then rethrown to the caller.
                LogRecorder.AddExceptionRec("BraroMex", "UpLoadCustSrvInfo",
                           string.Format("客户ID：{0};", token.CustId), "更新客户软硬件注册信息出现异常", exp);
                throw exp;
            }

        }

        /// <summary>
        /// 验证o2o授权次数
        /// </summary>
        /// <param name="custId"></param>
        public bool ValidO2OConnector(string custId, AccessToken token)
        {
            return true;
        }

        /// <summary>
        /// 上传客户基本信息
        /// </summary>
        /// <param name="custInfo"></param>
        /// <param name="token"></param>
        public void UploadCustInfo(CustInfo custInfo, AccessToken token)
        {
            if (custInfo == null || token == null)
                return;

            try
            {
                // This method has no else branch, so a rejected token does nothing at all — not
                // even an invalid-access log.
                if (DecryUtil.DecryToken(token))
                {
                    // Inserts or updates the CustInfo row keyed by CustId in one batch. BranchNum
                    // is formatted without quotes, so it becomes a bare SQL literal. The text
                    // fields are escaped and quoted.
                    string SQL = string.Format(@"if not exists(select 1 from CustInfo where CustId='{0}')
                                begin
	                                insert CustInfo ( CustId , BranchNum ,SoftVersion,SQLVersion,UpLoadDate)
	                                values  ( '{0}' , {1} ,'{2}','{3}',getdate())
                                end
                                else
                                begin
	                                update CustInfo set BranchNum={1},SoftVersion='{2}',SQLVersion='{3}',UpLoadDate=getdate() where CustId='{0}'
                                end ", EscapeSql(custInfo.CustId), custInfo.BranchNum, EscapeSql(custInfo.SoftVersion), EscapeSql(custInfo.SqlVersion));

                    DbOpr bll = new DbOpr();

                    bll.Exec(SQL);

                    bll.Clear();
                }
            }
            catch (Exception exp)
            {
                // Failures are logged and swallowed.
                LogRecorder.AddExceptionRec("BraroMex", "UploadCustInfo",
                            string.Format("客户ID：{0};", token.CustId), "上传客户信息出现异常", exp);
            }

        }

        /// <summary>
        /// 获取短信验证码
        /// </summary>
        /// <param name="mobileNum"></param>
        /// <returns></returns>
        public string GetValidteCode(string mobileNum)
        {
            // Builds a six-digit code, one digit per pass. Each digit takes four cryptographic
            // random bytes read as a UInt32, modulo 10; for example, 4294967295 % 10 gives 5. This
            // method takes no token.
            RandomNumberGenerator TempRand = RandomNumberGenerator.Create();
            StringBuilder sb = new StringBuilder();
            byte[] randomBytes = new byte[4];
            for (int j = 0; j < 6; j++)
            {
                TempRand.GetBytes(randomBytes);
                sb.Append(BitConverter.ToUInt32(randomBytes, 0) % 10);
            }

            // A null mobile number throws here, outside the try block, so the exception reaches
            // the caller unlogged.
            string msgTo = mobileNum.Trim();
            // Only the generated digits are spliced into the SQL text. The mobile number travels
            // as the @MsgTo parameter.
            string sql = @"insert Msg_To_Temp2 (Msg_To,Msg_Title,Msg_Time,Msg_User_no)
                              values(@MsgTo,'注册验证码" + sb.ToString().Trim() + "，请在2分钟内使用',getdate(),'')";

            try
            {
                using (SqlConnection sqlConn = new SqlConnection(DbUtil.GetConnString("OssConnectionString")))
                {
                    sqlConn.Open();
                    SqlCommand sqlCmd = new SqlCommand(sql, sqlConn);
                    sqlCmd.Parameters.AddWithValue("@MsgTo", msgTo);
                    sqlCmd.ExecuteNonQuery();
                    sqlConn.Close();
                }
            }
            catch (Exception exp)
            {
                LogRecorder.AddExceptionRec("BraroMex", "GetValidteCode",
                        string.Format("手机号：{0};", mobileNum), "获取验证码错误", exp);
            }
            // The code is returned whether or not the message row was inserted; insert failures
            // are only logged.
            return sb.ToString();

        }

        /// <summary>
        /// 当产品编号变更时需要更新
        /// </summary>
        /// <param name="custId"></param>
        /// <param name="OldProductId"></param>
        /// <param name="NewProductId"></param>
        /// <param name="token"></param>
        public void UpdateProductId(string custId, string OldProductId, string NewProductId, AccessToken token)
        {
            // Any empty id or missing token returns without logging.
            if (string.IsNullOrEmpty(custId) || string.IsNullOrEmpty(OldProductId) ||
                string.IsNullOrEmpty(NewProductId) || token == null)
                return;

            try
            {
                if (DecryUtil.DecryToken(token))
                {
                    // Two statements run in one batch. The product id is set on the customer's
                    // CustValidationInfo rows, and the change is recorded with old and new ids.
                    // OldProductId is only recorded and is not a condition of the update.
                    string sql = string.Format(@"update dbo.CustValidationInfo set ProductId='{2}' where CustId='{0}'
                                                 insert CustProductIdChangeRec (CustId,OldProductId,NewProductId,operDate)
                                                 values ('{0}','{1}','{2}',getdate())", EscapeSql(custId), EscapeSql(OldProductId), EscapeSql(NewProductId));

                    DbOpr bll = new DbOpr();

                    bll.Exec(sql);

                    bll.Clear();
                }

            }
            catch (Exception exp)
            {
                // The exception is logged with an empty class name and swallowed.
                LogRecorder.AddExceptionRec("", "UpdateProDuctId",
                                                    "客户编码：" + custId + ";新产品编码：" + NewProductId, exp.Message, exp);
            }

        }


        /// <summary>
        ///  服务器验证授权信息是否一致
        /// </summary>
        /// <param name="newcvi"></param>
        /// <param name="oldcvi"></param>
        /// <returns></returns>
        private bool ValidationServerInfoCompare(CustValidationInfo newcvi, DataRow oldcvi)
        {

            if (BaseUtil.VarToStr(oldcvi["DBInstanceName"]).Trim() != newcvi.DBInstanceName.Trim())
                return false;
            if (BaseUtil.VarToStr(oldcvi["DBName"]).Trim() != newcvi.DBName.Trim())
                return false;
            if (BaseUtil.VarToStr(oldcvi["DBSrvName"]).Trim() != newcvi.DBSrvName.Trim())
                return false;
            if (BaseUtil.VarToStr(oldcvi["DBVersion"]).Trim() != newcvi.DBVersion.Trim())
                return false;
            if (BaseUtil.VarToStr(oldcvi["HardDiskCode"]).Trim() != newcvi.HardDiskCode.Trim())
                return false;
            if (BaseUtil.VarToStr(oldcvi["MACAddr"]).Trim() != newcvi.MACAddr.Trim())
                return false;

            return true;

        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(object value)
        {
            // Null becomes an empty string. Every single quote is doubled so the value stays
            // inside a '...' literal in the built SQL; for example, O'Neil becomes O''Neil.
            string text = value == null ? "" : value.ToString();
            return text.Replace("'", "''");
        }


        #endregion

    }
}
