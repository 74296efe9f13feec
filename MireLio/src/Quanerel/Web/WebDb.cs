/*
 * Chooses and holds the database handle for each web request: InitApp registers WebDbProvider with
 * BaseServ once, BeginReq builds a DbOpr at the start of a request and parks it in
 * HttpContext.Items, and EndReq clears it at the end. The CityPlatForm app setting picks the path.
 * When it is off, the single ConnectionString setting is used. When it is on, a customer id from
 * the CustId request header, or a passed-in id, selects a per-customer connection string read from
 * the CustomerDb table of the decrypted main database. Those strings, and in GetCityDb whole DbOpr
 * instances, are cached in static dictionaries shared by all requests.
 */
using System;
using System.Web;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Data.SqlClient;
using Quanerel.Core;
using System.Configuration;
using ZalvoRa.Core;
using TellaVan.Model;
using BaseUtil = Quanerel.Core.BaseUtil;

namespace Quanerel.Web
{
    public class WebDbProvider : IDbProvider
    {
        #region IDbProvider 成员

        /// <summary>
        /// Returns null when BeginReq did not run, failed, or stored the instance under a customer
        /// id key instead of "DbOpr".
        /// </summary>
        public DbOpr GetDb()
        {
            return HttpContext.Current.Items["DbOpr"] as DbOpr;
        }

        #endregion
    }
    public class WebDb
    {
        public static string GetConnString(bool isChangeTsetDB = true)
        {
         
            string connString = ConfigurationManager.AppSettings["ConnectionString"];
            if (StrUtil.IsEmpty(connString))
                return "";
            HttpContext currContext = HttpContext.Current;
            // Without an HTTP context or session, as outside a request, an empty customer db name
            // is passed to ReplaceDbNameInConnStr.
            string custId = BaseUtil.VarToStr(currContext == null || currContext.Session == null ? "" : currContext.Session["CUST_DB_NAME"]);

            string newConnection = BaseUtil.ReplaceDbNameInConnStr(connString, custId);
            return ZalvoRa.Core.FileOperUtil.DecryConnString(newConnection, isChangeTsetDB);
        }
        /// <summary>
        /// Lazily created cache from customer id to connection string, used only by
        /// GetCityPlatFormWCFConnString; nothing here removes or refreshes entries.
        /// </summary>
        private static ConcurrentDictionary<string, string> custAndWCFDBConnString;
        /// <summary>
        /// 获取同城平台对应客户的wcf连接字符串
        /// </summary>
        /// <returns></returns>
        public static string GetCityPlatFormWCFConnString(string custId)
        {
            string connString = ConfigurationManager.AppSettings["ConnectionString"];
            // ToLower makes the comparison case-insensitive, so "True" also turns the city
            // platform on.
            bool IsCityPlatForm = BaseUtil.VarToStr(ConfigurationManager.AppSettings["CityPlatForm"]).ToLower() == "true";
            if (StrUtil.IsEmpty(connString) || !IsCityPlatForm)
                return "";
            //Db文件中取出连接字符串解密
            string wcfDbStr = TellaVan.Model.FileOperUtil.DecryConnString(connString, true);
            if (string.IsNullOrEmpty(custId))
                return wcfDbStr;
            else
            {
                if (custAndWCFDBConnString == null)
                {
                    custAndWCFDBConnString = new ConcurrentDictionary<string, string>();
                }
                // A cached string is returned without touching the database, including an empty
                // result, since values are stored without being checked.
                if (custAndWCFDBConnString.ContainsKey(custId))
                {
                    return custAndWCFDBConnString[custId];
                }
                SqlConnection conn = new SqlConnection(wcfDbStr); 
                //获得对应客户数据库连接
                string sql = "select ServerLinkStr from CustomerDb where custId=@custId";
                conn.Open();
                SqlCommand com = conn.CreateCommand();
                com.CommandText = sql;
                com.Parameters.AddWithValue("@custId", custId);
                string wcfCustDbStr = BaseUtil.VarToStr(com.ExecuteScalar());
                // SqlClient rejects the OLE DB Provider keyword, so it is stripped before the
                // string is cached or returned.
                wcfCustDbStr = wcfCustDbStr.Replace("Provider=SQLOLEDB.1;", "");
                conn.Close();
                custAndWCFDBConnString.TryAdd(custId, wcfCustDbStr);
                return wcfCustDbStr;
            }
        }
        public static string InitApp()
        {
            string RegInfo = null;
            // Must run before code asks BaseServ for a database, so that those calls resolve to
            // the per-request DbOpr; RegInfo is always null.
            BaseServ.DbProvider = new WebDbProvider();
            return RegInfo;
        }
        /// <summary>
        /// 增加connString参数, 内销单据计算发票体时要设置DbOpr
        /// </summary>
        public static void BeginReq(string connString="",string pcustId="")
        {
            // An explicit connString overrides the configured one, which is read here with
            // isChangeTsetDB set to false.
            string tconnString = connString == "" ? WebDb.GetConnString(false) : connString;
            string x_Kind=ConfigurationManager.AppSettings["Kind"];
            bool IsCityPlatForm = BaseUtil.VarToStr(ConfigurationManager.AppSettings["CityPlatForm"]).ToLower() == "true";
            //不使用同城平台
            try
            {
                // Any exception, such as GetCityWCFConnString throwing for a customer with no
                // stored connection string, is swallowed, leaving no DbOpr in Items for this
                // request.
                if (!IsCityPlatForm)
                {
                    string newConnection = BaseUtil.ReplaceDbNameInConnStr(tconnString, "");
                    HttpContext.Current.Items["DbOpr"] = new DbOpr(newConnection, x_Kind);
                }
                else
                {
                    //使用同城平台
                   //获得custId值并判断当前客户的数据库连接WCF连接串有没有保存
                    string custId = HttpContext.Current.Request.Headers["CustId"];
                    if (string.IsNullOrEmpty(custId))
                    {
                        custId = pcustId;
                    }
                    // tconnString plays no part in this branch; the DbOpr is stored under the
                    // customer id, or under "DbOpr" when no id was found.
                    string custWCFWStr = GetCityWCFConnString(custId);
                    HttpContext.Current.Items[string.IsNullOrEmpty(custId) ? "DbOpr" : custId] = new DbOpr(custWCFWStr, x_Kind);
                }
            }
            catch { }
        }

        /// <summary>
        /// 根据客户ID获取对应数据库实例对象
        /// </summary>
        /// <param name="custId"></param>
        /// <returns></returns>
        private static ConcurrentDictionary<string, string> CustIdAndConnStr = new ConcurrentDictionary<string, string>();
        /// <summary>
        /// One DbOpr per customer, reused across requests; _Lock serializes its creation and also
        /// guards inserts into CustIdAndConnStr.
        /// </summary>
        private static ConcurrentDictionary<string, DbOpr> CustIdAndDbOper = new ConcurrentDictionary<string, DbOpr>();
        private static object _Lock = new object();

        public static DbOpr GetCityDb(string custId)
        {
            string x_Kind = System.Configuration.ConfigurationSettings.AppSettings["Kind"];
            // Double-checked locking keeps the cached path lock-free, while the locked recheck
            // stops two threads from building two DbOpr for one customer. A null custId throws
            // ArgumentNullException, and if the string lookup throws, nothing is cached.
            if (!CustIdAndDbOper.ContainsKey(custId))
            {
                lock (_Lock)
                {
                    if (CustIdAndDbOper.ContainsKey(custId))
                    {
                        return CustIdAndDbOper[custId];
                    }
                    string custWCFWStr = GetCityWCFConnString(custId);
                    DbOpr dbOpr = new DbOpr(custWCFWStr, x_Kind);
                    CustIdAndDbOper.TryAdd(custId, dbOpr);
                }
            }
            return CustIdAndDbOper[custId];
        }

        /// <summary>
        /// 获取指定城市连接字符串
        /// </summary>
        /// <param name="custId"></param>
        /// <returns></returns>
        public static string GetCityWCFConnString(string custId)
        {
            string connString = ConfigurationManager.AppSettings["ConnectionString"];
            // This reader calls ToLower on the raw setting, unlike the others, so the CityPlatForm
            // key must be present.
            bool IsCityPlatForm = ConfigurationManager.AppSettings["CityPlatForm"].ToLower() == "true";
            if (StrUtil.IsEmpty(connString))
                return "";
            // For example, a decrypted "Provider=SQLOLEDB.1;Data Source=s;..." becomes "Data
            // Source=s;...".
            connString = TellaVan.Model.FileOperUtil.DecryConnString(connString, true).Replace("Provider=SQLOLEDB.1;", "");
            //当CustId为空且不使用同城平台时直接返回添加service端数据库字符串，否则正常登录后读取其他功能会出错
            if (!string.IsNullOrEmpty(connString) && string.IsNullOrEmpty(custId) && !IsCityPlatForm)
            {
                return connString;
            }
            if (CustIdAndConnStr == null)
            {
                CustIdAndConnStr = new ConcurrentDictionary<string, string>();
            }
            if (CustIdAndConnStr.ContainsKey(custId))
            {
                return CustIdAndConnStr[custId];
            }
            string custWCFWStr = connString;
            // The query runs outside the lock, so concurrent first calls for one customer may each
            // query; the locked recheck keeps the first stored value.
            SqlConnection conn = new SqlConnection(connString);
            //获得对应客户数据库连接
            string sql = "select ServerLinkStr from CustomerDb where custId=@custId";
            conn.Open();
            SqlCommand com = conn.CreateCommand();
            com.CommandText = sql;
            com.Parameters.AddWithValue("@custId", custId);
            custWCFWStr = BaseUtil.VarToStr(com.ExecuteScalar());
            custWCFWStr = custWCFWStr.Replace("Provider=SQLOLEDB.1;", "");
            conn.Close();
            // A missing or empty ServerLinkStr throws and is not cached, so the next call queries
            // again.
            if (string.IsNullOrEmpty(custWCFWStr))
            {
                throw new Exception("客户编码：" + custId + "不存在数据库连接字符串");
            }
            lock (_Lock)
            {
                if (CustIdAndConnStr.ContainsKey(custId))
                {
                    return CustIdAndConnStr[custId];
                }
                CustIdAndConnStr.TryAdd(custId, custWCFWStr);
                return custWCFWStr;
            }
        }
        public static void EndReq()
        {
            bool IsCityPlatForm = BaseUtil.VarToStr(ConfigurationManager.AppSettings["CityPlatForm"]).ToLower() == "true";

            try
            {
                if (!IsCityPlatForm)
                {
                    (HttpContext.Current.Items["DbOpr"] as DbOpr).Clear();
                }
                else
                {
                    // Only the header is read here, not a pcustId given to BeginReq; a missing
                    // entry makes Clear throw, and the empty catch swallows that.
                    string custId = HttpContext.Current.Request.Headers["CustId"];
                    (HttpContext.Current.Items[custId] as DbOpr).Clear();
                }
            }
            catch { }
            
        }
    }
}
