/*
 * Rebuilds eight sales-database tables in place: Retail, RetailEntry, RetailPay, RetailCustomer,
 * VipCashFlow, ZFBRetailEntry, VipRecharge and VipRechargeEntry. Each block first counts
 * sqlite_master entries whose tbl_name equals the table name. It skips the table when the count is
 * 0, so a missing table is never created here. A table that is present is rebuilt in one batch:
 * create a Temp_ table with the definition written in the block, copy every listed column across,
 * drop the original and rename the Temp_ table to the original name. The blocks share no state and
 * touch different tables, so their order does not matter.
 */
namespace BelleLin
{
    /// <summary>
    /// Each block runs on every call while its table exists. No schema check stops a table that
    /// already has this definition from being rebuilt again; its rows survive because they are
    /// copied back.
    /// </summary>
    public class Upgrade_V10_2016110101 : UpgradeHelperSale
    {
        /// <summary>
        /// 更新销售库
        /// </summary>
        public override void UpgradePos(string version)
        {
            // The tbl_name comparison uses SQLite's default case-sensitive matching, so a table
            // stored as 'retail' is not found and is skipped. tbl_name also names a table's
            // indexes and triggers, but those exist only while the table does, so any count above
            // 0 means the table is there. int.Parse works because count(1) always yields one
            // integer.
            if (int.Parse(MiraRen.SQLiteHelper.ExecuteScalar_Sale(@"Select count(1) From sqlite_master where tbl_name='Retail'").ToString()) > 0)
            {
                // The copy names each column on both sides, so values move by name and not by
                // position. A stored NULL stays NULL: the new DEFAULTs (TransFlag 0, IntegralFlow
                // null) fill only rows inserted later. A NULL in an old column that is NOT NULL
                // here, such as Amount, makes the INSERT fail. So does a listed column that the
                // old table lacks, or two old rows with the same Id, which Primary Key(Id)
                // rejects. Drop Table removes the old table's indexes and triggers with it, so the
                // rebuilt table has only the Id primary key.
                MiraRen.SQLiteHelper.ExecuteNonQuery_Sale(@"
                    Create  TABLE MAIN.[Temp_616284891](
                        [Id] varchar(20) NOT NULL
                        ,[Type] char(2) NOT NULL
                        ,[BranchId] char(20) NOT NULL
                        ,[SellWay] char(1) NOT NULL
                        ,[VoucherId] varchar(20)
                        ,[Amount] numeric(14,2) NOT NULL
                        ,[SheetIntegralAmt] numeric(14,2) NOT NULL
                        ,[EarnedReward] numeric(14,2) NOT NULL
                        ,[CrmReceiptNo] varchar(50)
                        ,[TicketChangedFlag] char(1)
                        ,[ShiftId] char(1)
                        ,[BusinessDate] char(10) NOT NULL
                        ,[VipId] char(20)
                        ,[OperId] char(8) NOT NULL
                        ,[OperDate] varchar(30) NOT NULL
                        ,[OperBranchId] char(20) NOT NULL
                        ,[Memo] varchar(100)
                        ,[TransFlag] varchar(1) DEFAULT 0
                        ,[SheetFlag] char(1)
                        ,[IntegralFlow] numeric(14,2) DEFAULT null
                        ,[UniquenessStr] varchar(40)
                        , Primary Key(Id)   
                        );
                        Insert Into MAIN.[Temp_616284891] ([Id],[Type],[BranchId],[SellWay],[VoucherId],[Amount],[SheetIntegralAmt],[EarnedReward],[CrmReceiptNo],[TicketChangedFlag],[ShiftId],[BusinessDate],[VipId],[OperId],[OperDate],[OperBranchId],[Memo],[TransFlag],[SheetFlag],[IntegralFlow],[UniquenessStr]) 
                         Select [Id],[Type],[BranchId],[SellWay],[VoucherId],[Amount],[SheetIntegralAmt],[EarnedReward],[CrmReceiptNo],[TicketChangedFlag],[ShiftId],[BusinessDate],[VipId],[OperId],[OperDate],[OperBranchId],[Memo],[TransFlag],[SheetFlag],[IntegralFlow],[UniquenessStr] From MAIN.[Retail];
                        Drop Table MAIN.[Retail];
                        Alter Table MAIN.[Temp_616284891] Rename To [Retail];");
            }
            // Same existence check for RetailEntry; as with every block, a missing table is left
            // absent rather than created.
            if (int.Parse(MiraRen.SQLiteHelper.ExecuteScalar_Sale(@"Select count(1) From sqlite_master where tbl_name='RetailEntry'").ToString()) > 0)
            {
                // FlowId is copied explicitly, so every row keeps its existing id; as an INTEGER
                // PRIMARY KEY it is the rowid. InvoiceFlag shows how DEFAULTs behave in the copy.
                // Its DEFAULT '0' does not apply because the column is named in the INSERT, so an
                // old row with InvoiceFlag NULL fails the NOT NULL check instead of becoming '0'.
                // SQLite does not enforce the sizes in types such as varchar(20) or numeric(12,3),
                // so no value is cut or rejected for length.
                MiraRen.SQLiteHelper.ExecuteNonQuery_Sale(@"
                    Create  TABLE MAIN.[Temp_330937768](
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
                        ,[InvoiceFlag] char(1) NOT NULL DEFAULT '0'
                        ,[CommisionOper] varchar(20)
                        ,[PickUpType] char(1) DEFAULT '0'
                        ,[ParentId] varchar(30)
                        ,[Deliverybranchid] varchar(20)
   
                        );
                        Insert Into MAIN.[Temp_330937768] ([FlowId],[SheetId],[Sequence],[ItemId],[ActualQty],[OriginalPrice],[ActualPrice],[SubAmt],[AssistantId],[CommissionAmt],[PromotionFlag],[PromotionSheet],[TaxRate],[Memo],[InvoiceFlag],[CommisionOper],[PickUpType],[ParentId],[Deliverybranchid]) 
                         Select [FlowId],[SheetId],[Sequence],[ItemId],[ActualQty],[OriginalPrice],[ActualPrice],[SubAmt],[AssistantId],[CommissionAmt],[PromotionFlag],[PromotionSheet],[TaxRate],[Memo],[InvoiceFlag],[CommisionOper],[PickUpType],[ParentId],[Deliverybranchid] From MAIN.[RetailEntry];
                        Drop Table MAIN.[RetailEntry];
                        Alter Table MAIN.[Temp_330937768] Rename To [RetailEntry];");
            }
            // Same existence check for RetailPay.
            if (int.Parse(MiraRen.SQLiteHelper.ExecuteScalar_Sale(@"Select count(1) From sqlite_master where tbl_name='RetailPay'").ToString()) > 0)
            {
                // Apart from FlowId, the NOT NULL columns here have no DEFAULT: SheetId, Sequence,
                // SellWay, PayWay, CoinId, ExchangeRate and PayAmt. Every old row must hold values
                // in all of them or the copy fails. CardId and CardBalance may be NULL.
                MiraRen.SQLiteHelper.ExecuteNonQuery_Sale(@"
                    Create  TABLE MAIN.[Temp_761690079](
                        [FlowId] integer PRIMARY KEY AUTOINCREMENT NOT NULL
                        ,[SheetId] varchar(20) NOT NULL
                        ,[Sequence] smallint NOT NULL
                        ,[SellWay] char(1) NOT NULL
                        ,[PayWay] char(2) NOT NULL
                        ,[CardId] varchar(20)
                        ,[CoinId] char(3) NOT NULL
                        ,[ExchangeRate] numeric(6,4) NOT NULL
                        ,[PayAmt] numeric(14,2) NOT NULL
                        ,[CardBalance] numeric(12,4)
   
                        );
                        Insert Into MAIN.[Temp_761690079] ([FlowId],[SheetId],[Sequence],[SellWay],[PayWay],[CardId],[CoinId],[ExchangeRate],[PayAmt],[CardBalance]) 
                         Select [FlowId],[SheetId],[Sequence],[SellWay],[PayWay],[CardId],[CoinId],[ExchangeRate],[PayAmt],[CardBalance] From MAIN.[RetailPay];
                        Drop Table MAIN.[RetailPay];
                        Alter Table MAIN.[Temp_761690079] Rename To [RetailPay];");
            }
            // Same existence check for RetailCustomer.
            if (int.Parse(MiraRen.SQLiteHelper.ExecuteScalar_Sale(@"Select count(1) From sqlite_master where tbl_name='RetailCustomer'").ToString()) > 0)
            {
                // The key column here is Id rather than FlowId, and it is copied as is. Only
                // SheetId must be non-null, so rows with empty consignee or taker fields copy
                // without error.
                MiraRen.SQLiteHelper.ExecuteNonQuery_Sale(@"
                    Create  TABLE MAIN.[Temp_12222250](
                        [Id] integer PRIMARY KEY AUTOINCREMENT NOT NULL
                        ,[SheetId] varchar(20) NOT NULL
                        ,[Consignee] varchar(60)
                        ,[ConMobile] varchar(60)
                        ,[ConAddr] varchar(80)
                        ,[Taker] varchar(60)
                        ,[TakerMobile] varchar(60)
                        ,[SendDate] varchar(60)
                        ,[TakeDate] varchar(60)
                        ,[ConMemo] varchar(200)
                        ,[TakeMemo] varchar(200)
   
                        );
                        Insert Into MAIN.[Temp_12222250] ([Id],[SheetId],[Consignee],[ConMobile],[ConAddr],[Taker],[TakerMobile],[SendDate],[TakeDate],[ConMemo],[TakeMemo]) 
                         Select [Id],[SheetId],[Consignee],[ConMobile],[ConAddr],[Taker],[TakerMobile],[SendDate],[TakeDate],[ConMemo],[TakeMemo] From MAIN.[RetailCustomer];
                        Drop Table MAIN.[RetailCustomer];
                        Alter Table MAIN.[Temp_12222250] Rename To [RetailCustomer];");
            }
            // Same existence check for VipCashFlow.
            if (int.Parse(MiraRen.SQLiteHelper.ExecuteScalar_Sale(@"Select count(1) From sqlite_master where tbl_name='VipCashFlow'").ToString()) > 0)
            {
                // Every listed name, including AcqtualAmt, must exist in the old table; SQLite
                // matches column names without regard to case. numeric(16) gives NUMERIC affinity,
                // so text that looks like a number is stored as a number. VipId and AcqtualAmt are
                // the only NOT NULL columns besides FlowId.
                MiraRen.SQLiteHelper.ExecuteNonQuery_Sale(@"
                    Create  TABLE MAIN.[Temp_321389270](
                        [FlowId] integer PRIMARY KEY AUTOINCREMENT NOT NULL
                        ,[VipId] char(20) NOT NULL
                        ,[AcqtualAmt] numeric(16) NOT NULL
                        ,[PayAmt] numeric(16)
                        ,[BalanceAmt] numeric(16)
                        ,[Type] char(1)
                        ,[OperId] char(20)
                        ,[OperDate] varchar(30)
                        ,[BranchId] char(20)
                        ,[Memo] char(100)
                        ,[TransFlag] char(1) DEFAULT 0
                        ,[RechargeSchemeId] varchar(20)
                        ,[ItemId] char(20)
                        ,[UseCounter] int
                        ,[PresentAmt] numeric(12,4)
   
                        );
                        Insert Into MAIN.[Temp_321389270] ([FlowId],[VipId],[AcqtualAmt],[PayAmt],[BalanceAmt],[Type],[OperId],[OperDate],[BranchId],[Memo],[TransFlag],[RechargeSchemeId],[ItemId],[UseCounter],[PresentAmt]) 
                         Select [FlowId],[VipId],[AcqtualAmt],[PayAmt],[BalanceAmt],[Type],[OperId],[OperDate],[BranchId],[Memo],[TransFlag],[RechargeSchemeId],[ItemId],[UseCounter],[PresentAmt] From MAIN.[VipCashFlow];
                        Drop Table MAIN.[VipCashFlow];
                        Alter Table MAIN.[Temp_321389270] Rename To [VipCashFlow];");
            }
            // Same existence check for ZFBRetailEntry.
            if (int.Parse(MiraRen.SQLiteHelper.ExecuteScalar_Sale(@"Select count(1) From sqlite_master where tbl_name='ZFBRetailEntry'").ToString()) > 0)
            {
                // Apart from FlowId, every column is nullable and has no DEFAULT, so NULLs cannot
                // make this copy fail; it fails only if a listed column is missing. FundBills is
                // VARCHAR with no length, which SQLite gives TEXT affinity like the other VARCHAR
                // columns.
                MiraRen.SQLiteHelper.ExecuteNonQuery_Sale(@"
                    Create  TABLE MAIN.[Temp_141536155](
                        [FlowId] integer PRIMARY KEY AUTOINCREMENT NOT NULL
                        ,[SheetId] VARCHAR(20)
                        ,[OfflineTradeNo] VARCHAR(32)
                        ,[OnlineTradeNo] VARCHAR(50)
                        ,[TradeNo] VARCHAR(30)
                        ,[BuyerLogonID] VARCHAR(100)
                        ,[PayTime] VARCHAR(50)
                        ,[FundBills] VARCHAR
                        ,[PayType] char(1)
                        ,[PayAmt] numeric(14,2)
                        ,[PayCompletedType] char(1)
   
                        );
                        Insert Into MAIN.[Temp_141536155] ([FlowId],[SheetId],[OfflineTradeNo],[OnlineTradeNo],[TradeNo],[BuyerLogonID],[PayTime],[FundBills],[PayType],[PayAmt],[PayCompletedType]) 
                         Select [FlowId],[SheetId],[OfflineTradeNo],[OnlineTradeNo],[TradeNo],[BuyerLogonID],[PayTime],[FundBills],[PayType],[PayAmt],[PayCompletedType] From MAIN.[ZFBRetailEntry];
                        Drop Table MAIN.[ZFBRetailEntry];
                        Alter Table MAIN.[Temp_141536155] Rename To [ZFBRetailEntry];");
            }
            // Same existence check for VipRecharge.
            if (int.Parse(MiraRen.SQLiteHelper.ExecuteScalar_Sale(@"Select count(1) From sqlite_master where tbl_name='VipRecharge'").ToString()) > 0)
            {
                // Id is a varchar primary key, so unlike an INTEGER PRIMARY KEY it is not the
                // rowid. It is kept unique by an index, and two old rows with the same Id would
                // make the INSERT fail. BusinessDate and OperDate are declared smalldatetime,
                // which SQLite maps to NUMERIC affinity, so a text date such as '2016-11-01' that
                // is not a number stays text.
                MiraRen.SQLiteHelper.ExecuteNonQuery_Sale(@"
                    Create  TABLE MAIN.[Temp_418506747](
                        [Id] varchar(20) PRIMARY KEY NOT NULL
                        ,[Type] char(2) NOT NULL
                        ,[BranchId] varchar(2000) NOT NULL
                        ,[VipId] char(20) NOT NULL
                        ,[Amount] numeric(14,2) NOT NULL
                        ,[BusinessDate] smalldatetime NOT NULL
                        ,[OperId] char(8) NOT NULL
                        ,[OperDate] smalldatetime NOT NULL
                        ,[OperBranchId] char(20) NOT NULL
                        ,[Memo] varchar(100)
                        ,[TransFlag] varchar(1) DEFAULT 0
                        ,[RechargeSchemeId] char(16)
                        ,[PayAmt] numeric(14,2)
                        ,[PresentAmt] numeric(12,4)
   
                        );
                        Insert Into MAIN.[Temp_418506747] ([Id],[Type],[BranchId],[VipId],[Amount],[BusinessDate],[OperId],[OperDate],[OperBranchId],[Memo],[TransFlag],[RechargeSchemeId],[PayAmt],[PresentAmt]) 
                         Select [Id],[Type],[BranchId],[VipId],[Amount],[BusinessDate],[OperId],[OperDate],[OperBranchId],[Memo],[TransFlag],[RechargeSchemeId],[PayAmt],[PresentAmt] From MAIN.[VipRecharge];
                        Drop Table MAIN.[VipRecharge];
                        Alter Table MAIN.[Temp_418506747] Rename To [VipRecharge];");
            }
            // Same existence check for VipRechargeEntry.
            if (int.Parse(MiraRen.SQLiteHelper.ExecuteScalar_Sale(@"Select count(1) From sqlite_master where tbl_name='VipRechargeEntry'").ToString()) > 0)
            {
                // Every column except Memo and SellWay is NOT NULL with no DEFAULT, CardId
                // included, so an old payment row without a card number makes the copy fail.
                MiraRen.SQLiteHelper.ExecuteNonQuery_Sale(@"
                    Create  TABLE MAIN.[Temp_644546059](
                        [FlowId] integer PRIMARY KEY AUTOINCREMENT NOT NULL
                        ,[SheetId] varchar(20) NOT NULL
                        ,[Sequence] smallint NOT NULL
                        ,[PayWay] char(1) NOT NULL
                        ,[CardId] varchar(20) NOT NULL
                        ,[CoinId] char(3) NOT NULL
                        ,[ExchangeRate] numeric(6,4) NOT NULL
                        ,[PayAmt] numeric(14,2) NOT NULL
                        ,[Memo] varchar(100)
                        ,[SellWay] char(1)
   
                        );
                        Insert Into MAIN.[Temp_644546059] ([FlowId],[SheetId],[Sequence],[PayWay],[CardId],[CoinId],[ExchangeRate],[PayAmt],[Memo],[SellWay]) 
                         Select [FlowId],[SheetId],[Sequence],[PayWay],[CardId],[CoinId],[ExchangeRate],[PayAmt],[Memo],[SellWay] From MAIN.[VipRechargeEntry];
                        Drop Table MAIN.[VipRechargeEntry];
                        Alter Table MAIN.[Temp_644546059] Rename To [VipRechargeEntry];");
            }

            
        }
    }
}
