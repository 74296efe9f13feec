/*
 * Adds StartTime and EndTime varchar(6) columns to PromotionEntry in the base database, each only
 * when it is missing, then runs the base class's UpgradePos. Both checks read the same table_info
 * result, which is taken before either alter.
 */
using MiraRen;
using System;
using System.Linq;
using System.Data;

namespace BelleLin
{
    public class Upgrade_V10_2018081601 : UpgradeHelperBase
    {
        /// <summary>
        /// 更新门店
        /// </summary>
        public override void UpgradePos(string version)
        {
            DataSet ds = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('PromotionEntry');");
            if (ds.Tables[0].Rows.Count > 0)
            {
                int sqlrecordcount = (from DataRow dr in ds.Tables[0].Rows where dr["name"].ToString().ToLower() == "StartTime".ToLower() select dr).Count();
                if (!(sqlrecordcount > 0))
                {
                    SQLiteHelper.ExecuteNonQuery_Base("  alter table PromotionEntry add StartTime varchar(6) ;");
                }
                // ds still holds the column list from before the StartTime alter, which does not
                // matter because this check looks only for EndTime.
                sqlrecordcount = (from DataRow dr in ds.Tables[0].Rows where dr["name"].ToString().ToLower() == "EndTime".ToLower() select dr).Count();
                if (!(sqlrecordcount > 0))
                {
                    SQLiteHelper.ExecuteNonQuery_Base("  alter table PromotionEntry add EndTime varchar(6) ;");
                }
            }
            // The base call runs even when PromotionEntry is missing and table_info returned no
            // rows.
            base.UpgradePos(version);
        }
    }
}
