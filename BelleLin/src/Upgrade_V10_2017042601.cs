/*
 * Adds a PurchasePrice numeric(12,4) column to the base database's Item table when the table
 * exists without it. In that same case it sets maxflowid to -1 on the ts_t_transtype_info row for
 * ItemEntity.
 */
using MiraRen;
using System;
using System.Linq;
using System.Data.SQLite;
using System.Data;
namespace BelleLin
{
    public class Upgrade_V10_2017042601 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            DataSet sqlDS = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('Item');");
            if (sqlDS.Tables[0].Rows.Count > 0)
            {

                //检查商品主档是否有进货价列
                if (sqlDS.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "PurchasePrice".ToLower()) <= 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Base("alter table Item add column PurchasePrice numeric(12,4)");
                    // This runs only together with the column add, so a database that already has
                    // PurchasePrice keeps its maxflowid.
                    SQLiteHelper.ExecuteNonQuery_Base("update ts_t_transtype_info set maxflowid=-1 where funname='ItemEntity'");
                }
            }
        }
    }
}
