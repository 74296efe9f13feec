/*
 * Adds a PosKitchenPrint char(1) column to ItemCls when the table exists without it, then calls
 * the base class's UpgradePos; running it again does nothing further.
 */
using MiraRen;
using System.Data;
using System.Linq;

namespace BelleLin.Base
{
    /// <summary>
    /// 零售基地库升级到10_2017122501
    /// </summary>
    internal class Upgrade_V10_2017122501 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            var sql = string.Empty;
            //类别表ItemCls新增字段PosKitchenPrint
            sql = "pragma table_info('ItemCls');";
            DataSet Field = SQLiteHelper.ExecuteDataSet_Base(sql);
            if (Field.Tables[0].Rows.Count > 0)
            {
                // The match ignores letter case because both sides are lowercased.
                var isPosKitchenPrint = Field.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "PosKitchenPrint".ToLower()) > 0;
                if (!isPosKitchenPrint)
                {
                    // No default is given, so existing rows read the new column as NULL.
                    sql = "  alter table ItemCls add PosKitchenPrint char(1) ;";
                    SQLiteHelper.ExecuteNonQuery_Base(sql);
                }
            }
            base.UpgradePos(version);

        }
    }
}
