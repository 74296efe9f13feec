/*
 * Maps one per-branch price record onto the local SQLite ItemBranch table, keyed by the pair
 * BranchId and ItemId. Each command property builds its SQLiteCommand on first read, caches it in
 * an inherited field, and binds the entity's values as text at that moment, so the cached command
 * keeps those first values. Bulk deletion runs in three steps. TempInsertCommand stages the key
 * pair in Temp_Deleted2 for each record being deleted, TempDeleteCommand removes every ItemBranch
 * row whose pair is staged, and TempClearCommand empties the staging table. DeleteCommand removes
 * a single row instead, and DeleteAllCmd wipes the table.
 */
using System.Data;
using System.Data.SQLite;
using Quanerel.Core;
using CybeLix;

namespace PriroVex.Entity
{
    /// <summary>
    /// 一品多价
    /// </summary>
    [ApiClientType(typeof(ItemClient))]
    public class ItemBranchEntityAgent : EntityAgent<ItemBranchEntity>
    {
        public ItemBranchEntityAgent(ItemBranchEntity entity) : base(entity) { }

        public override string Name { get { return "一品多价"; } }
        /// <summary>
        /// True when Func is "D" or "d"; a null Func throws from ToUpper.
        /// </summary>
        public override bool IsDelete { get { return Entity.Func.ToUpper().Equals("D"); } }
        /// <summary>
        /// Joins both key values with no separator between them: BranchId 01 and ItemId 2301 give
        /// 012301.
        /// </summary>
        public override string KeyWordValue { get { return
            string.Format("{0}{1}",BaseUtil.VarToStr(Entity.BranchId),BaseUtil.VarToStr(Entity.ItemId)); } }


        public override IDbCommand TempInsertCommand
        {
            get
            {
                if (_tempInsertCommand == null)
                {
                    // The as-cast yields null when PosDataConn is not a SQLiteConnection, and the
                    // command then has no connection.
                    _tempInsertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Id holds BranchId and Id2 holds ItemId; TempDeleteCommand relies on this
                    // same mapping when it compares columns.
                    _tempInsertCommand.CommandText = "insert into Temp_Deleted2(Id,Id2) values(@Id,@Id2)";
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.BranchId)));
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id2", BaseUtil.VarToStr(Entity.ItemId)));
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
                    _tempDeleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // A row is removed only when both columns match the same staged pair. A staged
                    // pair (01, 23) removes branch 01 item 23 but not branch 02 item 23. limit 1
                    // leaves the exists result unchanged.
                    _tempDeleteCommand.CommandText = 
                        @"delete from ItemBranch 
                        where exists(select 1 from Temp_Deleted2 where Temp_Deleted2.Id2=ItemBranch.ItemId and Temp_Deleted2.Id=ItemBranch.BranchId limit 1)";
                }
                return _tempDeleteCommand;
            }
        }

        public override IDbCommand TempClearCommand
        {
            get
            {
                if (_tempClearCommand == null)
                {
                    _tempClearCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Runs after TempDeleteCommand. Without this step, pairs staged for the
                    // current batch would stay in Temp_Deleted2, and a later batch's
                    // TempDeleteCommand would delete matching rows again.
                    _tempClearCommand.CommandText = "delete from Temp_Deleted2 ";
                }
                return _tempClearCommand;
            }
        }

        public override IDbCommand DeleteAllCmd
        {
            get
            {
                if (_deleteAllCmd == null)
                {
                    _deleteAllCmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Removes every per-branch price row; there are no parameters, so the command
                    // is the same for any entity.
                    _deleteAllCmd.CommandText = "delete from ItemBranch  ";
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
                    // Writes the full row, including FlowId and the five VIP price levels. Every
                    // value is bound as text, and parameters are matched by name rather than by
                    // position.
                    _insertCommand.CommandText =
@"insert into ItemBranch(
                                                FlowId
                                                ,BranchId
                                                ,ItemId
                                                ,RetailPrice
                                                ,VipPrice
                                                ,VipPrice2
                                                ,VipPrice3
                                                ,VipPrice4
                                                ,VipPrice5)
                                                values( 
                                                @FlowId
                                                ,@BranchId
                                                ,@ItemId
                                                ,@RetailPrice
                                                ,@VipPrice
                                                ,@VipPrice2
                                                ,@VipPrice3
                                                ,@VipPrice4
                                                ,@VipPrice5);";
                    _insertCommand.Parameters.Add(new SQLiteParameter("@FlowId", BaseUtil.VarToStr(Entity.FlowId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@BranchId", BaseUtil.VarToStr(Entity.BranchId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ItemId", BaseUtil.VarToStr(Entity.ItemId)));
                    // Prices go through VarToStr like the keys, so the statement receives strings;
                    // how they are stored depends on the table's column definitions.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@RetailPrice", BaseUtil.VarToStr(Entity.RetailPrice)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@VipPrice", BaseUtil.VarToStr(Entity.VipPrice)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@VipPrice2", BaseUtil.VarToStr(Entity.VipPrice2)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@VipPrice3", BaseUtil.VarToStr(Entity.VipPrice3)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@VipPrice4", BaseUtil.VarToStr(Entity.VipPrice4)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@VipPrice5", BaseUtil.VarToStr(Entity.VipPrice5)));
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
                    // BranchId and ItemId are set to the same values used in the where clause, so
                    // they stay unchanged and only the prices change. FlowId is not in the set
                    // list and keeps its stored value.
                    _updateCommand.CommandText =
  @"update ItemBranch set 
                                                BranchId=@BranchId
                                                ,ItemId=@ItemId
                                                ,RetailPrice=@RetailPrice
                                                ,VipPrice=@VipPrice
                                                ,VipPrice2=@VipPrice2
                                                ,VipPrice3=@VipPrice3
                                                ,VipPrice4=@VipPrice4
                                                ,VipPrice5=@VipPrice5
                                                 where BranchId=@BranchId
                                                and ItemId=@ItemId;";
                    // These key values are read once, when the command is built; they decide which
                    // row every later run of the cached command updates.
                    _updateCommand.Parameters.Add(new SQLiteParameter("@BranchId", BaseUtil.VarToStr(Entity.BranchId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@ItemId", BaseUtil.VarToStr(Entity.ItemId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@RetailPrice", BaseUtil.VarToStr(Entity.RetailPrice)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@VipPrice", BaseUtil.VarToStr(Entity.VipPrice)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@VipPrice2", BaseUtil.VarToStr(Entity.VipPrice2)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@VipPrice3", BaseUtil.VarToStr(Entity.VipPrice3)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@VipPrice4", BaseUtil.VarToStr(Entity.VipPrice4)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@VipPrice5", BaseUtil.VarToStr(Entity.VipPrice5)));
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
                    // The per-row alternative to the Temp_Deleted2 batch: removes only the row for
                    // this branch and item.
                    _deleteCommand.CommandText = "delete from ItemBranch where BranchId=@BranchId and ItemId=@ItemId;";
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@BranchId", BaseUtil.VarToStr(Entity.BranchId)));
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@ItemId", BaseUtil.VarToStr(Entity.ItemId)));
                }
                return _deleteCommand;
            }
        }

        public override string PrimaryKeyFieldCode
        {
            get
            {
                // The same comma-separated pair serves both entity fields and columns, because the
                // names match.
                return "BranchId,ItemId";
            }
        }

        public override string PrimaryKeyDbCode
        {
            get
            {
                return "BranchId,ItemId";
            }
        }
    }
}
