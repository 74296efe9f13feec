/*
 * Keeps the local SQLite tables for combo items in step with one incoming combo record, which is a
 * header, an entry or a replacement row depending on which ids it carries. The entity's
 * ParentItemId and ReplaceItemId choose the table: both empty means ComboItem, only ParentItemId
 * set means ComboItemEntry, and both set means ComboItemEntryReplace. Each command is built the
 * first time it is read and then reused. Batch deletes go through the Temp_Deleted3 key table:
 * keys are added, matching rows are removed from all three tables, then the key table is emptied.
 */
using System;
using System.Linq;
using ElleRio.BaseInfo;
using System.Data;
using System.Data.SQLite;
using Quanerel.Core;

namespace PriroVex.Entity
{
    /// <summary>
    /// 套餐明细的代理实体类
    /// </summary>
    public class ComboItemEntityAgent : EntityAgent<ComboItemEntity>
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ComboItemEntityAgent(ComboItemEntity entity) : base(entity) { }
        /// <summary>
        /// 名字
        /// </summary>
        public override string Name
        {
            get { return "商品套餐"; }
        }

        /// <summary>
        /// 是否是删除数据
        /// </summary>
        public override bool IsDelete
        {
            // ToUpper makes the check case-insensitive, so a Func of "d" or "D" both mark the
            // record as a delete.
            get { return this.Entity.Func.ToUpper().Equals("D"); }
        }

        /// <summary>
        /// 主键条件信息
        /// </summary>
        public override string KeyWordValue
        {
            get
            {
                // Joins the three ids with no separator, so ComboItemId "C1" with ParentItemId
                // "P2" and an empty ReplaceItemId gives "C1P2".
                return $"{BaseUtil.VarToStr(this.Entity.ComboItemId)}{BaseUtil.VarToStr(this.Entity.ParentItemId)}{BaseUtil.VarToStr(this.Entity.ReplaceItemId)}";
            }
        }

        /// <summary>
        /// 插入commandtext  
        /// </summary>
        public override IDbCommand TempInsertCommand
        {
            get
            {
                // The command and its parameter values are captured from the entity on first
                // access, so later changes to the entity are not seen by a cached command.
                if (_tempInsertCommand == null)
                {
                    _tempInsertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Stores the full key triple, with empty parts kept, so that TempDeleteCommand
                    // can tell header, entry and replacement keys apart by which columns are
                    // empty.
                    _tempInsertCommand.CommandText = "insert into Temp_Deleted3(Id,Id2,Id3) values(@Id,@Id2,@Id3)";
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(this.Entity.ComboItemId)));
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id2", BaseUtil.VarToStr(this.Entity.ParentItemId)));
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id3", BaseUtil.VarToStr(this.Entity.ReplaceItemId)));
                }
                return _tempInsertCommand;

            }
        }


        /// <summary>
        /// 删除临时表数据
        /// </summary>
        public override IDbCommand TempDeleteCommand
        {
            get
            {
                if (_tempDeleteCommand == null)
                {
                    _tempDeleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Each statement picks its own kind of key: header rows match when Id2 and Id3
                    // are both empty, entry rows when only Id3 is empty, and replacement rows when
                    // all three ids match. The result depends on what Temp_Deleted3 holds when
                    // this runs, so keys must be inserted before it and cleared after it, or stale
                    // keys would delete rows on a later run.
                    _tempDeleteCommand.CommandText = @"delete from ComboItem 
                        where exists(select 1 from Temp_Deleted3 where Temp_Deleted3.Id=ComboItem.ItemId and Temp_Deleted3.Id2='' and Temp_Deleted3.Id3='' limit 1);
                                                            delete from ComboItemEntry 
                        where exists(select 1 from Temp_Deleted3 where Temp_Deleted3.Id=ComboItemEntry.ComboItemId and Temp_Deleted3.Id2=ComboItemEntry.ItemId and Temp_Deleted3.Id3='' limit 1);
                                                            delete from ComboItemEntryReplace 
                        where exists(select 1 from Temp_Deleted3 where Temp_Deleted3.Id=ComboItemEntryReplace.ComboItemId and Temp_Deleted3.Id2=ComboItemEntryReplace.ItemId and Temp_Deleted3.Id3=ComboItemEntryReplace.ReplaceItemId limit 1)";
                }
                return _tempDeleteCommand;
            }
        }


        /// <summary>
        /// 清空临时表数据
        /// </summary>
        public override IDbCommand TempClearCommand
        {
            get
            {
                if (_tempClearCommand == null)
                {
                    _tempClearCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Empties the key table so that keys from one batch cannot reach the next run
                    // of TempDeleteCommand.
                    _tempClearCommand.CommandText = "delete from Temp_Deleted3 ";
                }
                return _tempClearCommand;
            }
        }

        /// <summary>
        /// 清空所有数据
        /// </summary>
        public override IDbCommand DeleteAllCmd
        {
            get
            {
                if (_deleteAllCmd == null)
                {
                    _deleteAllCmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Wipes every row of the three combo tables in one command, with no key
                    // filter.
                    _deleteAllCmd.CommandText = @" delete from ComboItem; delete from ComboItemEntry; delete from ComboItemEntryReplace ";
                }
                return _deleteAllCmd;
            }
        }


       

        /// <summary>
        /// 插入数据
        /// </summary>
        public override IDbCommand InsertCommand
        {
            get
            {
                if (_insertCommand == null)
                {
                    _insertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // The first statement fixes which table this agent writes to. For example,
                    // ParentItemId "P2" with an empty ReplaceItemId takes the second branch and
                    // inserts into ComboItemEntry.
                    if (string.IsNullOrEmpty(this.Entity.ParentItemId) && string.IsNullOrEmpty(this.Entity.ReplaceItemId))
                    {
                        _insertCommand.CommandText = @" insert into ComboItem(ItemId)
                                                            values(@ComboItemId);
                                                           ";
                    }
                    else if (!string.IsNullOrEmpty(this.Entity.ParentItemId) && string.IsNullOrEmpty(this.Entity.ReplaceItemId))
                    {
                        _insertCommand.CommandText = @" insert into ComboItemEntry(ComboItemId,Sequence,ItemId,ActualQty,ActualPrice,SubAmt)
                                                            values(@ComboItemId,@P_Sequence,@ParentItemId,@P_ActualQty,@P_ActualPrice,@P_SubAmt);
                                                         ";
                    }
                    else if (!string.IsNullOrEmpty(this.Entity.ParentItemId) && !string.IsNullOrEmpty(this.Entity.ReplaceItemId))
                    {
                        // In a replacement row, ActualPrice takes the entry's P_ActualPrice and
                        // ReplacePrice takes R_ActualPrice, while Sequence comes from R_Sequence
                        // rather than P_Sequence.
                        _insertCommand.CommandText = @"  insert into ComboItemEntryReplace(ComboItemId,Sequence,ItemId,ActualPrice,ReplaceItemId,ReplacePrice)
                                                            values(@ComboItemId,@R_Sequence,@ParentItemId,@P_ActualPrice,@ReplaceItemId,@R_ActualPrice) ";
                    }
                    // All nine parameters are added whichever statement was chosen, so one
                    // parameter list serves all three insert texts.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ComboItemId", BaseUtil.VarToStr(this.Entity.ComboItemId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@P_Sequence", BaseUtil.VarToStr(this.Entity.P_Sequence)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ParentItemId", BaseUtil.VarToStr(this.Entity.ParentItemId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@P_ActualQty", BaseUtil.VarToStr(this.Entity.P_ActualQty)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@P_ActualPrice", BaseUtil.VarToStr(this.Entity.P_ActualPrice)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@P_SubAmt", BaseUtil.VarToStr(this.Entity.P_SubAmt)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@R_Sequence", BaseUtil.VarToStr(this.Entity.R_Sequence)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ReplaceItemId", BaseUtil.VarToStr(this.Entity.ReplaceItemId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@R_ActualPrice", BaseUtil.VarToStr(this.Entity.R_ActualPrice)));
                }
                return _insertCommand;
            }
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        public override IDbCommand UpdateCommand
        {
            get
            {
                if (_updateCommand == null)
                {
                    _updateCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Only the entry and replacement cases get an update statement. The header
                    // table is written with ItemId alone, which is also its key.
                    if (!string.IsNullOrEmpty(this.Entity.ParentItemId) && string.IsNullOrEmpty(this.Entity.ReplaceItemId))
                    {
                        _updateCommand.CommandText = @" update ComboItemEntry 
                                                            set Sequence = @P_Sequence,ActualQty = @P_ActualQty,ActualPrice = @P_ActualPrice,SubAmt = @P_SubAmt 
                                                          where ComboItemId = @ComboItemId and ItemId = @ParentItemId ;
                                                         ";
                    }
                    else if (!string.IsNullOrEmpty(this.Entity.ParentItemId) && !string.IsNullOrEmpty(this.Entity.ReplaceItemId))
                    {
                        // Rows are matched on the full key triple, and only Sequence and
                        // ReplacePrice change. ActualPrice stays as it was inserted.
                        _updateCommand.CommandText = @"  update ComboItemEntryReplace 
                                                            set Sequence = @R_Sequence,ReplacePrice = @R_ActualPrice 
                                                          where ComboItemId = @ComboItemId and ItemId = @ParentItemId and ReplaceItemId = @ReplaceItemId ; "; 
                    }
                    // As in InsertCommand, the full parameter set is bound whichever update text
                    // was chosen.
                    _updateCommand.Parameters.Add(new SQLiteParameter("@ComboItemId", BaseUtil.VarToStr(this.Entity.ComboItemId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@P_Sequence", BaseUtil.VarToStr(this.Entity.P_Sequence)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@ParentItemId", BaseUtil.VarToStr(this.Entity.ParentItemId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@P_ActualQty", BaseUtil.VarToStr(this.Entity.P_ActualQty)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@P_ActualPrice", BaseUtil.VarToStr(this.Entity.P_ActualPrice)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@P_SubAmt", BaseUtil.VarToStr(this.Entity.P_SubAmt)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@R_Sequence", BaseUtil.VarToStr(this.Entity.R_Sequence)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@ReplaceItemId", BaseUtil.VarToStr(this.Entity.ReplaceItemId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@R_ActualPrice", BaseUtil.VarToStr(this.Entity.R_ActualPrice)));
                }
                return _updateCommand;
            }
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        public override IDbCommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    _deleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Uses the same id tests as InsertCommand, so a delete removes the row from
                    // the table that the matching insert wrote to.
                    if (string.IsNullOrEmpty(this.Entity.ParentItemId) && string.IsNullOrEmpty(this.Entity.ReplaceItemId))
                    {
                        _deleteCommand.CommandText = @" delete from ComboItem where ItemId=@ComboItemId;";
                    }
                    else if (!string.IsNullOrEmpty(this.Entity.ParentItemId) && string.IsNullOrEmpty(this.Entity.ReplaceItemId))
                    {
                        _deleteCommand.CommandText = @" delete from ComboItemEntry where ComboItemId = @ComboItemId and ItemId = @ParentItemId;
                                                         ";
                    }
                    else if (!string.IsNullOrEmpty(this.Entity.ParentItemId) && !string.IsNullOrEmpty(this.Entity.ReplaceItemId))
                    {
                        _deleteCommand.CommandText = @" delete from ComboItemEntryReplace where ComboItemId = @ComboItemId and ItemId = @ParentItemId and ReplaceItemId = @ReplaceItemId; ";
                    }
                    // Only the three key values are needed here, because each delete text filters
                    // on key columns alone.
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@ComboItemId", BaseUtil.VarToStr(this.Entity.ComboItemId)));
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@ParentItemId", BaseUtil.VarToStr(this.Entity.ParentItemId)));
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@ReplaceItemId", BaseUtil.VarToStr(this.Entity.ReplaceItemId)));
                }
                return _deleteCommand;
            }
        }

        /// <summary>
        /// 主键字段
        /// </summary>
        public override string PrimaryKeyFieldCode
        {
            // Lists the same three ids, in the same order, that KeyWordValue joins and
            // Temp_Deleted3 stores.
            get { return "ComboItemId,ParentItemId,ReplaceItemId"; }
        }

        /// <summary>
        /// 主键字段
        /// </summary>
        public override string PrimaryKeyDbCode
        {
            get
            {
                return "ComboItemId,ParentItemId,ReplaceItemId";
            }
        }
    }
}
