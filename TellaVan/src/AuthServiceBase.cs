/*
 * Provides protected helpers that derived authorization services use to log illegal requests,
 * check reseller logins and contact numbers, register or update customer installations, and read
 * customer authorization records into SN objects. AddRegInfo_base drives the main flow. It
 * normalizes the incoming RegInfo, then either creates an install record and a registration row or
 * updates the existing customer row, and finally reloads the record through GetCustSNInfo.
 * GetCustSNInfo and LoadSn build SN objects from rows in the same way, including the same
 * effective-expiry rule. GetCustSNInfo looks up one customer id through a stored procedure, while
 * LoadSn matches rows on database, server, disk, product and MAC values. Several helpers log
 * exceptions and return false or null, while AddRegInfo_base and UpdateCustSrvInfo log and then
 * rethrow.
 */
using System;
using System.Linq;
using TellaVan.Data;
using TellaVan.Model;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using Quanerel.Core;
using DbOpr = TellaVan.Data.DbOpr;
using DbUtil = TellaVan.DataS.DbUtil;

namespace TellaVan
{
    /// <summary>
    /// 授权服务基类
    /// </summary>
    public class AuthServiceBase
    {
        /// <summary>
        /// Marker value that AddRegInfo_base compares against the incoming CoreDllHashCode,
        /// MaskLoginPref and ProdId; a field equal to it is treated the same as an absent value and
        /// replaced with an empty string or a default.
        /// </summary>
        private const string NotFoundEntryValue = "-NotFoundEntryInSn-";


        #region 非WCF访问方法

        /// <summary>
        /// 添加非法访问记录
        /// </summary>
        /// <param name="token">含有调用者的基本信息</param>
        /// <param name="methodName">错误操作的方法名称</param>
        protected void AddInvalidAccessLog(AccessToken token, string methodName)
        {
            // Delegates to the three-argument overload with an empty remark, so both overloads
            // write the same kind of IllegalRequest row.
            this.AddInvalidAccessLog(token, methodName,"");
        }

        /// <summary>
        /// 添加非法访问记录
        /// </summary>
        /// <param name="token">含有调用者的基本信息</param>
        /// <param name="methodName">错误操作的方法名称</param>
        /// <param name="extraMsg">备注</param>
        protected void AddInvalidAccessLog(AccessToken token, string methodName, string extraMsg)
        {
            // A null token makes the call a no-op, so nothing is recorded when the caller's
            // identity is unknown; the customer id and IP address come only from the token.
            if (token != null)
            {
                var ir = new IllegalRequest { CustId = token.CustId, IpAddr = token.IpAddr, MethodName = methodName, Remark = extraMsg };
                var irSrv = new IllegalRequestService();
                irSrv.Insert(ir);
            }
        }

        /// <summary>
        /// Returns true only when the query counts zero CustValidationInfo rows with this contact
        /// mobile number and a Status other than '3'. Any matching row, or any exception, gives
        /// false, so a database failure is treated the same as a number that is already taken.
        /// </summary>
        protected bool CheckContacterMobileNumIsValidate(string mobileNum)
        {
            try
            {
                var dbOpr = DbOpr.Instance;
                var dts = dbOpr.GetDateSetByText(string.Format("select count(1) from CustValidationInfo where Status<>'3' and ContacterMobileNum = {0}", SqlUtil.GetSQLValue(mobileNum)));
                // Clears the shared DbOpr instance after the query; the result DataSet is read
                // after this call.
                dbOpr.Clear();
                if (dts.Tables.Count > 0 && dts.Tables[0].Rows.Count > 0)
                {
                    // The count arrives as an untyped cell, so VarToInt converts it before the
                    // check; a count of 1 or more rejects the number.
                    if(BaseUtil.VarToInt(dts.Tables[0].Rows[0][0]) > 0)
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (Exception err)
            {
                LogRecorder.AddExceptionRec("BraroMex", "ValidateContacterMobileNumUnique", string.Format("mobileNum:{0}", mobileNum), "校验授权联系人手机号是否有效", err);
                // On error the exception is logged and the method returns false, so callers never
                // receive an exception from this check.
                return false;
            }
        }

        /// <summary>
        /// 校验经销商登录账号与密码
        /// </summary>
        /// <param name="id"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        protected bool ValidateResellerAccount(string id, string pwd, ref string resellerOrgId)
        {
            try
            {
                // Both this instance and the SqlConnection below are built from the same
                // "OssConnectionString" entry.
                var dbOpr = DbOpr.GetInstance(DbUtil.GetConnString("OssConnectionString"));
                using (var dbConn = new SqlConnection(DbUtil.GetConnString("OssConnectionString")))
                {
                    // Only operators with oper_type '1' whose id and stored password both match
                    // are returned; the query reads organ_no, which becomes the reseller
                    // organization id.
                    var cmd = new SqlCommand("select organ_no from sa_t_operator where oper_id =@operId and oper_pw=@operPw and oper_type='1'", dbConn);
                    cmd.Parameters.AddWithValue("@operId", (object)id ?? DBNull.Value);
                    // The plain password is encrypted with StreamUtil.Encrypt before the
                    // comparison, so oper_pw is matched against the encrypted form. A null id or
                    // null encryption result is sent as DBNull.
                    cmd.Parameters.AddWithValue("@operPw", (object)StreamUtil.Encrypt(pwd, "KEY_HERE") ?? DBNull.Value);
                    DataSet ds = new DataSet();
                    var sqlda = new SqlDataAdapter(cmd);
                    sqlda.Fill(ds);
                    bool isSuccess = ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0;
                    if (isSuccess)
                    {
                        // The ref parameter is written only when a row matches; if no row matches,
                        // the caller's value is left as it was.
                        resellerOrgId = Quanerel.Core.BaseUtil.VarToStr(ds.Tables[0].Rows[0][0]);
                    }
                    // A matching row with an empty organ_no still gives false, even though
                    // resellerOrgId has already been set to that empty string.
                    return isSuccess && !Quanerel.Core.StrUtil.IsEmpty(resellerOrgId);
                }
            }
            catch (Exception err)
            {
                LogRecorder.AddExceptionRec("BraroMex", "ValidateResellerAccount", string.Format("id:{0}", id), "校验经销商登录账户出现异常", err);
                return false;
            }
        }
        
        /// <summary>
        /// Store installation info return new KmToken
        /// </summary>
        /// <param name="installRec"></param>
        protected string AddInstallInfo(InstallRec installRec)
        {
            // A null record returns null at once, so no id is generated and nothing is inserted.
            if (installRec == null) return null;
            try
            {
                // The same new GUID becomes the record's CustId and the return value, so callers
                // use it as the new customer id.
                string eaToken = Guid.NewGuid().ToString();
                installRec.CustId = eaToken;
                InstallRecService isrsv = new InstallRecService();
                isrsv.Insert(installRec);
                return eaToken;
            }
            catch (Exception ex)
            {
                // If Insert fails, CustId in this log entry already holds the generated GUID,
                // because it was set before the insert.
                LogRecorder.AddExceptionRec("BraroMex", "AddInstallInfo", string.Format("客户ID：{0};IP地址：{1};产品ID：{2};安全登录前缀:{3}", installRec.CustId, installRec.IpAddr, installRec.ProductId, installRec.SafeCode), "上传安装记录出现异常", ex);
                return null;
            }
        }

        /// <summary>
        /// 获取KMTech的sn info
        /// </summary>
        /// <param name="custId"></param>
        /// <returns></returns>
        protected SN GetCustSNInfo(string custId)
        {
            // An empty customer id returns null without touching the database.
            if (Quanerel.Core.StrUtil.IsEmpty(custId)) return null;
            try
            {
                Hashtable ht = new Hashtable();
                ht.Add("CustId", Quanerel.Core.BaseUtil.VarToStr(custId));
                DbOpr db = new DbOpr();
                // Sys_Pr_Get_SN is called with the single CustId parameter; only the first
                // returned row is used, and any further rows are ignored.
                DataTable dt = db.GetTable(ht, "Sys_Pr_Get_SN");
                db.Clear();
                
                if (dt.Rows.Count > 0)
                {
                    DataRow dr = dt.Rows[0];
                    DateTime lastOnlineValidationDate = Quanerel.Core.BaseUtil.VarToDate(dr["LastOnlineValidationDate"]);
                    string productId = Quanerel.Core.BaseUtil.VarToStr(dr["ProductId"]);
                    string prodType = Quanerel.Core.BaseUtil.VarToStr(dr["ProdType"]);
                    string authType = Quanerel.Core.BaseUtil.VarToStr(dr["ProdAuthType"]);
                    string custid = Quanerel.Core.BaseUtil.VarToStr(dr["CustId"]);
                    string dbName = Quanerel.Core.BaseUtil.VarToStr(dr["DBName"]);
                    string dbInstanceName = Quanerel.Core.BaseUtil.VarToStr(dr["DBInstanceName"]);
                    DateTime softwareInstallDate = Quanerel.Core.BaseUtil.VarToDate(dr["SoftwareInstallDate"]);
                    DateTime firstLoginDate = Quanerel.Core.BaseUtil.VarToDate(dr["FirstLoginDate"]);
                    string custStatus = Quanerel.Core.BaseUtil.VarToStr(dr["CustStatus"]);
                    // The dealer expiry date is used only when custStatus is "2",
                    // dealersAuthExpireDate is non-empty, and ExpireDate falls strictly after it;
                    // in every other case ExpireDate is used. For example, if ExpireDate is ten
                    // days after dealersAuthExpireDate, the dealer date wins; if the two are
                    // equal, ExpireDate is kept, so the earlier date applies.
                    DateTime expireDate = (custStatus == "2" && BaseUtil.VarToStr(dr["dealersAuthExpireDate"])!= "" && (BaseUtil.VarToDate(dr["ExpireDate"]) - BaseUtil.VarToDate(dr["dealersAuthExpireDate"])).TotalSeconds > 0) ? BaseUtil.VarToDate(dr["dealersAuthExpireDate"]) : BaseUtil.VarToDate(dr["ExpireDate"]);
                    string coreDllHashCode = Quanerel.Core.BaseUtil.VarToStr(dr["CoreDllHashCode"]);
                    string custName = Quanerel.Core.BaseUtil.VarToStr(dr["CustName"]);
                    string resellerId = Quanerel.Core.BaseUtil.VarToStr(dr["ReSellerId"]);
                    string resellerName = Quanerel.Core.BaseUtil.VarToStr(dr["ReSellerName"]);

                    string resellerMobileNum = Quanerel.Core.BaseUtil.VarToStr(dr["ReSellerMobileNum"]);
                    string contacter = Quanerel.Core.BaseUtil.VarToStr(dr["ContacterName"]);
                    string contacterMobileNum = Quanerel.Core.BaseUtil.VarToStr(dr["ContacterMobileNum"]);
                    string hardDiskCode = Quanerel.Core.BaseUtil.VarToStr(dr["HardDiskCode"]);
                    string mac = Quanerel.Core.BaseUtil.VarToStr(dr["MACAddr"]);
                    string maskLoginPref = Quanerel.Core.BaseUtil.VarToStr(dr["MaskLoginPref"]);
                    string serverInstanceName = Quanerel.Core.BaseUtil.VarToStr(dr["DBSrvMachineName"]);
                    string dbVersion = Quanerel.Core.BaseUtil.VarToStr(dr["DBVersion"]);
                    // An empty or null KMCallBackResult defaults to "2".
                    string kmCallBackResult = string.IsNullOrEmpty(Quanerel.Core.BaseUtil.VarToStr(dr["KMCallBackResult"])) ? "2" : Quanerel.Core.BaseUtil.VarToStr(dr["KMCallBackResult"]);
                    // A fresh GUID is generated on every call and passed into the SN; it is not
                    // read from or written to the row.
                    string eaToken = Guid.NewGuid().ToString();
                    string regExpiredDate = Quanerel.Core.BaseUtil.VarToStr(dr["RegExpireDate"]);
                    // When the row has no AuthCount, the product's default count for this customer
                    // is fetched through ProductService. LoadSn has no such fallback.
                    string authCount = Quanerel.Core.BaseUtil.VarToStr(dr["AuthCount"]).Length > 0 ? Quanerel.Core.BaseUtil.VarToStr(dr["AuthCount"]) : new ProductService().GetProdDefAuthCountFromCustId(custId);
                    string ignoreOnValidationError = Quanerel.Core.BaseUtil.VarToStr(dr["IgnoreOnValidationError"]);
                    string newAuthCount = Quanerel.Core.BaseUtil.VarToStr(dr["NewAuthCount"]);
                    string authModuleIds = Quanerel.Core.BaseUtil.VarToStr(dr["AuthModuleIds"]);
                    string unionPayType = Quanerel.Core.BaseUtil.VarToStr(dr["UnionPayType"]);
                    string scmBindCustId = Quanerel.Core.BaseUtil.VarToStr(dr["SCMBindCustId"]);
                    var sltAuthCount = BaseUtil.VarToInt(dr["SLTAuthCount"]);
                    // Writes an event entry keyed by the customer id with the name, point count,
                    // callback status and effective expiry date, formatted as year-month-day.
                    LogRecorder.AddEventRec(custId, "授权名称：" + custName + "点数：" + authCount + "回访状态：" + kmCallBackResult+"失效日期："+expireDate.ToString("yyyy-MM-dd"));
                    return new SN(lastOnlineValidationDate, productId, prodType, authType, custid, dbName,
                                  dbInstanceName, softwareInstallDate, firstLoginDate, custStatus,
                                  authCount, expireDate, coreDllHashCode, custName, resellerId, resellerName,
                                  resellerMobileNum, contacter, contacterMobileNum, hardDiskCode, mac,
                                  maskLoginPref, serverInstanceName, dbVersion, kmCallBackResult, eaToken, regExpiredDate, ignoreOnValidationError, newAuthCount, authModuleIds, unionPayType, scmBindCustId,sltAuthCount);
                }

                // Reaching this line means the procedure returned no rows; the miss is logged and
                // null is returned.
                LogRecorder.AddEventRec("GetCustSN", "授权编码:" + custId + "客户授权信息不存在");
                return null;
            }
            catch (Exception err)
            {
                LogRecorder.AddExceptionRec("BraroMex", "GetCustSN", string.Format("custId:{0}", custId), "获取客户SN信息出现异常", err);
                return null;
            }
        }

        /// <summary>
        /// 当WCF服务请求来源不为web窗口时，添加安装记录，
        /// </summary>
        /// <param name="regInfo"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        protected SN AddRegInfo_base(RegInfo regInfo, AccessToken token)
        {
            try
            {
                // Replaces the marker with an empty hash code; any other value, including null,
                // passes through unchanged.
                regInfo.CoreDllHashCode = regInfo.CoreDllHashCode == NotFoundEntryValue ? "" : regInfo.CoreDllHashCode;
                regInfo.InstallDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                // When MaskLoginPref is empty or the marker, a new prefix is built from the first
                // four characters of a random key plus an underscore, giving five characters. This
                // requires GenRandomEncryKey to return at least four characters.
                regInfo.MaskLoginPref = !(StrUtil.IsEmpty(regInfo.MaskLoginPref) || regInfo.MaskLoginPref == NotFoundEntryValue) ? regInfo.MaskLoginPref : EncryKeyUtil.GenRandomEncryKey().Substring(0, 4) + "_";

                //没有产品ID时，只有一个KM V5.8产品ID:Web1;后续增加产品时，必须传产品ID;
                regInfo.ProdId = (regInfo.ProdId == "WX" || regInfo.ProdId == NotFoundEntryValue || regInfo.ProdId == "") ? "Web1" : regInfo.ProdId;

                // With no token, the instance, prefix, version and hash fields are blanked. This
                // runs after the prefix generation above, so a generated prefix is discarded and
                // an empty prefix is stored.
                if (token == null)//非法请求时，清空安装信息；
                {
                    regInfo.DbInstanceName = "";
                    regInfo.MaskLoginPref = "";
                    regInfo.DBVersion = "";
                    regInfo.CoreDllHashCode = "";
                }

                // A first-time submission, or any request without a customer id, takes the create
                // path; every other request updates the row keyed by the existing CustId.
                if (regInfo.IsFirstrTimeSubmit || StrUtil.IsEmpty(regInfo.CustId))//客户初始化操作
                {
                    string eaKey = "";
                    // The request IP comes from the token and becomes empty when there is no
                    // token; the same value goes into both the install record and the ReqIp
                    // parameter.
                    string ipAddr = token == null ? "" : BaseUtil.VarToStr(token.IpAddr);

                    //添加标识信息
                    eaKey = AddInstallInfo(new InstallRec
                                               {
                                                   CityFromIp = regInfo.CityName,
                                                   CoreDllHashCode = regInfo.CoreDllHashCode,
                                                   IpAddr = ipAddr,
                                                   ProductId = regInfo.ProdId,
                                                   ProvinceFromIp = regInfo.ProvinveName,
                                                   SafeCode = regInfo.MaskLoginPref
                                               });
                    // The customer id is replaced with the GUID that AddInstallInfo returned, and
                    // that id keys the registration row and the lookup at the end of the method.
                    regInfo.CustId = eaKey;

                    //添加注册信息
                    ProductService pService = new ProductService();
                    // The default auth count for the new customer is encrypted with a freshly
                    // generated key. The ciphertext and the key are both stored, as
                    // EncryDefaultAuthCount and EncryKey.
                    string defAuthCount = pService.GetProdDefAuthCountFromCustId(regInfo.CustId);
                    string encryKey = EncryKeyUtil.GenRandomEncryKey();
                    string encryAuthPwd = StreamUtil.Encrypt(defAuthCount.ToString(),encryKey);

                    var dbOpr = DbOpr.Instance;
                    Hashtable htAddRegInfo = new Hashtable();
                    htAddRegInfo.Add("ReqIp", ipAddr);
                    htAddRegInfo.Add("CustId", BaseUtil.VarToStr(regInfo.CustId));
                    htAddRegInfo.Add("CustName", BaseUtil.VarToStr(regInfo.CustName));
                    htAddRegInfo.Add("BusinessType", BaseUtil.VarToStr(regInfo.BusinessType));
                    htAddRegInfo.Add("CompanyProvince", BaseUtil.VarToStr(regInfo.ProvinveName));
                    htAddRegInfo.Add("CompanyCity", BaseUtil.VarToStr(regInfo.CityName));
                    htAddRegInfo.Add("Contacter", BaseUtil.VarToStr(regInfo.Contacter));
                    htAddRegInfo.Add("ContacterMobileNum", BaseUtil.VarToStr(regInfo.ContacterMobileNum));
                    htAddRegInfo.Add("ResellerId", BaseUtil.VarToStr(regInfo.ResellerId));
                    htAddRegInfo.Add("DBSrvName", BaseUtil.VarToStr(regInfo.DbSrvName));
                    htAddRegInfo.Add("DBInstanceName", BaseUtil.VarToStr(regInfo.DbInstanceName));
                    htAddRegInfo.Add("DBName", BaseUtil.VarToStr(regInfo.DbName));
                    htAddRegInfo.Add("HardDiskCode", BaseUtil.VarToStr(regInfo.HardDiskCode));
                    htAddRegInfo.Add("MACAddr", BaseUtil.VarToStr(regInfo.MacCode));
                    htAddRegInfo.Add("MaskLoginPref", BaseUtil.VarToStr(regInfo.MaskLoginPref));
                    htAddRegInfo.Add("LoginPageUrl", BaseUtil.VarToStr(regInfo.LoginPageUrl));
                    htAddRegInfo.Add("DBVersion", BaseUtil.VarToStr(regInfo.DBVersion));
                    htAddRegInfo.Add("EncryDefaultAuthCount", BaseUtil.VarToStr(encryAuthPwd));
                    htAddRegInfo.Add("EncryKey", encryKey);
                    htAddRegInfo.Add("ProductId", regInfo.ProdId);
                    htAddRegInfo.Add("InstallDate", regInfo.InstallDate);
                    // UpdateRegInfoDate uses the database server's clock, while InstallDate was
                    // set from the local clock, so the two values can differ.
                    htAddRegInfo.Add("UpdateRegInfoDate", dbOpr.GetDbSrvDateTime());//注册信息访问时间
                    htAddRegInfo.Add("CustNo", string.IsNullOrEmpty(regInfo.CustNo) ? "" : regInfo.CustNo);//客户编号
                    htAddRegInfo.Add("SCMBindCustId", string.IsNullOrEmpty(regInfo.SCMBindCustId) ? "" : regInfo.SCMBindCustId);//SCM需要绑定客户ID
                    // Sys_Pr_Add_RegInfo receives all the values collected above; the returned
                    // DataSet is not used.
                    dbOpr.GetDataSet(htAddRegInfo, "Sys_Pr_Add_RegInfo");
                }
                else //更新客户信息
                {
                    // The update path writes only the profile fields, login URL, access time and
                    // mask prefix. Database and hardware fields are left unchanged here;
                    // UpdateCustSrvInfo changes those.
                    CustValidationInfoService custSrv = new CustValidationInfoService();

                    Hashtable htUpdate = new Hashtable();
                    htUpdate.Add("CustName", BaseUtil.VarToStr(regInfo.CustName));
                    htUpdate.Add("BusinessType", BaseUtil.VarToStr(regInfo.BusinessType));
                    htUpdate.Add("CompanyProvince", BaseUtil.VarToStr(regInfo.ProvinveName));
                    htUpdate.Add("CompanyCity", BaseUtil.VarToStr(regInfo.CityName));
                    htUpdate.Add("Contacter", BaseUtil.VarToStr(regInfo.Contacter));
                    htUpdate.Add("ContacterMobileNum", BaseUtil.VarToStr(regInfo.ContacterMobileNum));
                    htUpdate.Add("ResellerId", BaseUtil.VarToStr(regInfo.ResellerId));
                    htUpdate.Add("LoginPageUrl", BaseUtil.VarToStr(regInfo.LoginPageUrl));
                    htUpdate.Add("UpdateRegInfoDate", DbOpr.Instance.GetDbSrvDateTime());
                    htUpdate.Add("MaskLoginPref", BaseUtil.VarToStr(regInfo.MaskLoginPref));

                    custSrv.UpdateByPk(regInfo.CustId, htUpdate);
                }

                // Both paths end by reloading the stored row, so the returned SN reflects the
                // database rather than the incoming RegInfo; its callback result is then set to
                // "2" whatever the row holds.
                SN snInfo = GetCustSNInfo(regInfo.CustId);
                snInfo.KMCallBackResult = "2";

                return snInfo;
            }
            catch (Exception ex)
            {
                LogRecorder.AddExceptionRec("BraroMex", "AddRegInfo", string.Format("客户ID:{0},客户名称:{1},业态:{2},经销商ID:{3},DB服务器名称:{4};DB实例名称:{5};\r\nDB名称:{6};DB版本号:{7};DB服务器硬盘编号:{8};DB服务器MAC编号:{9};登录页Url:{10}", regInfo.CustId, regInfo.CustName, regInfo.BusinessType, regInfo.ResellerId, regInfo.DbSrvName, regInfo.DbInstanceName, regInfo.DbName, regInfo.DBVersion, regInfo.HardDiskCode, regInfo.MacCode, regInfo.LoginPageUrl), "上传安装记录出现异常", ex);
                // Unlike most helpers in this class, the exception is rethrown after logging, so
                // the caller sees the failure.
                throw ex;
            }
        }

        /// <summary>
        /// 获取所有WCF URL地址
        /// </summary>
        /// <returns></returns>
        protected System.Collections.Generic.List<UrlAddr> GetAllUrlAddrs_Base()
        {
            try
            {
                var urlAddrService = new UrlAddrService();
                // The always-true filter "1=1" returns every row. Null is returned only on an
                // exception, so it can be told apart from an empty list.
                var lst = urlAddrService.GetUrlAddrsByWhere("1=1");

                return lst;
            }
            catch (Exception err)
            {
                LogRecorder.AddExceptionRec("BraroMex", "GetAllUrlAddrs", "", "查询所有WCF访问地址列表出现异常出现异常", err);
                return null;
            }
        }

        /// <summary>
        /// 添加注册验证记略
        /// </summary>
        /// <param name="validationRec"></param>
        protected void AddValidationRec(ValidationRec validationRec)
        {
            // A null record is ignored without logging anything.
            if (validationRec == null)
            {
                return;
            }
            try
            {
                // ValidationDate and OperDate are both set to the same local time, overwriting any
                // values the caller supplied.
                validationRec.ValidationDate = validationRec.OperDate = System.DateTime.Now;
                ValidationRecService validationRecSrv = new ValidationRecService();
                validationRecSrv.Insert(validationRec);
            }
            catch (Exception ex)
            {
                // Insert failures are logged and swallowed, so the caller gets no sign that the
                // record was not saved.
                LogRecorder.AddExceptionRec("BraroMex", "AddValidationRec", string.Format("客户ID：{0};IDC端授权硬件编码：{1};根据各硬件信息合成的硬件编码：{2};校验时间:{3};校验是否有效：{4}", validationRec.CustId, validationRec.HardwareCodeOnIDCServer, validationRec.HarewareCodeOnClientSrv, DateTime.Now, validationRec.IsValid), "添加在线校验记录出现异常", ex);
            }
        }

        /// <summary>
        /// 更新客户服务器信息
        /// </summary>
        /// <param name="custValidationInfo"></param>
        protected void UpdateCustSrvInfo(CustValidationInfo custValidationInfo)
        {
            // A null argument returns without doing anything, so only a non-null record reaches
            // the update.
            if (custValidationInfo == null)
            {
                return;
            }
            try
            {
                CustValidationInfoService svr = new CustValidationInfoService();

                Hashtable ht = new Hashtable();
                ht.Add("DBInstanceName", BaseUtil.VarToStr(custValidationInfo.DBInstanceName));
                ht.Add("DBName", BaseUtil.VarToStr(custValidationInfo.DBName));
                ht.Add("DBSrvName", BaseUtil.VarToStr(custValidationInfo.DBSrvName));
                ht.Add("DBVersion", BaseUtil.VarToStr(custValidationInfo.DBVersion));
                ht.Add("HardDiskCode", BaseUtil.VarToStr(custValidationInfo.HardDiskCode));
                ht.Add("MACAddr", BaseUtil.VarToStr(custValidationInfo.MACAddr));
                // Every server-info update also resets IgnoreOnValidationError to "0".
                ht.Add("IgnoreOnValidationError", "0");
                svr.UpdateByPk(custValidationInfo.CustId, ht);
            }
            catch (Exception ex)
            {
                LogRecorder.AddExceptionRec("BraroMex", "UpdateCustSrvInfo", string.Format("客户ID：{0};", custValidationInfo.CustId), "更新客户软硬件注册信息出现异常", ex);
                // The exception is rethrown after logging, so callers must handle update failures.
                throw ex;
            }
        }

        /// <summary>
        /// Loads SN objects for CustValidationInfo rows that match the database name, server name,
        /// disk code and product id, then filters the rows in memory by MAC. There is no try/catch
        /// here, so query errors reach the caller. The result is never null; when nothing matches,
        /// the list is empty.
        /// </summary>
        protected System.Collections.Generic.List<SN> LoadSn(string dbName, string dbSrvName, string hardDiskCode, string macCode, string productId)
        {
            System.Collections.Generic.List<SN> snList = new System.Collections.Generic.List<SN>();
            // Aliases rename table columns to the names the SN-building code reads, such as
            // CustStatus, ContacterName and DBSrvMachineName. CoreDllHashCode, ProdType,
            // ReSellerMobileNum and KMCallBackResult are filled with fixed values, because they
            // are not taken from the table.
            string querySql = string.Format(@"select cvi.*, cvi.Status CustStatus,cvi.Contacter ContacterName,cvi.DBSrvName DBSrvMachineName,
		                                        cvi.InstallDate SoftwareInstallDate,'' CoreDllHashCode,
		                                        0 ProdType,cvi.AuthType ProdAuthType,dbo.Sys_Fn_Get_ResellerName(cvi.ResellerId) ReSellerName,
		                                        '-' ReSellerMobileNum,'2' KMCallBackResult
		                                        from CustValidationInfo cvi where cvi.DBName={0} and cvi.DBSrvName={1} and cvi.HardDiskCode={2} and cvi.ProductId={3}", SqlUtil.GetSQLValue(dbName), SqlUtil.GetSQLValue(dbSrvName), SqlUtil.GetSQLValue(hardDiskCode), SqlUtil.GetSQLValue(productId));
            DbOpr dbOpr = new DbOpr();
            DataSet ds = dbOpr.GetDateSetByText(querySql);
            dbOpr.Clear();

            // Splits the semicolon-separated MAC list and drops empty entries; for example,
            // "AA;BB;" gives ["AA","BB"]. An input with no codes leaves the list empty, so no rows
            // are selected. macCode must not be null.
            var macCodeList = macCode.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries).ToList();

            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                var drList = new System.Collections.Generic.List<DataRow>();
                foreach (var mac in macCodeList)
                {
                    // Keeps each row whose trimmed MACAddr contains a code as a substring. A row
                    // that contains several of the codes is added once for each match.
                    drList.AddRange(ds.Tables[0].Rows.Cast<DataRow>().Where(x => x["MACAddr"].ToString().Trim().Contains(mac)).ToList());
                }

                drList = drList.Where((x, i) => drList.FindIndex(z => z["CustId"] == x["CustId"]) == i).ToList();

                foreach (DataRow dr in drList)
                {
                    DateTime lastOnlineValidationDate = Quanerel.Core.BaseUtil.VarToDate(dr["LastOnlineValidateDate"]);
                    string productId2 = Quanerel.Core.BaseUtil.VarToStr(dr["ProductId"]);
                    string prodType = Quanerel.Core.BaseUtil.VarToStr(dr["ProdType"]);
                    string authType = Quanerel.Core.BaseUtil.VarToStr(dr["AuthType"]);
                    string custid = Quanerel.Core.BaseUtil.VarToStr(dr["CustId"]);
                    string dbName2 = Quanerel.Core.BaseUtil.VarToStr(dr["DBName"]);
                    string dbInstanceName = Quanerel.Core.BaseUtil.VarToStr(dr["DBInstanceName"]);
                    DateTime softwareInstallDate = Quanerel.Core.BaseUtil.VarToDate(dr["SoftwareInstallDate"]);
                    DateTime firstLoginDate = Quanerel.Core.BaseUtil.VarToDate(dr["FirstLoginDate"]);
                    string custStatus = Quanerel.Core.BaseUtil.VarToStr(dr["CustStatus"]);
                    // Uses the same effective-expiry rule as GetCustSNInfo: the dealer date
                    // applies only for status "2" when it is set and is strictly earlier than
                    // ExpireDate.
                    DateTime expireDate = (custStatus == "2" && BaseUtil.VarToStr(dr["dealersAuthExpireDate"]) != "" && (BaseUtil.VarToDate(dr["ExpireDate"]) - BaseUtil.VarToDate(dr["dealersAuthExpireDate"])).TotalSeconds > 0) ? BaseUtil.VarToDate(dr["dealersAuthExpireDate"]) : BaseUtil.VarToDate(dr["ExpireDate"]);
                    string coreDllHashCode = Quanerel.Core.BaseUtil.VarToStr(dr["CoreDllHashCode"]);
                    string custName = Quanerel.Core.BaseUtil.VarToStr(dr["CustName"]);
                    string resellerId = Quanerel.Core.BaseUtil.VarToStr(dr["ReSellerId"]);
                    string resellerName = Quanerel.Core.BaseUtil.VarToStr(dr["ReSellerName"]);

                    string resellerMobileNum = Quanerel.Core.BaseUtil.VarToStr(dr["ReSellerMobileNum"]);
                    string contacter = Quanerel.Core.BaseUtil.VarToStr(dr["ContacterName"]);
                    string contacterMobileNum = Quanerel.Core.BaseUtil.VarToStr(dr["ContacterMobileNum"]);
                    string hardDiskCode2 = Quanerel.Core.BaseUtil.VarToStr(dr["HardDiskCode"]);
                    string mac = Quanerel.Core.BaseUtil.VarToStr(dr["MACAddr"]);
                    string maskLoginPref = Quanerel.Core.BaseUtil.VarToStr(dr["MaskLoginPref"]);
                    string serverInstanceName = Quanerel.Core.BaseUtil.VarToStr(dr["DBSrvMachineName"]);
                    string dbVersion = Quanerel.Core.BaseUtil.VarToStr(dr["DBVersion"]);
                    string kmCallBackResult = string.IsNullOrEmpty(Quanerel.Core.BaseUtil.VarToStr(dr["KMCallBackResult"])) ? "2" : Quanerel.Core.BaseUtil.VarToStr(dr["KMCallBackResult"]);
                    string eaToken = Guid.NewGuid().ToString();
                    string regExpiredDate = Quanerel.Core.BaseUtil.VarToStr(dr["RegExpireDate"]);
                    // AuthCount is taken as stored, so an empty value stays empty; there is no
                    // product-default fallback here.
                    string authCount = Quanerel.Core.BaseUtil.VarToStr(dr["AuthCount"]);
                    string ignoreOnValidationError = Quanerel.Core.BaseUtil.VarToStr(dr["IgnoreOnValidationError"]);
                    string newAuthCount = Quanerel.Core.BaseUtil.VarToStr(dr["NewAuthCount"]);
                    string authModuleIds = Quanerel.Core.BaseUtil.VarToStr(dr["AuthModuleIds"]);
                    string unionPayType = Quanerel.Core.BaseUtil.VarToStr(dr["UnionPayType"]);
                    string scmBindCustId = Quanerel.Core.BaseUtil.VarToStr(dr["SCMBindCustId"]);
                    // SLTAuthCount is converted to an int, unlike the other fields, which are
                    // passed to SN as strings or dates.
                    var sltAuthCount = BaseUtil.VarToInt(dr["SLTAuthCount"]);
                    snList.Add(new SN(lastOnlineValidationDate, productId2, prodType, authType, custid, dbName2,
                                  dbInstanceName, softwareInstallDate, firstLoginDate, custStatus,
                                  authCount, expireDate, coreDllHashCode, custName, resellerId, resellerName,
                                  resellerMobileNum, contacter, contacterMobileNum, hardDiskCode2, mac,
                                  maskLoginPref, serverInstanceName, dbVersion, kmCallBackResult, eaToken, regExpiredDate, ignoreOnValidationError, newAuthCount, authModuleIds, unionPayType, scmBindCustId, sltAuthCount));
                }
            }

            return snList;
        }
        #endregion

    }
}
