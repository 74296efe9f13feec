/*
 * Adds a RoundFlag column to Payment when the table exists and lacks it, then calls the base
 * upgrade.
 */
using MiraRen;
using System;
using System.Linq;
using System.Data;

namespace BelleLin.Base
{
    public class Upgrade_V10_8_1_20190917 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            string sql = string.Empty;
            sql = "pragma table_info('Payment');";
            DataSet ds = MiraRen.SQLiteHelper.ExecuteDataSet_Base(sql, null);
            if (ds.Tables[0].Rows.Count > 0)
            {
                bool blnExist = ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "RoundFlag".ToLower()) > 0;
                if (!blnExist)
                {
                    // The NOT NULL default of '1' fills RoundFlag on every existing payment row,
                    // which SQLite requires for a NOT NULL added column.
                    sql = @" alter table Payment add column RoundFlag char(1) not null default('1') ; ";
                    MiraRen.SQLiteHelper.ExecuteNonQuery_Base(sql, null);
                }
            }
            base.UpgradePos(version);
        }
    }
}
