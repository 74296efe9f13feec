/*
 * Removes eighteen tables from the sale database one after another, then calls the base class's
 * UpgradePos with the same version. A sqlite_master count guards every drop, so a table that is
 * already gone is skipped and the method can be rerun. Dropping a table in SQLite also removes its
 * rows, indexes and triggers, so no data in these tables survives this upgrade. No exception is
 * caught, so a failing drop stops every later step, including the base call.
 */
using MiraRen;
using System.Drawing.Printing;
namespace BelleLin
{
    public class Upgrade_V10_2016080901 : UpgradeHelperSale
    {
        public override void UpgradePos(string version)
        {
            #region 删除Assistant表

            // This counts through the _Sale helpers, which reach the sale database rather than the
            // base database that most upgrades here use. A count above zero means the table still
            // exists.
            var strsql = (int.Parse(SQLiteHelper.ExecuteScalar_Sale(@"Select count(1) From sqlite_master where tbl_name='Assistant'").ToString()));
            if (strsql > 0)
            {
                // DROP TABLE without IF EXISTS fails on a missing table, which is why the count
                // check comes first.
                string sql = @" drop table Assistant ;";
                SQLiteHelper.ExecuteNonQuery_Sale(sql);
            }

            #endregion

            #region 删除AssistantBranchGrant表

            // Each block reassigns the same variable, so only the latest table's count is ever
            // tested.
            strsql = (int.Parse(SQLiteHelper.ExecuteScalar_Sale(@"Select count(1) From sqlite_master where tbl_name='AssistantBranchGrant'").ToString()));
            if (strsql > 0)
            {
                string sql = @" drop table AssistantBranchGrant ;";
                SQLiteHelper.ExecuteNonQuery_Sale(sql);
            }

            #endregion

            #region 删除DeliveryNote表

            // DeliveryNote and its entry table are checked separately, so a database holding only
            // one of them still ends up with neither.
            strsql = (int.Parse(SQLiteHelper.ExecuteScalar_Sale(@"Select count(1) From sqlite_master where tbl_name='DeliveryNote'").ToString()));
            if (strsql > 0)
            {
                string sql = @" drop table DeliveryNote ;";
                SQLiteHelper.ExecuteNonQuery_Sale(sql);
            }

            #endregion

            #region 删除DeliveryNoteEntry表

            strsql = (int.Parse(SQLiteHelper.ExecuteScalar_Sale(@"Select count(1) From sqlite_master where tbl_name='DeliveryNoteEntry'").ToString()));
            if (strsql > 0)
            {
                string sql = @" drop table DeliveryNoteEntry ;";
                SQLiteHelper.ExecuteNonQuery_Sale(sql);
            }

            #endregion

            #region 删除DeliveryReturnStock表

            // The delivery return tables follow the same pattern: count, then drop only when the
            // count is above zero.
            strsql = (int.Parse(SQLiteHelper.ExecuteScalar_Sale(@"Select count(1) From sqlite_master where tbl_name='DeliveryReturnStock'").ToString()));
            if (strsql > 0)
            {
                string sql = @" drop table DeliveryReturnStock ;";
                SQLiteHelper.ExecuteNonQuery_Sale(sql);
            }

            #endregion

            #region 删除DeliveryReturnStockEntry表

            strsql = (int.Parse(SQLiteHelper.ExecuteScalar_Sale(@"Select count(1) From sqlite_master where tbl_name='DeliveryReturnStockEntry'").ToString()));
            if (strsql > 0)
            {
                string sql = @" drop table DeliveryReturnStockEntry ;";
                SQLiteHelper.ExecuteNonQuery_Sale(sql);
            }

            #endregion

            #region 删除HoldedRetail表

            // HoldedRetail and HoldedRetailEntry are removed independently, so any rows still held
            // in them are discarded with the tables.
            strsql = (int.Parse(SQLiteHelper.ExecuteScalar_Sale(@"Select count(1) From sqlite_master where tbl_name='HoldedRetail'").ToString()));
            if (strsql > 0)
            {
                string sql = @" drop table HoldedRetail ;";
                SQLiteHelper.ExecuteNonQuery_Sale(sql);
            }

            #endregion

            #region 删除HoldedRetailEntry表

            strsql = (int.Parse(SQLiteHelper.ExecuteScalar_Sale(@"Select count(1) From sqlite_master where tbl_name='HoldedRetailEntry'").ToString()));
            if (strsql > 0)
            {
                string sql = @" drop table HoldedRetailEntry  ;";
                SQLiteHelper.ExecuteNonQuery_Sale(sql);
            }

            #endregion

            #region 删除ItemSendScale表

            // Extra spaces before the semicolon in these drop statements make no difference to
            // SQLite.
            strsql = (int.Parse(SQLiteHelper.ExecuteScalar_Sale(@"Select count(1) From sqlite_master where tbl_name='ItemSendScale'").ToString()));
            if (strsql > 0)
            {
                string sql = @" drop table ItemSendScale  ;";
                SQLiteHelper.ExecuteNonQuery_Sale(sql);
            }

            #endregion

            #region 删除RechargeScheme表

            // Only RechargeScheme and its entry table are dropped here. RechargeSchemeManage,
            // which another upgrade extends in the base database, is not touched by this method.
            strsql = (int.Parse(SQLiteHelper.ExecuteScalar_Sale(@"Select count(1) From sqlite_master where tbl_name='RechargeScheme'").ToString()));
            if (strsql > 0)
            {
                string sql = @" drop table RechargeScheme  ;";
                SQLiteHelper.ExecuteNonQuery_Sale(sql);
            }

            #endregion

            #region 删除RechargeSchemeEntry表

            strsql = (int.Parse(SQLiteHelper.ExecuteScalar_Sale(@"Select count(1) From sqlite_master where tbl_name='RechargeSchemeEntry'").ToString()));
            if (strsql > 0)
            {
                string sql = @" drop table RechargeSchemeEntry  ;";
                SQLiteHelper.ExecuteNonQuery_Sale(sql);
            }

            #endregion

            #region 删除RetailIndent表

            // RetailIndent and RetailIndentEntry are dropped as two guarded steps, parent first.
            // This order does not matter because no step here checks foreign keys.
            strsql = (int.Parse(SQLiteHelper.ExecuteScalar_Sale(@"Select count(1) From sqlite_master where tbl_name='RetailIndent'").ToString()));
            if (strsql > 0)
            {
                string sql = @" drop table RetailIndent     ;";
                SQLiteHelper.ExecuteNonQuery_Sale(sql);
            }

            #endregion

            #region 删除RetailIndentEntry表

            strsql = (int.Parse(SQLiteHelper.ExecuteScalar_Sale(@"Select count(1) From sqlite_master where tbl_name='RetailIndentEntry'").ToString()));
            if (strsql > 0)
            {
                string sql = @" drop table RetailIndentEntry     ;";
                SQLiteHelper.ExecuteNonQuery_Sale(sql);
            }

            #endregion

            #region 删除UpdateFreshPriceFollow表

            // UpdateFreshPriceFollow is removed on its own, with no matching entry table.
            strsql = (int.Parse(SQLiteHelper.ExecuteScalar_Sale(@"Select count(1) From sqlite_master where tbl_name='UpdateFreshPriceFollow'").ToString()));
            if (strsql > 0)
            {
                string sql = @" drop table UpdateFreshPriceFollow        ;";
                SQLiteHelper.ExecuteNonQuery_Sale(sql);
            }

            #endregion

            #region 删除RetailPay_Temp表

            // The three _Temp tables come next. As with the rest, any rows left in them are lost
            // when the table is dropped.
            strsql = (int.Parse(SQLiteHelper.ExecuteScalar_Sale(@"Select count(1) From sqlite_master where tbl_name='RetailPay_Temp'").ToString()));
            if (strsql > 0)
            {
                string sql = @" drop table RetailPay_Temp       ;";
                SQLiteHelper.ExecuteNonQuery_Sale(sql);
            }

            #endregion

            #region 删除Retail_Temp表

            strsql = (int.Parse(SQLiteHelper.ExecuteScalar_Sale(@"Select count(1) From sqlite_master where tbl_name='Retail_Temp'").ToString()));
            if (strsql > 0)
            {
                string sql = @" drop table Retail_Temp        ;";
                SQLiteHelper.ExecuteNonQuery_Sale(sql);
            }

            #endregion

            #region 删除RetailEntry_Temp表

            strsql = (int.Parse(SQLiteHelper.ExecuteScalar_Sale(@"Select count(1) From sqlite_master where tbl_name='RetailEntry_Temp'").ToString()));
            if (strsql > 0)
            {
                string sql = @" drop table RetailEntry_Temp    ;";
                SQLiteHelper.ExecuteNonQuery_Sale(sql);
            }

            #endregion

            #region 删除PosReturnTable表

            // PosReturnTable is the last table dropped before the base call.
            strsql = (int.Parse(SQLiteHelper.ExecuteScalar_Sale(@"Select count(1) From sqlite_master where tbl_name='PosReturnTable'").ToString()));
            if (strsql > 0)
            {
                string sql = @" drop table PosReturnTable    ;";
                SQLiteHelper.ExecuteNonQuery_Sale(sql);
            }

            #endregion

            // The base-class UpgradePos runs only after all eighteen checks have finished, so it
            // sees the sale database without these tables. An exception in any drop means it never
            // runs.
            base.UpgradePos(version);

        }
    }
}
