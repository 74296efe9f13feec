/*
 * Builds the SQLite commands that write one item combine/split record and its entry rows into the
 * local POS database, each built around a single ItemCombineEntity. Each command property creates
 * its command the first time it is read, binds the entity's values at that moment, and caches it
 * in an inherited field. Later reads return that same object with the same bound values. Header
 * rows live in ItemCombine keyed by Id, and entries live in ItemCombineEntry keyed by FlowId and
 * tied to a header through CombineId. Batch deletion goes through Temp_Deleted: header Ids are
 * queued there first, then two exists-based deletes remove the matching headers and their entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Quanerel.Core;
using ElleRio.Sheet;

namespace PriroVex.Entity
{
    /// <summary>
    /// 商品组合单
    /// </summary>
    [IsBasicInfoEntity(true), ContainDetails(true)/*有从表，需要传送从表信息*/]
    public class ItemCombineEntityAgent : EntityAgent<ItemCombineEntity>
    {
        /// <summary>
        /// Only hands the entity to the base. No command is built until a command property is first
        /// read.
        /// </summary>
        public ItemCombineEntityAgent(ItemCombineEntity entity) : base(entity)
        { }

        #region 实现抽象方法及属性

        /// <summary>
        /// 实体名称
        /// </summary>
        public override string Name
        {
            get { return "组合拆分"; }
        }

        /// <summary>
        /// 是否删除操作
        /// </summary>
        public override bool IsDelete
        {
            // ToUpper makes the check case-insensitive, so both "d" and "D" mark a delete. Func
            // must be set, because a null Func throws at the ToUpper call.
            get { return this.Entity.Func.ToUpper().Equals("D"); }
        }

        /// <summary>
        /// 唯一标识
        /// </summary>
        public override string KeyWordValue
        {
            // The header Id, converted with VarToStr, identifies this record. It is the same value
            // bound by the Temp_Deleted insert and by the Id-keyed update and delete.
            get { return BaseUtil.VarToStr(this.Entity.Id); }
        }

        /// <summary>
        /// 插入删除表命令
        /// </summary>
        public override IDbCommand TempInsertCommand
        {
            get
            {
                // The command is built once per agent. The Id is captured as a parameter value
                // here, so changing Entity.Id after the first read does not change what this
                // command inserts.
                if (_tempInsertCommand == null)
                {
                    _tempInsertCommand = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    // Temp_Deleted.Id receives the header Id. TempDeleteCommand and
                    // TempDelDetailCmd both read it back, so this insert has to run before either
                    // of them.
                    _tempInsertCommand.CommandText = "insert into Temp_Deleted(Id) values (@Id);";

                    _tempInsertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Id", BaseUtil.VarToStr(this.Entity.Id)));
                }

                return _tempInsertCommand;
            }
        }

        /// <summary>
        /// 删除删除表命令
        /// </summary>
        public override IDbCommand TempDeleteCommand
        {
            get
            {
                if (_tempDeleteCommand == null)
                {
                    _tempDeleteCommand = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    // The exists subquery deletes every header whose Id is queued in Temp_Deleted,
                    // not just this entity's. One execution therefore clears everything queued so
                    // far, and the command binds no parameters.
                    _tempDeleteCommand.CommandText = @"delete from ItemCombine 
                         where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=ItemCombine.Id limit 1) ";
                }

                return _tempDeleteCommand;
            }
        }

        /// <summary>
        /// 删除从表命令
        /// </summary>
        public override IDbCommand TempDelDetailCmd
        {
            get
            {
                if (_tempDelDetailCmd == null)
                {
                    _tempDelDetailCmd = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    // Entries are matched on CombineId against the same queued header Ids. For
                    // example, queuing Id 'C1' removes every ItemCombineEntry row whose CombineId
                    // is 'C1', so entries go along with their header.
                    _tempDelDetailCmd.CommandText = @"delete from ItemCombineEntry 
                         where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=ItemCombineEntry.CombineId limit 1) ;";
                }

                return _tempDelDetailCmd;
            }
        }

        /// <summary>
        /// 删除主表所有记录命令
        /// </summary>
        public override IDbCommand DeleteAllCmd
        {
            get
            {
                if (_deleteAllCmd == null)
                {
                    _deleteAllCmd = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    // Clears the whole header table with no filter. Entry rows are left in place
                    // unless DeleteAllDetailCmd also runs.
                    _deleteAllCmd.CommandText = "delete from ItemCombine ";
                }

                return _deleteAllCmd;
            }
        }

        /// <summary>
        /// 删除明细表所有记录命令
        /// </summary>
        public override IDbCommand DeleteAllDetailCmd
        {
            get
            {
                if (_deleteAllDetailCmd == null)
                {
                    _deleteAllDetailCmd = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    _deleteAllDetailCmd.CommandText = "delete from ItemCombineEntry ;";
                }

                return _deleteAllDetailCmd;
            }
        }

        /// <summary>
        /// 主表插入命令
        /// </summary>
        public override IDbCommand InsertCommand
        {
            get
            {
                if (_insertCommand == null)
                {
                    _insertCommand = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    // The placeholders here must match the parameter names added below. SQLite
                    // binds named parameters by name, so the order of the Parameters.Add calls
                    // does not matter.
                    _insertCommand.CommandText = @"insert into ItemCombine(  
                                                Id
                                                ,Name 
                                                ,CombineSplitFlag 
                                                ,ParentItemId 
                                                ,Memo 
                                                ,OperDate 
                                                ,ModifyDate
                                                )
                                                 values (
                                                     @Id
                                                    ,@Name 
                                                    ,@CombineSplitFlag 
                                                    ,@ParentItemId
                                                    ,@Memo
                                                    ,@OperDate
                                                    ,@ModifyDate
                                                   );";

                    // Every value, including the two dates, is converted with BaseUtil.VarToStr
                    // and bound as a string.
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Id", BaseUtil.VarToStr(this.Entity.Id)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Name", BaseUtil.VarToStr(this.Entity.Name)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@CombineSplitFlag", BaseUtil.VarToStr(this.Entity.CombineSplitFlag)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ParentItemId", BaseUtil.VarToStr(this.Entity.ParentItemId)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Memo", BaseUtil.VarToStr(this.Entity.Memo)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@OperDate", BaseUtil.VarToStr(this.Entity.OperDate)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ModifyDate", BaseUtil.VarToStr(this.Entity.ModifyDate)));

                }

                return _insertCommand;
            }
        }

        /// <summary>
        /// 从表插入命令
        /// </summary>
        public override List<IDbCommand> InsertDetailsCommands
        {
            get
            {
                // The list is built once from the Details present at first access. Entries added
                // to Details afterwards get no insert command.
                if (_insertDetailsCommands == null)
                {
                    _insertDetailsCommands = new List<IDbCommand>();
                    string sSql = @"insert into ItemCombineEntry(  
                                                    FlowId
                                                    ,CombineId
                                                    ,ItemId
                                                    ,ItemQty
                                                    ,Memo
                                                    )
                                                 values (
                                                     @FlowId
                                                    ,@CombineId
                                                    ,@ItemId
                                                    ,@ItemQty
                                                    ,@Memo
                                                    );";

                    // Builds one insert command per entry, in Details order. An empty Details list
                    // yields an empty command list.
                    foreach (ItemCombineEntryEntity detail in this.Entity.Details)
                    {
                        System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                        cmd.CommandText = sSql;

                        // FlowId is bound as it is, while the other entry fields go through
                        // VarToStr.
                        cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@FlowId", detail.FlowId));
                        // CombineId comes from the entry itself, not from Entity.Id. Each entry
                        // must already carry its header's Id, or TempDelDetailCmd will not find
                        // it.
                        cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@CombineId", BaseUtil.VarToStr(detail.CombineId)));
                        cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ItemId", BaseUtil.VarToStr(detail.ItemId)));
                        cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ItemQty", BaseUtil.VarToStr(detail.ItemQty)));
                        cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Memo", BaseUtil.VarToStr(detail.Memo)));

                        _insertDetailsCommands.Add(cmd);
                    }

                }

                return _insertDetailsCommands;
            }
        }

        /// <summary>
        /// 主表修改命令
        /// </summary>
        public override IDbCommand UpdateCommand
        {
            get
            {
                if (_updateCommand == null)
                {
                    _updateCommand = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    // Id appears only in the where clause, so an update never changes a header's
                    // key. If no row has this Id, nothing is updated and nothing is inserted.
                    _updateCommand.CommandText = @"update ItemCombine set 
                                                    Name=@Name 
                                                    ,CombineSplitFlag=@CombineSplitFlag 
                                                    ,ParentItemId=@ParentItemId 
                                                    ,Memo=@Memo 
                                                    ,OperDate=@OperDate 
                                                    ,ModifyDate=@ModifyDate
                                                 where Id=@Id;";

                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Id", BaseUtil.VarToStr(this.Entity.Id)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Name", BaseUtil.VarToStr(this.Entity.Name)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@CombineSplitFlag", BaseUtil.VarToStr(this.Entity.CombineSplitFlag)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ParentItemId", BaseUtil.VarToStr(this.Entity.ParentItemId)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Memo", BaseUtil.VarToStr(this.Entity.Memo)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@OperDate", BaseUtil.VarToStr(this.Entity.OperDate)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ModifyDate", BaseUtil.VarToStr(this.Entity.ModifyDate)));

                }

                return _updateCommand;
            }
        }

        /// <summary>
        /// 从表修改命令
        /// </summary>
        public override List<IDbCommand> UpdateDetailsCommands
        {
            get
            {
                if (_updateDetailsCommands == null)
                {
                    _updateDetailsCommands = new List<IDbCommand>();
                    // Entries are matched by FlowId alone, so changing CombineId moves an entry to
                    // another header. An entry whose FlowId has no row updates nothing.
                    string sSql = @"update ItemCombineEntry set 
                                                        CombineId=@CombineId
                                                        ,ItemId=@ItemId
                                                        ,ItemQty=@ItemQty
                                                        ,Memo=@Memo   
                                                 where FlowId=@FlowId;";

                    foreach (ItemCombineEntryEntity detail in this.Entity.Details)
                    {
                        System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                        cmd.CommandText = sSql;

                        cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@FlowId", detail.FlowId));
                        cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@CombineId", BaseUtil.VarToStr(detail.CombineId)));
                        cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ItemId", BaseUtil.VarToStr(detail.ItemId)));
                        cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ItemQty", BaseUtil.VarToStr(detail.ItemQty)));
                        cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Memo", BaseUtil.VarToStr(detail.Memo)));

                        _updateDetailsCommands.Add(cmd);
                    }
                }

                return _updateDetailsCommands;
            }
        }

        /// <summary>
        /// 删除主表命令
        /// </summary>
        public override IDbCommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    _deleteCommand = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    // Removes only this header row. Its entries are removed separately, through
                    // DeleteDetailsCommands or TempDelDetailCmd.
                    _deleteCommand.CommandText = "delete from ItemCombine where Id=@Id;";

                    _deleteCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Id", BaseUtil.VarToStr(this.Entity.Id)));
                }

                return _deleteCommand;
            }
        }

        /// <summary>
        /// 删除从表命令
        /// </summary>
        public override List<IDbCommand> DeleteDetailsCommands
        {
            get
            {
                if (_deleteDetailsCommands == null)
                {
                    _deleteDetailsCommands = new List<IDbCommand>();
                    // Deletes entries one at a time by FlowId, covering only the entries in
                    // Details at first access. TempDelDetailCmd instead matches every entry by
                    // CombineId.
                    string sSql = @"delete from ItemCombineEntry 
                                                 where FlowId=@FlowId;";

                    foreach (ItemCombineEntryEntity detail in this.Entity.Details)
                    {
                        System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                        cmd.CommandText = sSql;

                        cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@FlowId", detail.FlowId));

                        _deleteDetailsCommands.Add(cmd);
                    }
                }

                return _deleteDetailsCommands;
            }
        }

        /// <summary>
        /// For this table, both the entity property and the database column that serve as the key
        /// are named Id.
        /// </summary>
        public override string PrimaryKeyFieldCode
        {
            get { return "Id"; }
        }

        public override string PrimaryKeyDbCode
        {
            get { return "Id"; }
        }

        #endregion
    }
}
