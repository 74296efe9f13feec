/*
 * Creates the PrizeItem table when sqlite_master lists no table of that name. The same command
 * also adds a ts_t_transtype_info row with funname PrizeItemEntity. Because the insert runs
 * together with the CREATE TABLE, the row is added only on the run that creates the table. A
 * database that already has PrizeItem but lacks the row does not get it here, and a database that
 * has both is left as it is. Control then passes to the base upgrade with the same version.
 */
using System.Data.SQLite;
using MiraRen;

namespace BelleLin.Base
{
    internal class Upgrade_V10_2018110901 : UpgradeHelperBase
    {
        /// <summary>
        ///  V10_2018110901
        /// </summary>
        /// <param name="version"></param>
        public override void UpgradePos(string version)
        { 

            // Only entries with tbl_name PrizeItem and type 'table' are counted, so an index or
            // view with that name does not count. The boxed count is turned into text and parsed.
            int existTable = int.Parse((SQLiteHelper.ExecuteScalar_Base("Select count(1) From sqlite_master where tbl_name='PrizeItem' and type ='table'")).ToString());
            if (existTable <= 0)
            {
                // FlowId is declared integer PRIMARY KEY, which makes it SQLite's rowid alias.
                // Every other column accepts NULL. Prices are declared with four decimals and
                // amounts with two.
                SQLiteHelper.ExecuteNonQuery_Base(@" Create  TABLE MAIN.[PrizeItem](
		                                                     [FlowId] integer PRIMARY KEY NOT NULL
                                                            ,[Id] varchar(20) NULL
                                                            ,[Barcode] varchar(20) NULL
                                                            ,[ItemName] varchar(100) NULL
                                                            ,[MnemonicCode] varchar(20) NULL
                                                            ,[SubName] varchar(50) NULL
                                                            ,[UnitId] varchar(4) NULL
                                                            ,[ItemClsId] varchar(15) NULL
                                                            ,[ItemBrandId] varchar(6) NULL
                                                            ,[SupplierId] varchar(20) NULL
                                                            ,[AddMoneyChange]  numeric(12,2) NULL
                                                            ,[PrizeAmt]  numeric(12,2) NULL
                                                            ,[ChangeItemId] varchar(20) NULL
                                                            ,[ChangeFactor] numeric(12,3) NULL
                                                            ,[PurchasePrice] numeric(12,4) NULL
                                                            ,[DeliveryPrice] numeric(12,4) NULL
                                                            ,[ItemType] varchar(20) NULL
                                                            ,[ItemStatus] varchar(1) NULL
                                                            ,[Memo] varchar(100) NULL
                                                            ,[OperDate] varchar(20) NULL
                                                            );                    
                         insert into ts_t_transtype_info(name,funname,laststatus,lastcount,
                       lastdate,lasttime,maxFlowId) values('兑奖商品','PrizeItemEntity',0,0,'','','-1');");
            }

            base.UpgradePos(version);
        }
    }
}
