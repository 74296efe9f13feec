/*
 * Creates the TareSetting, Picking, PickingItem, PickingOperator and PickBranchItem tables, each
 * only when sqlite_master has no table by that name, then adds three indexes on PickingItem and
 * PickBranchItem under the same kind of check. It ends by registering TareSettingEntity,
 * PickingEntity and PickBranchItemEntity in ts_t_transtype_info with maxFlowId -1, skipping any
 * funname already present, and then calls the base upgrade. The tables are created before the
 * indexes because an index cannot be built on a table that does not exist.
 */
using System;
using MiraRen;

namespace BelleLin.Base
{
    public class Upgrade_V20_2020101501 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            // Convert.ToInt32 turns the scalar count straight into an int, and a result of zero
            // means the table must be created.
            if (Convert.ToInt32(SQLiteHelper.ExecuteScalar_Base("Select count(1) From sqlite_master where tbl_name='TareSetting' and type ='table'")) == 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base(@"
                create table TareSetting
                (
                    Id int,
                    Name varchar(50),
                    TareWeight numeric(16, 3)
                );");
            }

            if (Convert.ToInt32(SQLiteHelper.ExecuteScalar_Base("Select count(1) From sqlite_master where tbl_name='Picking' and type ='table'")) == 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base(@"
                create table Picking
                (
                    PickingNo varchar(20),
                    PickingName varchar(20)
                );");
            }

            // PickingItem rows are linked to a Picking row only through the shared PickingNo text,
            // because no foreign key is declared.
            if (Convert.ToInt32(SQLiteHelper.ExecuteScalar_Base("Select count(1) From sqlite_master where tbl_name='PickingItem' and type ='table'")) == 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base(@"
                create table PickingItem
                (
                    PickingNo varchar(20),
                    Sequence int,
                    ItemId varchar(20),
                    Barcode varchar(20)
                );");
            }

            // Neither column is declared unique, so the same operator and PickingNo pair can be
            // stored more than once.
            if (Convert.ToInt32(SQLiteHelper.ExecuteScalar_Base("Select count(1) From sqlite_master where tbl_name='PickingOperator' and type ='table'")) == 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base(@"
                create table PickingOperator
                (
                    OperatoeId varchar(8),
                    PickingNo varchar(20)
                );");
            }

            // FlowId is the only primary key declared among these tables, so PickBranchItem
            // rejects a second row with the same FlowId; PickTime and OperDate are stored as text.
            if (Convert.ToInt32(SQLiteHelper.ExecuteScalar_Base("SELECT count(1) From sqlite_master where tbl_name='PickBranchItem' and type ='table'")) == 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base(@"
                create table PickBranchItem
                (
					FlowId numeric(16, 0) PRIMARY KEY,
					SheetId varchar(20),
					Sequence int,
					PickState varchar(1),
					BranchId varchar(20),
					ItemId varchar(20),
					Barcode varchar(20),
					BoxId varchar(20),
					OperId varchar(8),
					PickTime varchar(30),
					PsQty numeric(16, 3),
					PickQty numeric(16, 3),
					DiffQty numeric(16, 3),
					Flag varchar(1),
					OperDate varchar(30),
					IsPrint varchar(1)
                );");
            }

            // Each index is looked up by name, table and type in sqlite_master and is created only
            // when that count is zero.
            if (Convert.ToInt32(SQLiteHelper.ExecuteScalar_Base("SELECT count(1) FROM sqlite_master WHERE name ='Idx_PickingItem_ItemId' and tbl_name ='PickingItem' and type ='index' ")) == 0)
            {
                // Because ItemId leads this composite index, it also serves lookups on ItemId
                // alone, not just on ItemId with Barcode.
                SQLiteHelper.ExecuteNonQuery_Base("create index Idx_PickingItem_ItemId on PickingItem(ItemId,Barcode); ");
            }
            if (Convert.ToInt32(SQLiteHelper.ExecuteScalar_Base("SELECT count(1) FROM sqlite_master WHERE name ='Idx_PickBranchItem_BranchId' and tbl_name ='PickBranchItem' and type ='index' ")) == 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base("create index Idx_PickBranchItem_BranchId on PickBranchItem(BranchId); ");
            }
            if (Convert.ToInt32(SQLiteHelper.ExecuteScalar_Base("SELECT count(1) FROM sqlite_master WHERE name ='Idx_PickBranchItem_ItemId' and tbl_name ='PickBranchItem' and type ='index' ")) == 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base("create index Idx_PickBranchItem_ItemId on PickBranchItem(ItemId,Barcode); ");
            }

            // The insert selects constant values behind where not exists, so each funname is added
            // only once and a rerun inserts nothing; laststatus and lastcount start at 0, and
            // lastdate and lasttime start as null.
            SQLiteHelper.ExecuteNonQuery_Base(@"INSERT INTO ts_t_transtype_info(name, funname, laststatus, lastcount, lastdate, lasttime, maxFlowId) 
				            select '预置框', 'TareSettingEntity', 0, 0, NULL, NULL, -1
                            where not exists(select * from ts_t_transtype_info where funname='TareSettingEntity');");
            SQLiteHelper.ExecuteNonQuery_Base(@"INSERT INTO ts_t_transtype_info(name, funname, laststatus, lastcount, lastdate, lasttime, maxFlowId) 
				            select '拣货组', 'PickingEntity', 0, 0, NULL, NULL, -1
                            where not exists(select * from ts_t_transtype_info where funname='PickingEntity');");
            // Each funname is checked on its own, so a database that already holds one of them
            // still gets the other two.
            SQLiteHelper.ExecuteNonQuery_Base(@"INSERT INTO ts_t_transtype_info(name, funname, laststatus, lastcount, lastdate, lasttime, maxFlowId) 
				            select '拣货单', 'PickBranchItemEntity', 0, 0, NULL, NULL, -1
                            where not exists(select * from ts_t_transtype_info where funname='PickBranchItemEntity');");
            base.UpgradePos(version); 
        }
    }
}
