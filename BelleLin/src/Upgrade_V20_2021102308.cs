/*
 * Adds four varchar(50) columns to ZFBRetailEntry in the sale database when they are missing, and
 * leaves everything untouched if that table does not exist.
 */
using System;
using System.Linq;
using System.Data.SQLite;
using System.Data;
using MiraRen;

namespace BelleLin
{
    public class Upgrade_V20_2021102308 : UpgradeHelperSale
    {   
        public override void UpgradePos(string version)
        {
            // The column list is read once, and each check below searches its name column with
            // both sides lowercased. A column already present in any letter case, such as
            // ACK_TYPE, is not added again, so the step can be rerun.
            DataSet ds = SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('ZFBRetailEntry');");
            if (ds.Tables[0].Rows.Count > 0)
            {
                if (ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "act_xddstore_id".ToLower()) <= 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Sale("  alter table ZFBRetailEntry add act_xddstore_id  varchar(50) ;  ");
                }
                if (ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "ack_type".ToLower()) <= 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Sale("  alter table ZFBRetailEntry add ack_type  varchar(50) ;  ");
                }
                if (ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "pay_scene".ToLower()) <= 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Sale("  alter table ZFBRetailEntry add pay_scene  varchar(50) ;  ");
                }
                if (ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "brand_code".ToLower()) <= 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Sale("  alter table ZFBRetailEntry add brand_code varchar(50) ;  ");
                }
            }
        }
    }
}
