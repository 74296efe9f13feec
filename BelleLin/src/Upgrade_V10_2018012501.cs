using MiraRen;
using System;
using System.Linq;
using System.Data.SQLite;
using System.Data;
namespace BelleLin
{
    public class Upgrade_V10_2018012501 : UpgradeHelperBase
    {
        /// <summary>
        /// 支付方式增加是否弹钱箱属性
        /// </summary>
        /// <param name="version">版本号</param>
        public override void UpgradePos(string version)
        {
            DataSet sqlDS = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('Payment');");
            if (sqlDS.Tables[0].Rows.Count > 0)
            {
                if (sqlDS.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "OpenMoneyBox".ToLower()) <= 0)
                {
                    // not null requires a default when adding a column; '1' fills every existing
                    // payment row.
                    SQLiteHelper.ExecuteNonQuery_Base("alter table Payment add column OpenMoneyBox varchar(1) default '1' not null");
                }
            }
        }
    }
}
