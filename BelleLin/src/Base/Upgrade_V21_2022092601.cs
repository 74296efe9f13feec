/*
 * Adds EncryptSmallChange and SmallChange columns to the Vip table in the _Base database, each
 * only if table_info shows it absent. Both checks read one column list fetched before any change.
 * The override ends without calling base.UpgradePos.
 */
namespace BelleLin.Base
{
    using System;
    using System.Data;
    using System.Linq;
    using MiraRen;

    public class Upgrade_V21_2022092601 : UpgradeHelperBase
    {
        /// <summary>
        /// Pos前台数据库升级操作
        /// </summary>
        public override void UpgradePos(string version)
        {
            // Zero rows means Vip does not exist, so neither column is added.
            DataSet dataset = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('Vip');");
            if (dataset.Tables[0].Rows.Count > 0)
            {
                var count = (from t in dataset.Tables[0].Rows.Cast<DataRow>()
                             where t["name"].ToString().ToLower() == "EncryptSmallChange".ToLower()
                             select t).Count();

                if (count == 0)
                {
                    // The new column is NULL in every existing member row.
                    SQLiteHelper.ExecuteDataSet_Base("  ALTER TABLE Vip ADD column EncryptSmallChange  VARCHAR(100) NULL ");
                }

                // The dataset was read before the ALTER above, so this check is unaffected by it
                // and tests SmallChange on its own.
                var countmall = (from t in dataset.Tables[0].Rows.Cast<DataRow>()
                                 where t["name"].ToString().ToLower() == "SmallChange".ToLower()
                                 select t).Count();

                if (countmall == 0)
                {
                    // numeric(14,2) gives the column SQLite numeric affinity, and existing rows
                    // hold NULL.
                    SQLiteHelper.ExecuteDataSet_Base("  ALTER TABLE Vip ADD column SmallChange  numeric(14,2) NULL ");
                }
            }
        }
    }
}
