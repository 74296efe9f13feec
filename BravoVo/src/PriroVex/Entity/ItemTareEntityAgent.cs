/*
 * Builds the SQLite commands that keep one ItemTare row, a named tare weight for an item, in step
 * with an ItemTareEntity. Like ItemSupEntityAgent, it defines only single-table commands. Each
 * command is created on first access, bound to the entity's values at that moment, and cached.
 * FlowId keys every command and is also the value queued into Temp_Deleted, so TempDeleteCommand
 * can remove all queued rows in one statement.
 */
using System;
using System.Linq;
using System.Data;
using Quanerel.Core;
using ElleRio.BaseInfo;

namespace PriroVex.Entity
{
    /// <summary>
    /// 商品皮重
    /// </summary>
    public class ItemTareEntityAgent : EntityAgent<ItemTareEntity>
    {
        public ItemTareEntityAgent(ItemTareEntity entity) : base(entity)
        { }

        #region 实现抽象方法及属性

        /// <summary>
        /// 实体名称
        /// </summary>
        public override string Name
        {
            get { return "商品皮重"; }
        }

        /// <summary>
        /// 是否删除操作
        /// </summary>
        public override bool IsDelete
        {
            // The comparison is case-insensitive through ToUpper. A null Func throws here.
            get { return this.Entity.Func.ToUpper().Equals("D"); }
        }

        /// <summary>
        /// 唯一标识
        /// </summary>
        public override string KeyWordValue
        {
            // FlowId identifies the row. Rows are told apart by FlowId even when their ItemId
            // matches.
            get { return BaseUtil.VarToStr(this.Entity.FlowId); }
        }

        /// <summary>
        /// 插入删除表命令
        /// </summary>
        public override IDbCommand TempInsertCommand
        {
            get
            {
                if (_tempInsertCommand == null)
                {
                    _tempInsertCommand = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    // Queues this FlowId in Temp_Deleted.Id. This must run before
                    // TempDeleteCommand.
                    _tempInsertCommand.CommandText = "insert into Temp_Deleted(Id) values(@FlowId) ";

                    _tempInsertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@FlowId", BaseUtil.VarToStr(this.Entity.FlowId)));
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
                    // Removes every ItemTare row whose FlowId appears in Temp_Deleted, covering
                    // all queued entities and not just this one.
                    _tempDeleteCommand.CommandText = @"delete from ItemTare 
                        where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=ItemTare.FlowId limit 1) ";
                }

                return _tempDeleteCommand;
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
                    // Unfiltered, so it clears the whole ItemTare table.
                    _deleteAllCmd.CommandText = "delete from ItemTare ";
                }

                return _deleteAllCmd;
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
                    // Weight is converted by VarToStr like every other field. All values are fixed
                    // when this property is first read.
                    _insertCommand.CommandText = @"insert into ItemTare(FlowId,ItemId,Name,Weight)
                                                 values (@FlowId,@ItemId,@Name,@Weight);";

                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@FlowId", BaseUtil.VarToStr(this.Entity.FlowId)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ItemId", BaseUtil.VarToStr(this.Entity.ItemId)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Name", BaseUtil.VarToStr(this.Entity.Name)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Weight", BaseUtil.VarToStr(this.Entity.Weight)));
                }

                return _insertCommand;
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
                    // Only ItemId, Name and Weight change. Because the where clause is on FlowId,
                    // an unknown FlowId updates nothing.
                    _updateCommand.CommandText = @"update ItemTare set ItemId=@ItemId,Name=@Name,Weight=@Weight
                                                 where FlowId=@FlowId;";

                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@FlowId", BaseUtil.VarToStr(this.Entity.FlowId)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ItemId", BaseUtil.VarToStr(this.Entity.ItemId)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Name", BaseUtil.VarToStr(this.Entity.Name)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Weight", BaseUtil.VarToStr(this.Entity.Weight)));

                }

                return _updateCommand;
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
                    // Deletes just this entity's row, by FlowId.
                    _deleteCommand.CommandText = "delete from ItemTare where FlowId=@FlowId;";

                    _deleteCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@FlowId", BaseUtil.VarToStr(this.Entity.FlowId)));
                }

                return _deleteCommand;
            }
        }

        /// <summary>
        /// The entity property and the database column used as the key are both FlowId.
        /// </summary>
        public override string PrimaryKeyFieldCode
        {
            get { return "FlowId"; }
        }

        public override string PrimaryKeyDbCode
        {
            get { return "FlowId"; }
        }

        #endregion
    }
}
