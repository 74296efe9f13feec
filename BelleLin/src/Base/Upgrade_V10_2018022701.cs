/*
 * Adds DisplayObsoleteFlag to Item when it is missing and, only in that case, sets maxflowid to -1
 * on the ItemEntity row of ts_t_transtype_info.
 */
using System;
using System.Linq;
using MiraRen;
using System.Data;

namespace BelleLin.Base
{
    public class Upgrade_V10_2018022701 : UpgradeHelperSale
    {
        public override void UpgradePos(string version)
        {

            var sql = "pragma table_info('Item');";
            DataSet Field = SQLiteHelper.ExecuteDataSet_Base(sql);
            if (Field.Tables[0].Rows.Count > 0)
            {
                var IsDisplayObsoleteFlag = Field.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString() == "DisplayObsoleteFlag") > 0;
                if (!IsDisplayObsoleteFlag)
                {
                    // The NOT NULL column needs the default so SQLite can fill existing rows.
                    sql = "alter table Item add column DisplayObsoleteFlag char(1) not null default(1.00);";
                    SQLiteHelper.ExecuteNonQuery_Base(sql);
                    // This reset sits inside the missing-column branch, so it happens once, on the
                    // run that adds the column.
                    sql = "  update ts_t_transtype_info set maxflowid=-1 where trim(name)='商品信息' and trim(funname) =='ItemEntity' ;  ";
                    SQLiteHelper.ExecuteNonQuery_Base(sql);
                }                
            }
        }
    }
}
