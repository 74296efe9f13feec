/*
 * Adds a nullable UnitDiscountAmt column to RetailEntry in the sale database when it is missing,
 * then runs the UpgradeHelperSale version of UpgradePos.
 */
using System.Data;
using System.Data.SQLite;
using System.Linq;
using MiraRen;

namespace BelleLin.Sales
{
    class Upgrade_V10_22_2_20220430 : UpgradeHelperSale
    {
        public override void UpgradePos(string version)
        {
            // 增加销售单据明细金额
            var sql = "pragma table_info('RetailEntry');";
            var dataSet = SQLiteHelper.ExecuteDataSet_Sale(sql, null);
            if (dataSet.Tables[0].Rows.Count > 0)
            {
                bool has = dataSet.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString() == "UnitDiscountAmt") > 0;
                if (!has)
                {
                    sql = "alter table RetailEntry add column UnitDiscountAmt numeric(14,2) null;";
                    SQLiteHelper.ExecuteNonQuery_Sale(sql, null);
                }
            }
            // This call runs after the column step whether or not the column was added, and it
            // also runs when RetailEntry does not exist.
            base.UpgradePos(version);
        }
    }
}
