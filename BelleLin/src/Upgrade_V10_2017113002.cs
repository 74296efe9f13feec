/*
 * Adds a CashBoxFlag char(1) column to Payment in the base database, then sets the flag from each
 * row's Name and runs the base upgrade.
 */
using System;
using System.Data;
using System.Linq;
using MiraRen;

namespace BelleLin
{
    public class Upgrade_V10_2017113002 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            string strSql = string.Empty;
            //收款记录表添加字段
            strSql = "pragma table_info('Payment');";
            var dsPromotion = SQLiteHelper.ExecuteDataSet_Base(strSql);
            if (dsPromotion.Tables[0].Rows.Count > 0)
            {
                bool blnResul = dsPromotion.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "CashBoxFlag".ToLower()) > 0;
                if (!blnResul)
                {
                    strSql = @"  alter table Payment add CashBoxFlag char(1) ;";
                    SQLiteHelper.ExecuteNonQuery_Base(strSql);
                }
            }
            #region 以前的数据更新值
            strSql = string.Empty;
            // The column list is read again so that the check sees a column added just above.
            strSql = "pragma table_info('Payment');";
            var dsPromotion1 = SQLiteHelper.ExecuteDataSet_Base(strSql);
            if (dsPromotion1.Tables[0].Rows.Count > 0)
            {
                bool blnResul = dsPromotion1.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "CashBoxFlag".ToLower()) > 0;
                // This branch runs on every pass once the column exists, so both updates overwrite
                // any CashBoxFlag values set since the last pass.
                if (blnResul)
                {
                    //固定为直接付款现金、礼券、银行卡为钱箱的收款记录
                    strSql = "update Payment set CashBoxFlag = '1' where Name in('现金','礼券','银行卡')";
                    SQLiteHelper.ExecuteNonQuery_Base(strSql);
                    // A row whose Name is NULL matches neither IN nor NOT IN in SQL, so its
                    // CashBoxFlag stays as it was.
                    strSql = "update Payment set CashBoxFlag = '0' where Name not in('现金','礼券','银行卡')";
                    SQLiteHelper.ExecuteNonQuery_Base(strSql);
                }
            }
            #endregion
            base.UpgradePos(version);
        }
    }
}
