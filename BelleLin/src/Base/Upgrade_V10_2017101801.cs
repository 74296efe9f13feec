using System;
using System.Data;
using System.Linq;
using MiraRen;

namespace BelleLin.Base
{
    /// <summary>
    /// 零售基地库升级到
    /// </summary>
    public class Upgrade_V10_2017101801 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            //是否存在StockNegative,没有则添加

            var sql = "pragma table_info('ItemCls');";
            DataSet Field = SQLiteHelper.ExecuteDataSet_Base(sql);
            if (Field.Tables[0].Rows.Count > 0)
            {
                // Compared case-sensitively, unlike the lowercased checks in the other steps.
                var check4 = Field.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString() == "StockNegative") > 0;
                if (!check4)
                {
                    sql = "alter table ItemCls add column StockNegative char(1);";
                    SQLiteHelper.ExecuteNonQuery_Base(sql);
                }
            }
        }
    }
}
