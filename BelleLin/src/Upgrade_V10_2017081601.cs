/*
 * Adds PurchaseUnitFactor to the item table in the base database. In the same run that adds the
 * column, and only then, it resets the item row of ts_t_transtype_info. Because the reset is tied
 * to the column add, later reruns leave that row's progress untouched.
 */
using System;
using System.Linq;
using MiraRen;
using System.Data.SQLite;
using System.Data;

namespace BelleLin
{
    public class Upgrade_V10_2017081601 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            //商品表添加进货单位换算系数
            string sql = "";
            string sql_check = "pragma table_info('item');";
            DataSet ds = SQLiteHelper.ExecuteDataSet_Base(sql_check, null);
            if (ds.Tables[0].Rows.Count > 0)
            {
                bool has = ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "purchaseunitfactor") > 0;
                if (!has)
                {
                    // Existing items read 1.00. NOT NULL is accepted because the default is
                    // non-null.
                    sql = @"  alter table item add PurchaseUnitFactor decimal(12,2) not null default(1.00) ;  ";
                    SQLiteHelper.ExecuteNonQuery_Base(sql, null);

                    //因为有更改商品表，需要变更ts_t_transtype_info中商品信息maxflowid调整为-1进行全量上传
                    sql = @"  update ts_t_transtype_info set maxflowid=-1 where trim(name)='商品信息' and trim(funname) =='ItemEntity' ;  ";
                    SQLiteHelper.ExecuteNonQuery_Base(sql, null);
                }
            }
        }
    }
}
