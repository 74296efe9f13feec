/*
 * Reads one setting's Value from the SysSetting table of the database chosen by custId, doubling
 * single quotes in the Id before it is placed in the query.
 */
using System;
using System.Data;

using Quanerel.Core;

using MireLio.Common;
using ElleRio;


namespace MireLio.BLL.Sys
{
    /// <summary>
    /// 系统设置服务
    /// </summary>
    public class SysSettingServ : BaseServ
    {

        /// <summary>
        /// 根据ID取值
        /// </summary>
        /// <param name="id">设置ID</param>
        /// <returns>设置值，如果为NULL表示无此设置</returns>
        public static string GetValueById(string id, string custId = "")
        {
            string sql = string.Format("SELECT Value FROM SysSetting WHERE Id = '{0}'", id == null ? null : id.Replace("'", "''"));
            DataRow dr = BaseServ.CityDb(custId).GetRow(sql);
            if (dr == null)
            {
                // A null return means no matching row, which callers can tell apart from a stored
                // empty value.
                return null;

            }
            // ToString turns a database NULL into an empty string.
            return dr["Value"].ToString();
        }
    }
}
