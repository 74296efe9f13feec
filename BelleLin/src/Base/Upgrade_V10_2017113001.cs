/*
 * Adds a nullable int SortLevel column to ItemCls when the table exists and lacks it, then calls
 * the base class's UpgradePos.
 */
using MiraRen;
using System.Data;
using System.Linq;

namespace BelleLin.Base
{
    /// <summary>
    /// 零售基地库升级到10_2017113001
    /// </summary>
    public class Upgrade_V10_2017113001 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            var sql = string.Empty;
            //新增类别表ItemCls，字段SortLevel
            sql = "pragma table_info('ItemCls');";
            DataSet Field = SQLiteHelper.ExecuteDataSet_Base(sql);
            if (Field.Tables[0].Rows.Count > 0)
            {
                // Names are lowercased on both sides, so a column stored as sortlevel also counts
                // as present.
                var isSortLevel = Field.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "SortLevel".ToLower()) > 0;
                if (!isSortLevel)
                {
                    sql = "  alter table ItemCls add SortLevel int null ;";
                    SQLiteHelper.ExecuteNonQuery_Base(sql);
                }
            }
            base.UpgradePos(version);

        }
    }
}
