/*
 * Adds GiftNumber and GiftBeginValidDays to RechargeSchemeManage and VipRechargeId to
 * GiftTicketActivityEntry, each only when its table exists and the column is absent, then calls
 * the base upgrade. The column list is read again before each check, and because GiftNumber has a
 * column default, existing rows read 1 for it.
 */
using MiraRen;
using System;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace BelleLin.Base
{
    public class Upgrade_V20_2020101401 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            DataSet ds_schemamanage = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('RechargeSchemeManage');");
            if (ds_schemamanage.Tables[0].Rows.Count > 0)
            {
                if (!(ds_schemamanage.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "GiftNumber".ToLower()) > 0))
                {
                    SQLiteHelper.ExecuteNonQuery_Base("alter table RechargeSchemeManage add column GiftNumber int default(1);");
                }
            }
            ds_schemamanage = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('RechargeSchemeManage');");
            if (ds_schemamanage.Tables[0].Rows.Count > 0)
            {
                if (!(ds_schemamanage.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "GiftBeginValidDays".ToLower()) > 0))
                {
                    // The statement leaves out the COLUMN keyword, which is optional in SQLite's
                    // ALTER TABLE ADD.
                    SQLiteHelper.ExecuteNonQuery_Base("  alter table RechargeSchemeManage add GiftBeginValidDays numeric(16,0) ;");
                }
            }

            ds_schemamanage = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('GiftTicketActivityEntry');");
            if (ds_schemamanage.Tables[0].Rows.Count > 0)
            {
                // Here the name is compared in its exact case, without the ToLower calls used in
                // the checks above.
                if (!(ds_schemamanage.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString() == "VipRechargeId") > 0))
                {
                    SQLiteHelper.ExecuteNonQuery_Base("alter table GiftTicketActivityEntry add column VipRechargeId  varchar(20) null;");
                }
            }
            base.UpgradePos(version);

        }


    }
}
