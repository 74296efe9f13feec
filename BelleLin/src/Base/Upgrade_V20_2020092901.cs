/*
 * Adds the PresentBalanceRule and PayPresentBalanceRate columns to VipCls and creates the
 * VipFullSettlePresentAmt table, each step guarded so that a rerun is harmless, before handing on
 * to the base upgrade.
 */
using MiraRen;
using System;
using System.Linq;

namespace BelleLin.Base
{
    public class Upgrade_V20_2020092901 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            var ds = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('VipCls');");
            if (ds.Tables[0].Rows.Count > 0)
            {
                if (!(ds.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "PresentBalanceRule".ToLower()) > 0))
                {
                    SQLiteHelper.ExecuteNonQuery_Base("alter table VipCls add column PresentBalanceRule varchar(2); ");
                }
                // This check reuses the column list read before the first alter, which gives the
                // right answer because the two names differ and the first alter cannot change the
                // result.
                if (!(ds.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "PayPresentBalanceRate".ToLower()) > 0))
                {
                    SQLiteHelper.ExecuteNonQuery_Base("alter table VipCls add column PayPresentBalanceRate numeric(14,2); ");
                }
            }

            // The table check does not depend on the VipCls branch, so VipFullSettlePresentAmt is
            // created even when VipCls is missing.
            int VipFullSettlePresentAmtCount = int.Parse(SQLiteHelper.ExecuteScalar_Base("Select count(1) From sqlite_master where tbl_name='VipFullSettlePresentAmt' and type ='table'").ToString());
            if (VipFullSettlePresentAmtCount <= 0)
            {
                // Each row pairs a VipClsId with a FullSettleAmt and a PresentAmt, and no key or
                // constraint ties it to VipCls.
                SQLiteHelper.ExecuteNonQuery_Base(@"
                create table VipFullSettlePresentAmt(
                    FlowId numeric(16,0) not null,
                    VipClsId varchar(20) not null,
                    FullSettleAmt	numeric(14,2) not null,
                    PresentAmt      numeric(14,2) not null
                );");
            }

            base.UpgradePos(version);
        }


    }
}
