/*
 * Adds a JointBusinessPoint column to PromotionEntry in the _Base database when table_info shows
 * it is missing. The override ends without calling base.UpgradePos.
 */
namespace BelleLin.Base
{
    using System;
    using System.Data;
    using System.Linq;
    using MiraRen;

    internal class Upgrade_V20_2022021601 : UpgradeHelperBase
    {
        /// <summary>
        /// Pos前台数据库升级操作
        /// </summary>
        public override void UpgradePos(string version)
        {
            // No rows means PromotionEntry does not exist, and nothing is changed.
            DataSet dataset = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('PromotionEntry');");
            if (dataset.Tables[0].Rows.Count > 0)
            {
                // Count is 1 when the column exists in any letter case, else 0.
                int count = (from t in dataset.Tables[0].Rows.Cast<DataRow>()
                             where t["name"].ToString().ToLower() == "JointBusinessPoint".ToLower()
                             select t).Count();

                if (count == 0)
                {
                    // Existing rows get NULL in the new column.
                    SQLiteHelper.ExecuteNonQuery_Base("alter table PromotionEntry add column JointBusinessPoint varchar(20);");
                }
            }

        }

    }
}
