/*
 * Builds a one-line version summary for a product from all of its ProductVersion rows, read with
 * the highest VersionNo first. Only the first row supplies the version number. The force-update
 * flag and side-display flag each become 1 if any row has 1. The result is "version,force,side".
 * It stays empty only when the table or its rows are null.
 */
using System;
using System.Linq;
using System.Data;

using MireLio.Common;
using ElleRio;
using Quanerel.Core;
using MireLio.BLL.Sys ;


namespace MireLio.BLL.Upgrade
{
    /// <summary>
    /// 升级服务
    /// </summary>
    public class UpgradeServ : BaseServ
    {
        /// <summary>
        /// 获取产品的当前版本号
        /// </summary>
        /// <param name="productId">产品编号</param>
        /// <returns>"版本号,是否强制升级,是否侧边栏显示"，空字符串表示没有</returns>
        public static string GetProductVersion(string productId)
        {
            string no = "";
            try
            {
                // Sorting in descending order makes the first row the highest VersionNo, which the
                // loop relies on.
                string sql = "select ProductId, VersionNo,ForceUpdateFlag,SideFlag from ProductVersion where ProductId=" + SqlUtil.GetSQLValue(productId)
                    +" order by VersionNo desc ";
                DataTable dt = BaseServ.CityDb("").GetTable(sql);
                if (dt != null && dt.Rows != null)
                {
                    //版本号
                    string curVesion = "";
                    //是否强制升级
                    string forceUpdateFlag = "0";
                    //是否侧边栏显示
                    string sideFlag = "0";
                    int k = 0; //记录行数
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Only the first row sets the version.
                        if (k == 0)
                        {
                            curVesion = BaseUtil.VarToStr(dr["VersionNo"]);
                        }

                        //只要有1个版本是1，就强制升级
                        if (BaseUtil.VarToStr(dr["ForceUpdateFlag"]) == "1")
                        {
                            forceUpdateFlag = "1";
                        }

                        //只要有1个版本是1，就是侧边栏显示
                        if (BaseUtil.VarToStr(dr["SideFlag"]) == "1")
                        {
                            sideFlag = "1";
                        }

                        k++;
                    }
                    // For example, rows 2.1 (0,0) and 2.0 (1,0) give "2.1,1,0". A product with no
                    // rows gives ",0,0".
                    no = curVesion + "," + forceUpdateFlag+ "," + sideFlag;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return no;
        }
    }
}
