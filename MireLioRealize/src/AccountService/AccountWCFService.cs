/*
 * Exposes account operations as WCF web endpoints, each accepting any HTTP method at a fixed URI
 * template and passing its arguments straight to the AccountServ business layer. The service keeps
 * no state, so calls may come in any order. Three of the methods log a failure with its arguments
 * and then rethrow it. GetUsersInfo instead flattens a DataTable into a delimited string and
 * swallows its errors.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Data;
using MireLio.Common;

namespace MireLio.Realize.AccountService
{
    /// <summary>
    /// Allowed means the service runs whether or not the host turns on ASP.NET compatibility mode.
    /// </summary>
    [System.ServiceModel.Activation.AspNetCompatibilityRequirements(RequirementsMode = System.ServiceModel.Activation.AspNetCompatibilityRequirementsMode.Allowed)]
    public class AccountWCFService : Contract.IAccountService.IAccountWCFService
    {
        /// <summary>
        /// 验证用户登陆
        /// </summary>
        /// <param name="Id">用户名</param>
        /// <param name="Password">密码</param>
        /// <param name="SerialId">机器序列号标识</param>
        /// <returns></returns>
        [WebInvoke(Method = "*", UriTemplate = "CheckUser")]
        public string CheckUser(string Id, string Password, string SerialId)
        {
            // Starts empty, but on success it holds exactly what the business layer returned.
            string sResult = "";
            try
            {
                sResult = BLL.Account.AccountServ.ListByUserId(Id, Password, SerialId);
            }
            catch (Exception ef)
            {
                // The password is logged as the literal "***" rather than its value, so the log
                // never holds the submitted password, while Id and SerialId are written as given.
                LogProvider.WriterLog(typeof(AccountWCFService), "CheckUser", 
                    string.Format("{0}={1},{2}={3},{4}={5}",
                        "Id", Id, "Password", "***", "SerialId", SerialId),
                    ef.Message, ef.StackTrace);
                // The exception is rethrown after logging, so the caller still sees the failure;
                // the log already keeps its message and stack trace.
                throw ef;
            }
            return sResult;
        }

        /// <summary>
        /// 更改用户登录密码
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="Password"></param>
        /// <returns></returns>
        [WebInvoke(Method = "*", UriTemplate = "UpdateUserPwd")]
        public string UpdateUserPwd(string Id, string Password)
        {
            string sResult = "";
            try
            {
                sResult = BLL.Account.AccountServ.UpdateUserPwd(Id, Password);
            }
            catch (Exception ef)
            {
                // Same masking rule as CheckUser: only the Id is logged verbatim.
                LogProvider.WriterLog(typeof(AccountWCFService), "UpdateUserPwd",
                    string.Format("{0}={1},{2}={3}",
                        "Id", Id, "Password", "***"),
                    ef.Message, ef.StackTrace);
                throw ef;
            }
            return sResult;
        }

        /// <summary>
        /// 获取服务器时间
        /// </summary>
        /// <returns></returns>
        [WebInvoke(Method = "*", UriTemplate = "GetServerTime")]
        public string GetServerTime()
        {
            string sResult = "";
            try
            {
                sResult = BLL.Account.AccountServ.GetServerTime();
            }
            catch (Exception ef)
            {
                // There are no parameters to record, so an empty string is passed in their place.
                LogProvider.WriterLog(typeof(AccountWCFService), "GetServerTime", "",
                    ef.Message, ef.StackTrace);
                throw ef;
            }
            return sResult;
        }

        /// <summary>
        /// 获取用户信息
        /// </summary>
        /// <param name="Id">用户名</param>
        /// <returns></returns>
        [WebInvoke(Method = "*", UriTemplate = "GetUsersInfo")]
        public string GetUsersInfo(string Id)
        {
            string sResult = "";

            try
            {
                DataTable dt = BLL.Account.AccountServ.GetUsersInfo(Id);
                // A null table or null Rows leaves the result empty rather than failing.
                if (dt != null && dt.Rows != null)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Each row adds "Name,Title,ValidDate;". Two rows give
                        // "N1,T1,V1;N2,T2,V2;", with a trailing semicolon.
                        sResult += Quanerel.Core.BaseUtil.VarToStr(dr["Name"]) + "," +
                                   Quanerel.Core.BaseUtil.VarToStr(dr["Title"]) + "," +
                                   Quanerel.Core.BaseUtil.VarToStr(dr["ValidDate"]) + ";";
                    }
                }
            }
            catch
            {
            }

            // Unlike the other methods, errors here are neither logged nor rethrown. The caller
            // gets whatever was appended before the failure, which may be empty.
            return sResult;
        }
    }
}
