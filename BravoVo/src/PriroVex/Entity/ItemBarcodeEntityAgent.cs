/*
 * Maps one item-barcode record from sync data onto the ItemBarcode table of the local SQLite
 * database. Each command property builds its SQLiteCommand on first access, binds the entity
 * values as they are at that moment and caches it in a base field. Deleted records take a two-step
 * path: TempInsertCommand puts each FlowId into Temp_Deleted, then a single TempDeleteCommand
 * removes every ItemBarcode row whose FlowId is listed there. InsertCommand, UpdateCommand and
 * DeleteCommand act on one row by FlowId, and DeleteAllCmd empties the table.
 */
using System;
using System.Data;
using System.Linq;
using CybeLix;
using MiraRen;
using System.Data.SQLite;


namespace PriroVex.Entity
{
    #region 一品多码归属实体对象

    /// <summary>
    /// ApiClientType names ItemClient as the client type for this entity.
    /// </summary>
    [ApiClientType(typeof(ItemClient))]
    public class ItemBarcodeEntityAgent : EntityAgent<ItemBarcodeEntity>
    {
        public ItemBarcodeEntityAgent(ItemBarcodeEntity entity) : base(entity) { }
        public override string Name
        {
            get
            {
                return "一品多码";
            }
        }

              /// <summary>
        /// 是否删除的记录
        /// </summary>
        public override bool IsDelete
        {
            get
            {
                // A record counts as deleted when Func is "D" in either case; for example "d"
                // becomes "D" and gives true. Func must not be null here, since ToUpper is called
                // on it directly.
                return Entity.Func.ToUpper().Equals("D");
            }
        }

        /// <summary>
        /// 主键的值
        /// </summary>
        public override string KeyWordValue
        {
            get
            {
                // FlowId as a string is the record's key value, the same value the temp, update
                // and delete commands bind.
                return Quanerel.Core.BaseUtil.VarToStr(Entity.FlowId);
            }
        }

        /// <summary>
        /// 插入数据sql
        /// </summary>
        public override IDbCommand TempInsertCommand
        {
            get
            {
                if (_tempInsertCommand == null)
                {
                    // PosDataConn is cast with as, so a connection that is not a SQLiteConnection
                    // leaves the command without a connection.
                    _tempInsertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _tempInsertCommand.CommandText = @"insert into Temp_Deleted(Id) values(@FlowId) ";
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@FlowId", Quanerel.Core.BaseUtil.VarToStr(Entity.FlowId)));
                }
                return _tempInsertCommand;
            }
        }
        /// <summary>
        /// 执行临时表的删除，想删除当前表的记录
        /// </summary>
        public override IDbCommand TempDeleteCommand
        {
            get
            {
                if (_tempDeleteCommand == null)
                {
                    _tempDeleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Runs once after the Temp_Deleted inserts, and without them it deletes
                    // nothing. Every Id present in Temp_Deleted counts, whichever record put it
                    // there.
                    _tempDeleteCommand.CommandText = @"delete from ItemBarcode 
                        where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=ItemBarcode.FlowId limit 1) ";
                }
                return _tempDeleteCommand;
            }
        }

        /// <summary>
        /// 删除数据sql
        /// </summary>
        public override IDbCommand DeleteAllCmd
        {
            get
            {
                if (_deleteAllCmd == null)
                {
                    _deleteAllCmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // No key condition: every barcode row is removed.
                    _deleteAllCmd.CommandText = @"delete from ItemBarcode ";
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
                    _insertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _insertCommand.CommandText = @"insert into ItemBarcode(FlowId,ItemId,Barcode)
                                                 values (@FlowId,@ItemId,@Barcode);";
                    // All three values go through VarToStr, so they are bound as text whatever the
                    // entity property types are.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@FlowId", Quanerel.Core.BaseUtil.VarToStr(Entity.FlowId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ItemId", Quanerel.Core.BaseUtil.VarToStr(Entity.ItemId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Barcode", Quanerel.Core.BaseUtil.VarToStr(Entity.Barcode)));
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
                    _updateCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Matches on FlowId only; if no row has that FlowId, nothing is changed and no
                    // row is added.
                    _updateCommand.CommandText = @"update ItemBarcode set ItemId=@ItemId,Barcode=@Barcode
                                                 where FlowId=@FlowId;";
                    _updateCommand.Parameters.Add(new SQLiteParameter("@FlowId", Quanerel.Core.BaseUtil.VarToStr(Entity.FlowId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@ItemId", Quanerel.Core.BaseUtil.VarToStr(Entity.ItemId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Barcode", Quanerel.Core.BaseUtil.VarToStr(Entity.Barcode)));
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
                    _deleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Removes at most the rows with this FlowId, unlike DeleteAllCmd.
                    _deleteCommand.CommandText = @"delete from ItemBarcode where FlowId=@FlowId;";
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@FlowId", Quanerel.Core.BaseUtil.VarToStr(Entity.FlowId)));
                }
                return _deleteCommand;
            }
        }

        public override string PrimaryKeyFieldCode
        {
            get { return "FlowId"; }
        }

        public override string PrimaryKeyDbCode
        {
            get { return "FlowId"; }
        }
    }

    #endregion
}
