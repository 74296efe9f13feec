/*
 * Gives services static access to a database: the Db property defers to a pluggable provider,
 * while CityDb builds and caches one DbOpr per customer ID. Connection strings come from app
 * settings, and their brace-wrapped fragments are decrypted by DecryptConnString. When a customer
 * ID is given or the CityPlatForm setting is "true", the decrypted string only serves to look up
 * that customer's own string in the CustomerDb table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Configuration;

namespace Quanerel.Core
{
    /// <summary>
    /// 新架构数据库访问段
    /// </summary>
    public class BaseServ
    {
        #region 兼容指令
        public static IDbProvider DbProvider;

        /// <summary>
        /// Resolves on every access, so DbProvider must be assigned before first use or this throws
        /// NullReferenceException.
        /// </summary>
        protected static DbOpr Db
        {
            get
            {
                return DbProvider.GetDb();
            }
        }
        #endregion

        #region 基础

        private static string GetCityWCFConnString(string custId)
        {
            string connstr = System.Configuration.ConfigurationManager.AppSettings["ConnectionString"];
            bool IsDecrypted = BaseUtil.VarToStr(System.Configuration.ConfigurationManager.AppSettings["CityPlatForm"]).ToLower() == "true";
            if (StrUtil.IsEmpty(connstr))
            {
                return "";
            }
            connstr = DecryptConnString(connstr).Replace("Provider=SQLOLEDB.1;", "");
            // Without a customer ID and with CityPlatForm not "true", the master string is the
            // result; otherwise it is used only for the CustomerDb lookup.
            if (!String.IsNullOrEmpty(connstr) && String.IsNullOrEmpty(custId) && !IsDecrypted)
            {
                return connstr;
            }
            SqlConnection conn = new SqlConnection(connstr);

            string sql = "select ServerLinkStr from CustomerDb where custId=@custId";

            conn.Open();
            SqlCommand com = conn.CreateCommand();
            com.CommandText = sql;
            com.Parameters.AddWithValue("@custId", custId ?? "");
            string constr = BaseUtil.VarToStr(com.ExecuteScalar()).Replace("Provider=SQLOLEDB.1;", "");
            conn.Close();
            // A missing row or an empty ServerLinkStr gives an empty string here, which is
            // rejected rather than cached.
            if (string.IsNullOrEmpty(constr))
            {
                throw new Exception("客户编码：" + custId + "不存在数据库连接字符串");
            }
            return constr;
        }

        private static Dictionary<string, DbOpr> CustIdAndDbOper = new Dictionary<string, DbOpr>();
        private static object _Lock = new object();

        /// <summary>
        /// 根据客户ID获取对应数据库实例对象
        /// </summary>
        public static DbOpr CityDb(string custId = "")
        {
            custId = custId ?? "";
            lock (_Lock)
            {
                // The lookup runs inside the lock, so each ID is resolved at most once even under
                // concurrent calls; if resolution throws, nothing is stored and the next call
                // retries.
                if (!CustIdAndDbOper.ContainsKey(custId))
                {
                    string x_Kind = ConfigurationManager.AppSettings["Kind"];
                    CustIdAndDbOper.Add(custId, new DbOpr(GetCityWCFConnString(custId), x_Kind));
                }
                return CustIdAndDbOper[custId];
            }
        }

        /// <summary>
        /// 解密加密在Web.config中的数据库连接字符串
        /// eg:"Data Source={加密串}Catalog={加密串}"
        /// </summary>
        /// <param name="connStr">加密的连接字符串</param>
        /// <returns>解密后的连接字符串</returns>
        public static string DecryptConnString(string connStr)
        {
            if (string.IsNullOrEmpty(connStr))
            {
                return "";
            }

            //用非贪婪模式匹配{}包含的加密片段
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("{[\\S]*?}");
            // Each match such as "{X}" has its braces stripped and is replaced by the decryption
            // of X; text outside braces passes through unchanged.
            connStr = regex.Replace(connStr, m => StreamUtil.Decrypt(m.Value.Substring(1, m.Value.Length - 2), "CHANGEME"));
            return connStr;
        }

        #endregion
    }
}
