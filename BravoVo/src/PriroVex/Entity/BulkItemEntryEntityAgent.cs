/*
 * Maps one bulk-item component row, which links a BulkItemId to an ItemId under a FlowId, onto the
 * local SQLite BulkItemEntry table. Each command is built on first access and cached, with
 * parameters taken from the wrapped entity at that moment, so each entity needs its own agent.
 * Row-level insert, update and delete match on FlowId, while the Temp_Deleted pair stages FlowIds
 * and then removes them in one statement.
 */
using System;
using System.Linq;
using CybeLix;
using PriroVex.Util;
using PriroVex;
using System.Data;

namespace PriroVex.Entity
{
    /// <summary>
    /// 散装商品成分
    /// </summary>
    [ApiClientType(typeof(ItemClient))]
    public class BulkItemEntryEntityAgent : EntityAgent<BulkItemEntryEntity>
    {
        public BulkItemEntryEntityAgent(BulkItemEntryEntity entity)
            : base(entity)
        { 
        
        }

        public override string Name
        {
            get { return "散装商品成分"; }
        }

        public override bool IsDelete
        {
            get
            {
                // Func must be non-null; a 'D' in either case marks the row as a deletion.
                return this.Entity.Func.ToUpper().Equals("D");
            }
        }

        public override string KeyWordValue
        {
            get
            {
                // The key value is ItemId, while every command below matches rows on FlowId.
                return Quanerel.Core.BaseUtil.VarToStr(Entity.ItemId);
            }
        }

        public override IDbCommand TempInsertCommand
        {
            get
            {
                if (_tempInsertCommand == null)
                {
                    // Stages this entity's FlowId in Temp_Deleted; run it for each row to be
                    // removed before TempDeleteCommand runs.
                    _tempInsertCommand = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    _tempInsertCommand.CommandText = @"insert into Temp_Deleted(Id) values(@Id) ";
                    _tempInsertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Id", Quanerel.Core.BaseUtil.VarToStr(Entity.FlowId)));
                }
                return _tempInsertCommand;
            }
        }

        public override IDbCommand TempDeleteCommand
        {
            get
            {
                if (_tempDeleteCommand == null)
                {
                    _tempDeleteCommand = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    // Deletes every entry whose FlowId is staged in Temp_Deleted; it has no
                    // parameters, so it acts on all ids staged so far.
                    _tempDeleteCommand.CommandText = @"delete from BulkItemEntry 
                        where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=BulkItemEntry.FlowId limit 1) ";
                }
                return _tempDeleteCommand;
            }
        }

        public override IDbCommand DeleteAllCmd
        {
            get
            {
                if (_deleteAllCmd == null)
                {
                    _deleteAllCmd = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    // Removes all rows, with no filter.
                    _deleteAllCmd.CommandText = @"delete from BulkItemEntry ";
                }
                return _deleteAllCmd;
            }

        }
           
        public override IDbCommand InsertCommand
        {
            get
            {
                if (_insertCommand == null)
                {
                    _insertCommand = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    _insertCommand.CommandText = @"insert into BulkItemEntry(FlowId,BulkItemId,ItemId)
                                                 values (@FlowId,@BulkItemId,@ItemId);";
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@FlowId", Quanerel.Core.BaseUtil.VarToStr(Entity.FlowId)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@BulkItemId", Quanerel.Core.BaseUtil.VarToStr(Entity.BulkItemId)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ItemId", Quanerel.Core.BaseUtil.VarToStr(Entity.ItemId)));
                }
                return _insertCommand;
            }
        }
        
        public override IDbCommand UpdateCommand
        {
            get
            {

                if (_updateCommand == null)
                {
                    _updateCommand = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    // FlowId only selects the row, and BulkItemId and ItemId are overwritten.
                    // Parameters are bound by name, so adding them in a different order from the
                    // statement has no effect.
                    _updateCommand.CommandText = @"update BulkItemEntry set BulkItemId=@BulkItemId,ItemId=@ItemId
                                                 where FlowId=@FlowId;";
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@FlowId", Quanerel.Core.BaseUtil.VarToStr(Entity.FlowId)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@BulkItemId", Quanerel.Core.BaseUtil.VarToStr(Entity.BulkItemId)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ItemId", Quanerel.Core.BaseUtil.VarToStr(Entity.ItemId)));
                }
                return _updateCommand;
            }
        }

        public override IDbCommand DeleteCommand
        {
            get
            {

                if (_deleteCommand == null)
                {
                    _deleteCommand = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    // Deletes only the entry with this FlowId; a FlowId with no local row deletes
                    // nothing.
                    _deleteCommand.CommandText = @"delete from BulkItemEntry where FlowId=@FlowId;";
                    _deleteCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@FlowId", Quanerel.Core.BaseUtil.VarToStr(Entity.FlowId)));
                }
                return _deleteCommand;
            }
        }

        public override string PrimaryKeyFieldCode
        {
            get
            {

                // The entity-side key is ItemId while the database key below is FlowId, so code
                // reading these two properties gets different columns.
                return "ItemId";
            }
        }

        public override string PrimaryKeyDbCode
        {
            get
            {

                return "FlowId";
            }
        }
    }

}
