/*
 * Adds LimitBalance and GiftCardValue money columns, numeric(14,2) with default 0, to VipCls when
 * the table exists, checking each name separately, then runs the base upgrade step.
 */
using MiraRen;
using System;
using System.Linq;

namespace BelleLin.Base
{
    class Upgrade_V11_2019120201 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            var customerNumber = string.Empty;
            var nber_list = @"pragma table_info('VipCls');";
            var ds = SQLiteHelper.ExecuteDataSet_Base(nber_list);
            // An empty table_info result means VipCls is absent, and both additions are skipped.
            if (ds.Tables[0].Rows.Count > 0)
            {
                // Names are compared lower-cased, so a column stored as limitbalance counts as
                // already present.
                var count = ds.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "LimitBalance".ToLower());
                if (count <= 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Base(@" alter table VipCls add column LimitBalance numeric(14,2) default(0); ");
                }
                // The same ds is checked again; it was read before LimitBalance was added, which
                // does not affect this lookup.
                count = ds.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "GiftCardValue".ToLower());
                if (count <= 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Base(@" alter table VipCls add column GiftCardValue numeric(14,2) default(0); ");
                }
            }
            base.UpgradePos(version);
        }
    }
}
