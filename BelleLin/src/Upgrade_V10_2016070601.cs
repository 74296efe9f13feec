/*
 * Adds a Deliverybranchid column to the retailentry table in the sale database, skipping the
 * change when the table is missing or already has the column.
 */
using MiraRen;
using System;
using System.Linq;
using System.Data;

namespace BelleLin
{
    public class Upgrade_V10_2016070601: UpgradeHelperSale
    {
        /// <summary>
        /// 更新门店
        /// </summary>
        public override void UpgradePos(string version)
        {
            // table_info returns one row per column and no rows for a table that does not exist,
            // so the outer test leaves an absent table untouched.
            DataSet ds = SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('retailentry');");
            if (ds.Tables[0].Rows.Count > 0)
            {
                // Both sides are lower-cased, so a column spelled DeliveryBranchId in any case
                // counts as present and blocks the alter.
                int sqlrecordcount = (from DataRow dr in ds.Tables[0].Rows where dr["name"].ToString().ToLower() == "Deliverybranchid".ToLower() select dr).Count();
                if (!(sqlrecordcount > 0))
                {
                    SQLiteHelper.ExecuteNonQuery_Sale("  alter table retailentry add Deliverybranchid varchar(20);  ");
                }
            }
        }
    }
}
