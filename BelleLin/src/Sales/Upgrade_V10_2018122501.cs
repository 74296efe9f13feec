using MiraRen;
using System;
using System.Linq;
using System.Data.SQLite;
using System.Data;

namespace BelleLin.Sales
{
    internal class Upgrade_V10_2018122501 : UpgradeHelperSale
    {
        /// <summary>
        /// 销售表 增加 积分抵扣列
        /// </summary>
        /// <param name="version">版本号</param>
        public override void UpgradePos(string version)
        {
            DataSet sqlDS = SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('RetailEntry');");
            if (sqlDS.Tables[0].Rows.Count > 0)
            {
                if (sqlDS.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "Integral".ToLower()) <= 0)
                {
                    // SQLite refuses to add a NOT NULL column without a non-null default, so
                    // DEFAULT(0) is required; existing rows read 0.
                    SQLiteHelper.ExecuteNonQuery_Sale(@"  alter table RetailEntry  add  Integral int NOT NULL DEFAULT(0) ;  ");
                }
            }
        }

    }
}
