/*
 * Adds a nullable VipRechargeId column to the GiftTicketActivityEntry table when it is not already
 * there, then hands on to the base upgrade step.
 */
using MiraRen;
using System;
using System.Linq;
using System.Data;

namespace BelleLin.Base
{
    class Upgrade_V10_2018122801 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            string sql = "pragma table_info('GiftTicketActivityEntry');";
            DataSet ds = MiraRen.SQLiteHelper.ExecuteDataSet_Base(sql, null);
            if (ds.Tables[0].Rows.Count > 0)
            {
                bool blnExist = ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString() == "VipRechargeId") > 0;
                if (!blnExist)
                {
                    sql = "alter table GiftTicketActivityEntry add column VipRechargeId  varchar(20) null;";
                    MiraRen.SQLiteHelper.ExecuteNonQuery_Base(sql, null);
                }
            }
            base.UpgradePos(version);
        }
    }
}
