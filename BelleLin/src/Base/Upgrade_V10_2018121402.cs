/*
 * Adds a GiftTicketClsId varchar(6) column to GiftTicketActivityEntry when the table exists
 * without it. The base UpgradePos is not called.
 */
using System;
using System.Linq;
using MiraRen;
using System.Data;

namespace BelleLin.Base
{
    /// <summary>
    /// 修复拉去销售资料时候，数据库表字段缺失的问题
    /// </summary>
    internal class Upgrade_V10_2018121402 : UpgradeHelperBase
    {
        /// <summary>
        /// 更新逻辑
        /// </summary>
        /// <param name="version"></param>
        public override void UpgradePos(string version)
        {
            string sql = "pragma table_info('GiftTicketActivityEntry');";
            DataSet Field = SQLiteHelper.ExecuteDataSet_Base(sql);
            if (Field.Tables[0].Rows.Count > 0)
            {
                // The name match is case-sensitive.
                var check = Field.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString() == "GiftTicketClsId") > 0;
                if (!check)
                {
                    // No default is given, so existing rows get NULL in the new column.
                    sql = "alter table GiftTicketActivityEntry add column GiftTicketClsId  varchar(6);";
                    SQLiteHelper.ExecuteNonQuery_Base(sql);
                }
            }
        }
    }
}
