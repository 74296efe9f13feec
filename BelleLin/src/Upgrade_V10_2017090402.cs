using System;
using System.Linq;
using MiraRen;
using System.Data.SQLite;
using System.Data;

namespace BelleLin
{
    public class Upgrade_V10_2017090402 : UpgradeHelperSale
    {
        public override void UpgradePos(string version)
        {
            //SysLog表增加TransFlag
            string sql = "";
            string sql_check = "pragma table_info('SysLog');";
            DataSet ds = SQLiteHelper.ExecuteDataSet_Sale(sql_check, null);
            if (ds.Tables[0].Rows.Count > 0)
            {
                bool has = ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString() == "TransFlag") > 0;
                if (!has)
                {
                    // Existing log rows read 1 from the default, and the column remains nullable.
                    sql = "alter table SysLog add column TransFlag  varchar(1) DEFAULT 1;";
                    SQLiteHelper.ExecuteNonQuery_Sale(sql, null);
                }
            }
        }
    }
}
