/*
 * Adds a GiftBeginValidDays numeric(16,0) column to RechargeSchemeManage in the base database if
 * it is missing, then runs the base upgrade.
 */
using System;
using System.Data;
using System.Linq;
using MiraRen;

namespace BelleLin
{
   public class Upgrade_V10_2017102101 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            string strSql = string.Empty;
            //赠送券生间天数字段
            strSql = "pragma table_info('RechargeSchemeManage');";
            var dsPromotion = SQLiteHelper.ExecuteDataSet_Base(strSql);
            if (dsPromotion.Tables[0].Rows.Count > 0)
            {
                // Lowercasing both names makes the match case-insensitive. Existing rows get NULL
                // in the new column.
                bool blnResul = dsPromotion.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "GiftBeginValidDays".ToLower()) > 0;
                if (!blnResul)
                {
                    strSql = @"  alter table RechargeSchemeManage add GiftBeginValidDays numeric(16,0) ;";
                    SQLiteHelper.ExecuteNonQuery_Base(strSql);
                }
            }
            base.UpgradePos(version);
        }
    }
}
