/*
 * Decides, from the client database, whether licensing data may be generated automatically and
 * whether the customer has supplied basic registration details. The check first accepts a complete
 * local serial record together with a customer ID in the software authorization list. Failing
 * that, it fetches the serial from the remote service through ArchiveAgent, writes it back locally
 * and repeats the check. With no customer ID it relies on the local authorization analysis.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Net.NetworkInformation;
using Quanerel.Core;
using TellaVan.Model;

namespace BelneFen
{
    /// <summary>
    /// 数据库服务监视器
    /// </summary>
    public partial class DbSrvSpy
    {
        #region 定制相关
        /// <summary>
        /// 若数据库中未找到授权信息是否允许自动生成
        /// </summary>
        public bool BuildAuthWhileNotFound()
        {
            try
            {
                DataSet dsSysSetting = DbHelper.FillDataSet("SELECT Value FROM SysSetting where id='BuildAuthNotFound'");
                // True only when the query returns at least one row and one column and the first
                // value is "1"; an empty result or any database error gives false.
                return dsSysSetting.Tables.Count > 0 && dsSysSetting.Tables[0].Rows.Count > 0 && dsSysSetting.Tables[0].Columns.Count > 0 && BaseUtil.VarToStr(dsSysSetting.Tables[0].Rows[0][0]) == "1";
            }
            catch (Exception)
            { return false; }
        }

        /// <summary>
        /// 是否已填写客户分类等基本信息. true：已填写；false：未填写。
        /// </summary>
        /// <param name="errMsg">出错信息</param>
        /// <param name="regExpireDate">注册补填信息截止时间</param>
        /// <returns>true：已填写；false：未填写。</returns>
        public bool ValidateCustHasRegBasicInfo(ref string errMsg, DateTime? regExpireDate)
        {
            SysSN dbSN = GetSNOnClientDb();
            Dictionary<string, string> sysAuthListOnDb = GetAuthListOnClientDb();
            AuthListAnalysis authListAnalysis = new AuthListAnalysis(this.ConnString, GetAuthListOnClientDb()); ;
            string custIdOnSysSoftWareAuth = authListAnalysis.GetCustIdInSysSoftWareAuth();

            // A serial with a non-negative EncryIndex and a non-empty ID, together with a customer
            // ID in the authorization list, counts as complete registration.
            if (dbSN != null && dbSN.EncryIndex >= 0 && !StrUtil.IsEmpty(dbSN.ID) && !StrUtil.IsEmpty(custIdOnSysSoftWareAuth))
            {
                return true;
            }

            if (!StrUtil.IsEmpty(custIdOnSysSoftWareAuth))
            {//有CustId可获取SN信息更新客户本地授权
                try
                {
                    // GetCustSN already logs its own exceptions and returns null, so a null here
                    // covers both an unmatched customer and a failed remote call.
                    SN custSN = new ArchiveAgent().GetCustSN(custIdOnSysSoftWareAuth);
                    if (custSN != null)
                    {
                        SetSysSoftwareAuthListFromSn(custSN, false);
                        // Once the fetched serial is written locally, the check runs again so the
                        // result is judged against the updated data.
                        return ValidateCustHasRegBasicInfo(ref errMsg, regExpireDate);
                    }
                    else
                    {
                        errMsg = "科脉IDC上未找到匹配的客户信息。";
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
            {//无CustId优先使用本地授权
                // Without a customer ID the local analysis decides: NeedToCustSvc fails with no
                // message, NeedToFillDeadline fails with a message, and every other result passes.
                TelVisitingResult result =
                    authListAnalysis.GetTelVisitingResult();
                if (result == TelVisitingResult.NeedToCustSvc)
                {
                    return false;
                }
                else if (result == TelVisitingResult.NeedToFillDeadline)
                {
                    // The deadline is shown as year-month-day; when regExpireDate is null that
                    // part of the message is left empty.
                    string deadlineText = regExpireDate.HasValue ? string.Format("于（{0}）之前", regExpireDate.Value.ToString("yyyy-MM-dd")) : "";
                    errMsg = string.Format("您此前提交的基本信息有误，请{0}重新填写。", deadlineText);
                    return false;
                }
                return true;
            }
        }
        #endregion
        #region 成员变量
        public static bool IsInsertSn = true, IsOftenGetSn = false;//是否允许修改客户库中的SN

        /// <summary>
        /// Static, so the cached serial record and the two column-name data sets below are shared
        /// by every DbSrvSpy instance in the process.
        /// </summary>
        private static SysSN sn = null;
        private static DataSet dsEncrySnColName = null;
        private static DataSet dsEncryKeyColName = null;

        /// <summary>
        /// 默认数据库连接字符串
        /// </summary>
        public static string DefaultConnString = "";

        /// <summary>
        /// Maps a string key to a DateTime; being static, it is shared by all instances for the
        /// life of the process.
        /// </summary>
        private static Dictionary<string, DateTime> DictBulletinContent = new Dictionary<string, DateTime>();
        #endregion
    }
}
