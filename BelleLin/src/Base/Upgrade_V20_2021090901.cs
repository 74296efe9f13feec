/*
 * Creates the PurchaseGroup, PurchaseGroupEntry, PurchaseGroupOperator and FreshNeedReceiveItem
 * tables, adds ItemId indexes to the entry and receive tables, and registers PurchaseGroupEntity
 * and FreshNeedReceiveItemEntity in ts_t_transtype_info. A count against sqlite_master guards
 * every create, and a not exists check guards every insert, so the method works on a database that
 * already has some or all of these objects.
 */
using MiraRen;
using System;

namespace BelleLin.Base
{
    public class Upgrade_V20_2021090901 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            {
                // Counting the sqlite_master rows with this tbl_name and type 'table' gives 1 when
                // the table exists and 0 otherwise, and the create runs only on 0.
                if (Convert.ToInt32(SQLiteHelper.ExecuteScalar_Base($"Select count(1) From sqlite_master where tbl_name='PurchaseGroup' and type ='table'")) == 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Base($@"
                create table PurchaseGroup
                (
                    GroupId varchar(20),
                    GroupName nvarchar(100)
                );");
                }

                if (Convert.ToInt32(SQLiteHelper.ExecuteScalar_Base($"Select count(1) From sqlite_master where tbl_name='PurchaseGroupEntry' and type ='table'")) == 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Base($@"
                create table PurchaseGroupEntry
                (
                    GroupId varchar(20),
                    Sequence int,
                    ItemId varchar(20),
                    Barcode varchar(20)
                );");
                }

                if (Convert.ToInt32(SQLiteHelper.ExecuteScalar_Base($"Select count(1) From sqlite_master where tbl_name='PurchaseGroupOperator' and type ='table'")) == 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Base($@"
                create table PurchaseGroupOperator
                (
                    GroupId varchar(20),
                    OperatoeId varchar(10)
                );");
                }

                // FlowId is declared numeric(16, 0), not INTEGER, so it is not an alias for the
                // rowid and SQLite does not fill it from the rowid.
                if (Convert.ToInt32(SQLiteHelper.ExecuteScalar_Base($"SELECT count(1) From sqlite_master where tbl_name='FreshNeedReceiveItem' and type ='table'")) == 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Base($@"
                create table FreshNeedReceiveItem
                (
					FlowId numeric(16, 0) PRIMARY KEY,
					SheetId varchar(20),
					Sequence int,
					BranchId varchar(20),
					ItemId varchar(20),
					Barcode varchar(20),
					PurchaseQty numeric(16, 3),
					ReceivingQty numeric(16, 3),
					HasReceivingQty numeric(16, 3),
					DiffQty numeric(16, 3),
					PurchasePrice numeric(16, 4),
					SubAmt numeric(16, 2),
					SupplierId varchar(20),
					PurchaseFactor numeric(16, 3),
					OperId varchar(10),
					OperDate varchar(20),
					FinishFlag varchar(1),
		            SheetSource int,
                    Memo varchar(500),
					ReceivingState varchar(1),
					IsPrint varchar(1),
                    OperName varchar(100),
                    SupplierName varchar(100)
                );");
                }

                // The index steps come after the table steps because create index needs the table
                // to exist. The name check keeps a rerun from failing on an index that is already
                // there.
                if (Convert.ToInt32(SQLiteHelper.ExecuteScalar_Base($"SELECT count(1) FROM sqlite_master WHERE name ='Idx_PurchaseGroupEntry_ItemId' and tbl_name ='PurchaseGroupEntry' and type ='index' ")) == 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Base($@"create index Idx_PurchaseGroupEntry_ItemId on PurchaseGroupEntry(ItemId); ");
                }

                if (Convert.ToInt32(SQLiteHelper.ExecuteScalar_Base($"SELECT count(1) FROM sqlite_master WHERE name ='Idx_FreshNeedReceiveItem_ItemId' and tbl_name ='FreshNeedReceiveItem' and type ='index' ")) == 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Base($@"create index Idx_FreshNeedReceiveItem_ItemId on FreshNeedReceiveItem(ItemId); ");
                }
                // These inserts sit outside the existence checks and rely on not exists, so each
                // funname is registered once however often the upgrade runs.
                SQLiteHelper.ExecuteNonQuery_Base($@"INSERT INTO ts_t_transtype_info(name, funname, laststatus, lastcount, lastdate, lasttime, maxFlowId) 
				            select '采购组', 'PurchaseGroupEntity', 0, 0, NULL, NULL, -1
                            where not exists(select * from ts_t_transtype_info where funname='PurchaseGroupEntity');");
                SQLiteHelper.ExecuteNonQuery_Base($@"INSERT INTO ts_t_transtype_info(name, funname, laststatus, lastcount, lastdate, lasttime, maxFlowId) 
				            select '生鲜待收单', 'FreshNeedReceiveItemEntity', 0, 0, NULL, NULL, -1
                            where not exists(select * from ts_t_transtype_info where funname='FreshNeedReceiveItemEntity');");

            }

            // The base implementation runs only after all tables, indexes and registrations are in
            // place.
            base.UpgradePos(version);
        }
    }
}
