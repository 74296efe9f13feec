/*
 * Adds VipBirthdayFlag to the Promotion table in the base database when no column of that name, in
 * any casing, is present.
 */
using System;
using System.Linq;
using MiraRen;
using System.Data.SQLite;
using System.Data;

namespace BelleLin
{
    public class Upgrade_V10_2017081501 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            //优惠表添加会员生日优惠启用标志位，0否 1生日月份可用 2生日当天可用 
            string sql = "";
            string sql_check = "pragma table_info('Promotion');";
            DataSet ds = SQLiteHelper.ExecuteDataSet_Base(sql_check, null);
            if (ds.Tables[0].Rows.Count > 0)
            {
                bool has = ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "vipbirthdayflag") > 0;
                if (!has)
                {
                    // SQLite fills existing rows from the default, so current promotions read 0.
                    // The column stays nullable for later inserts.
                    sql = "alter table Promotion add column VipBirthdayFlag  varchar(1) DEFAULT 0;";
                    SQLiteHelper.ExecuteNonQuery_Base(sql, null);
                }
            }  
        }
    }
}
