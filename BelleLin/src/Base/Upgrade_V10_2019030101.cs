/*
 * Adds a nullable HideCostPriceFlag char(1) column to Operator when Operator exists without it,
 * then calls the base upgrade with the same version.
 */
using System;
using System.Linq;
using MiraRen;
using System.Data;
using System.Data.SQLite;

namespace BelleLin.Base
{
    /// <summary>
    /// 员工隐藏成本价             
    /// </summary>
    public class Upgrade_V10_2019030101 : UpgradeHelperBase
    {
        /// <summary>
        /// 站员工隐藏成本价
        /// </summary>
        /// <param name="version"></param>
        public override void UpgradePos(string version)
        {
            string isHave = string.Empty;
            DataSet ds = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('Operator');");
            if (ds.Tables[0].Rows.Count > 0)
            {
                if (ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "HideCostPriceFlag".ToLower()) <= 0)
                {
                    // No default is declared, so operators already stored read NULL in this
                    // column.
                    SQLiteHelper.ExecuteNonQuery_Base(" alter table Operator add column HideCostPriceFlag char(1) null; ");
                }
            }
            base.UpgradePos(version);
        }
    }
}
