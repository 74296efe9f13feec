/*
 * Adds a nullable GiftTicketClsId varchar(100) column to GiftTicketActivityEntry when that table
 * exists and does not have the column.
 */
using MiraRen;
using System;
using System.Linq;
using System.Data;

namespace BelleLin.Base
{
    internal class Upgrade_V10_2018111601 : UpgradeHelperBase
    {
        /// <summary>
        /// V10_2018111601
        /// </summary>
        /// <param name="version"></param>
        public override void UpgradePos(string version)
        { 
            DataSet ds = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('GiftTicketActivityEntry');");
            if (ds.Tables[0].Rows.Count > 0)
            {
                if (ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "giftticketclsid") <= 0)
                {
                    // The ALTER is sent through ExecuteDataSet_Base and its returned set is
                    // discarded; only the schema change matters.
                    SQLiteHelper.ExecuteDataSet_Base("  alter table GiftTicketActivityEntry add GiftTicketClsId varchar(100)   ;  ");
                }
            }
        }
    }
}
