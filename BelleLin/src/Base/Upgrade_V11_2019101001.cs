/*
 * Adds VipTypeFlag, Dues and Validity columns to VipCls when the table exists, each only if
 * missing, then runs the base upgrade step. All three checks read the one table_info result taken
 * before any column is added.
 */
using MiraRen;
using System;
using System.Linq;

namespace BelleLin.Base
{
    class Upgrade_V11_2019101001 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            var customerNumber = string.Empty;
            var nber_list = @"pragma table_info('VipCls');";
            var ds = SQLiteHelper.ExecuteDataSet_Base(nber_list);
            // No rows from table_info means VipCls is missing, so none of the columns are added.
            if (ds.Tables[0].Rows.Count > 0)
            {
                var count = ds.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "VipTypeFlag".ToLower());
                if (count <= 0)
                {
                    // VipTypeFlag is NOT NULL, so SQLite requires the default '0' to fill rows
                    // already stored.
                    SQLiteHelper.ExecuteNonQuery_Base(@" alter table VipCls add column VipTypeFlag char(1) not null default('0'); ");
                }
                // The earlier ds still answers this check, since adding VipTypeFlag cannot change
                // whether Dues exists.
                count = ds.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "Dues".ToLower());
                if (count <= 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Base(@" alter table VipCls add column Dues numeric(14,2) default(0); ");
                }
                count = ds.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "Validity".ToLower());
                if (count <= 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Base(@" alter table VipCls add column Validity numeric(14,2) default(0); ");
                }
            }
            base.UpgradePos(version);
        }
    }
}
