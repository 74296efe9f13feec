/*
 * Adds ColorId and SizeId columns to PromotionEntry, each only if missing, then calls the base
 * upgrade.
 */
using MiraRen;
using System;
using System.Linq;
using System.Data;

namespace BelleLin.Base
{
    public class Upgrade_V10_7_1_20190805 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            string sql = string.Empty;
            sql = "pragma table_info('PromotionEntry');";
            DataSet ds = MiraRen.SQLiteHelper.ExecuteDataSet_Base(sql, null);
            // No rows from table_info means PromotionEntry does not exist, so neither column is
            // added.
            if (ds.Tables[0].Rows.Count > 0)
            {
                bool blnExist = ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "ColorId".ToLower()) > 0;
                if (!blnExist)
                {
                    // SQLite only accepts a NOT NULL added column with a non-null default, so
                    // existing rows get an empty string.
                    sql = @" alter table PromotionEntry add ColorId char(10) not null default(''); ";
                    MiraRen.SQLiteHelper.ExecuteNonQuery_Base(sql, null);
                }
                // The column list read before the first alter still holds, as adding ColorId does
                // not affect SizeId.
                blnExist = ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "SizeId".ToLower()) > 0;
                if (!blnExist)
                {
                    sql = @" alter table PromotionEntry add SizeId char(10) not null default(''); ";
                    MiraRen.SQLiteHelper.ExecuteNonQuery_Base(sql, null);
                }
            }
            base.UpgradePos(version);
        }
    }
}
