/*
 * Adds a nullable UnionPayFlag varchar(1) column to Branch when Branch exists without it, then
 * calls the base upgrade.
 */
using MiraRen;
using System;
using System.Linq;
using System.Data;
using System.Data.SQLite;

namespace BelleLin.Base
{
    /// <summary>
    /// 银联插入标识
    /// </summary>
    public class Upgrade_V10_2019040801 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            string isHave = string.Empty;
            DataSet ds = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('Branch');");
            if (ds.Tables[0].Rows.Count > 0)
            {
                if (ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "UnionPayFlag".ToLower()) <= 0)
                {
                    // No default is given, so existing branches read NULL in this column.
                    SQLiteHelper.ExecuteNonQuery_Base(" alter table Branch add column UnionPayFlag varchar(1); ");
                }
            }
            base.UpgradePos(version);
        }
    }
}
