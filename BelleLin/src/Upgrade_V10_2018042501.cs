/*
 * Adds a nullable DutyTime column to PayAndCheckAccountFlow unless the table's stored CREATE text
 * already contains DutyTime.
 */
using MiraRen;
using System;
using System.Linq;

namespace BelleLin
{
    /// <summary>
    /// BelleLin.Upgrade_V10_2018042501
    /// 数据对账表上传
    /// </summary>
    public class Upgrade_V10_2018042501 : UpgradeHelperSale
    {
        /// <summary>
        /// BelleLin.Upgrade_V10_2018042501.UpgradePos(String version)
        /// 执行pos 的 sql 语句
        /// </summary>
        /// <param name="version">程序版本号</param>
        public override void UpgradePos(string version)
        {
            // LIKE on sqlite_master.sql ignores ASCII case, so 'dutytime' also counts. An absent
            // table gives 0 rows and reaches the ALTER.
            if (SQLiteHelper.ExecuteDataSet_Sale(@"select * from sqlite_master where name='PayAndCheckAccountFlow' and sql like '%DutyTime%';").Tables[0].Rows.Count == 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale(@"alter table PayAndCheckAccountFlow add DutyTime varchar(10) null");
            }
        }
    }
}
