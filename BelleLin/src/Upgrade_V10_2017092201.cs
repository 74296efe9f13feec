/*
 * Adds a GiftBeginValidDays varchar(10) column to the promotion table in the base database if it
 * is missing, then runs the base upgrade.
 */
using System;
using System.Data;
using System.Linq;
using MiraRen;

namespace BelleLin
{
    class Upgrade_V10_2017092201 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            string strSql = string.Empty;
            //赠送券字段

            strSql = "pragma table_info('promotion');";
            var dsPromotion = SQLiteHelper.ExecuteDataSet_Base(strSql);
            if (dsPromotion.Tables[0].Rows.Count > 0)
            {
                // Both sides are lowercased, so a column spelled in any case counts as present, in
                // line with SQLite's case-insensitive column names.
                bool blnResul = dsPromotion.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "GiftBeginValidDays".ToLower()) > 0;
                if (!blnResul)
                {
                    strSql = @"  alter table promotion add GiftBeginValidDays varchar(10) ;";
                    SQLiteHelper.ExecuteNonQuery_Base(strSql);
                }
            }
            base.UpgradePos(version);
        }
    }
}
