/*
 * Adds a ReturnDeposit varchar(1) column to VipRecharge in the sale database when the table exists
 * and lacks that column. Each column name is lower-cased before the check, so any spelling of
 * returndeposit counts as present.
 */
using System;
using System.Linq;
using MiraRen;
using System.Data;

namespace BelleLin
{
    public class Upgrade_V10_2016112301 : UpgradeHelperSale
    {
        public override void UpgradePos(string version)
        {
            var dataSet = SQLiteHelper.ExecuteDataSet_Sale(@"pragma table_info('VipRecharge');");
            if (dataSet.Tables[0].Rows.Count > 0)
            {
                //判断是否存在(ReturnDeposit)
                if (dataSet.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "returndeposit") <= 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Sale(@"  alter table VipRecharge add ReturnDeposit varchar(1) ;  ");
                }
            }
        }
    }
}
