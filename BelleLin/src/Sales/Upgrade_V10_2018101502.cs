/*
 * Rebuilds the sale database's RetailEntry table to the column layout declared in the batch,
 * keeping its rows. Nothing runs when sqlite_master has no entry tied to that table name.
 * Otherwise the old table's stored SQL decides whether AllPromotionSheet is carried over, and one
 * batch string holds every step.
 */
using MiraRen;
using System.Data.SQLite;

namespace BelleLin.Sales
{
    internal class Upgrade_V10_2018101502 : UpgradeHelperSale
    {
        /// <summary>
        /// 零售单据子表  调整类型为varchar 
        /// </summary>
        /// <param name="version">版本号</param>
        public override void UpgradePos(string version)
        {
            // tbl_name also matches indexes and triggers that belong to RetailEntry, so any
            // positive count starts the rebuild.
            if (int.Parse(SQLiteHelper.ExecuteScalar_Sale(@"Select count(1) From sqlite_master where tbl_name='RetailEntry'").ToString()) > 0)
            {
                // SQLite cannot change a column's type in place, so the table is rebuilt. The
                // batch creates a new table, copies the rows, drops the old one and renames the
                // new one. AllPromotionSheet is copied too when the old table has that column.
                string allPromotionSheetCol = int.Parse(SQLiteHelper.ExecuteScalar_Sale(@"Select count(1) From sqlite_master where type='table' and tbl_name='RetailEntry' and sql like '%AllPromotionSheet%'").ToString()) > 0 ? ",[AllPromotionSheet]" : "";
                // The new table always declares AllPromotionSheet, so when the source lacks it,
                // copied rows read NULL there. The copy names its columns, so FlowId values are
                // kept rather than renumbered. The source must hold every other listed column or
                // the Select fails.
                string sqlDDL = @"
                    Create  TABLE MAIN.[Temp_383328208](
                    [FlowId] integer PRIMARY KEY AUTOINCREMENT NOT NULL
                    ,[SheetId] varchar(20) NOT NULL
                    ,[Sequence] smallint NOT NULL
                    ,[ItemId] char(20) NOT NULL
                    ,[ActualQty] numeric(12,3) NOT NULL
                    ,[OriginalPrice] numeric(12,4) NOT NULL
                    ,[ActualPrice] numeric(12,4) NOT NULL
                    ,[SubAmt] numeric(14,2) NOT NULL
                    ,[AssistantId] char(8)
                    ,[CommissionAmt] numeric(14,2)
                    ,[PromotionFlag] char(1) NOT NULL
                    ,[PromotionSheet] varchar(84)
                    ,[TaxRate] numeric(5,4)
                    ,[Memo] varchar(20)
                    ,[InvoiceFlag] char(1) NOT NULL DEFAULT ('0')
                    ,[CommisionOper] varchar(20)
                    ,[PickUpType] char(1) DEFAULT ('0')
                    ,[ParentId] varchar(30) 
                    ,[Deliverybranchid] varchar(20)
                    ,[Barcode] varchar(16)
                    ,[UnitFactor] numeric(9,3) NOT NULL DEFAULT 1
                    ,[AllPromotionSheet] varchar(8000)
                    );
                    Insert Into MAIN.[Temp_383328208] ([FlowId],[SheetId],[Sequence],[ItemId],[ActualQty],[OriginalPrice],[ActualPrice],[SubAmt],[AssistantId],[CommissionAmt],[PromotionFlag],[PromotionSheet],[TaxRate],[Memo],[InvoiceFlag],[CommisionOper],[PickUpType],[ParentId],[Deliverybranchid],[Barcode],[UnitFactor]" + allPromotionSheetCol + @") 
                     Select [FlowId],[SheetId],[Sequence],[ItemId],[ActualQty],[OriginalPrice],[ActualPrice],[SubAmt],[AssistantId],[CommissionAmt],[PromotionFlag],[PromotionSheet],[TaxRate],[Memo],[InvoiceFlag],[CommisionOper],[PickUpType],[ParentId],[Deliverybranchid],[Barcode],[UnitFactor]" + allPromotionSheetCol + @" From MAIN.[RetailEntry];
                    Drop Table MAIN.[RetailEntry];
                    Alter Table MAIN.[Temp_383328208] Rename To [RetailEntry];";

                // The temporary table name is fixed and its Create has no if-not-exists clause, so
                // a table left under that name makes the batch fail at its first statement.
                SQLiteHelper.ExecuteNonQuery_Sale(sqlDDL);
            }
        }
    }
}
