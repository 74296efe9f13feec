/*
 * Adds a VipId varchar(20) column to GiftTicketActivityEntry in the base database, but only when
 * the table exists and lacks that column.
 */
using MiraRen;
using System;
using System.Linq;
using System.Data;

namespace BelleLin
{
    public class Upgrade_V10_2017050601 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {

            DataSet ds = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('GiftTicketActivityEntry');");
            if (ds.Tables[0].Rows.Count > 0)
            {
                // The match ignores case, so a column already named vipid or VIPID also stops the
                // alter.
                int sqlrecordcount = (from DataRow dr in ds.Tables[0].Rows where dr["name"].ToString().ToLower() == "VipId".ToLower() select dr).Count();
                if (!(sqlrecordcount > 0))
                {
                    // This statement uses the optional COLUMN keyword, which SQLite treats the
                    // same as the plain ADD form.
                    SQLiteHelper.ExecuteNonQuery_Base("alter table GiftTicketActivityEntry add column VipId varchar(20)");

                }
                        
            }
        }
    }
}
