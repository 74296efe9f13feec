/*
 * Adds DeliveryUnitFactor to Item in the base database when it is missing. Only in that case does
 * it also set the ItemEntity transfer row's maxflowid to -1.
 */
using System;
using System.Linq;
using MiraRen;
using System.Data;
namespace BelleLin
{
    class Upgrade_V10_2016110301 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            #region Item：DeliveryUnitFactor

            var dataSet = SQLiteHelper.ExecuteDataSet_Base(@"pragma table_info('Item');");
            if (dataSet.Tables[0].Rows.Count > 0)
            {
                //判断是否存在(DeliveryUnitFactor)
                if (dataSet.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "DeliveryUnitFactor".ToLower()) <= 0)
                {
                    var sql = @" alter table Item add DeliveryUnitFactor numeric(6,2) ;";

                    SQLiteHelper.ExecuteNonQuery_Base(sql);

                    // The reset runs after the alter and only when the column was just added. A
                    // rerun on an upgraded database therefore leaves maxflowid as it is.
                    SQLiteHelper.ExecuteNonQuery_Base("update ts_t_transtype_info set maxflowid=-1 where funname='ItemEntity'");
                }
            }

            #endregion

        }
    }
}
