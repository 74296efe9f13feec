/*
 * Builds the SQLite commands that keep one ItemSup row, which links an item to a supplier with
 * purchase prices, in step with an ItemSupEntity. There are no detail rows, so only single-table
 * commands are defined. Each command is created on first access, bound to the entity's values at
 * that moment, and then cached. FlowId is the key throughout: it is the KeyWordValue, the
 * where-clause key for update and delete, and the value queued into Temp_Deleted before
 * TempDeleteCommand removes every queued row.
 */
using System;
using System.Linq;
using System.Data;
using Quanerel.Core;
using ElleRio.BaseInfo;

namespace PriroVex.Entity
{
    /// <summary>
    /// 一品多商
    /// </summary>
    public class ItemSupEntityAgent : EntityAgent<ItemSupEntity>
    {
        public ItemSupEntityAgent(ItemSupEntity entity) : base(entity)
        { }

        #region 实现抽象方法及属性

        /// <summary>
        /// 实体名称
        /// </summary>
        public override string Name
        {
            get { return "一品多商"; }
        }

        /// <summary>
        /// 是否删除操作
        /// </summary>
        public override bool IsDelete
        {
            // The comparison is case-insensitive through ToUpper. Func must be non-null, or this
            // line throws.
            get { return this.Entity.Func.ToUpper().Equals("D"); }
        }

        /// <summary>
        /// 唯一标识
        /// </summary>
        public override string KeyWordValue
        {
            // FlowId, not ItemId or SupplierId, identifies the record. Two rows with the same
            // ItemId and SupplierId are therefore still separate records to these commands.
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
                    // The parameter is named @FlowId, but its value lands in Temp_Deleted.Id,
                    // which is the column TempDeleteCommand compares with ItemSup.FlowId.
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
                    // Removes every ItemSup row whose FlowId is queued in Temp_Deleted, so the
                    // queuing inserts must run first. The command binds no parameters.
                    _tempDeleteCommand.CommandText = @"delete from ItemSup
                        where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=ItemSup.FlowId limit 1) ";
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
                    // No where clause, so this empties the whole ItemSup table.
                    _deleteAllCmd.CommandText = "delete from ItemSup ";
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
                    // All seven columns, including the FlowId key, are written. Nothing here
                    // checks whether that FlowId already exists.
                    _insertCommand.CommandText = @"insert into ItemSup(FlowId,ItemId,SupplierId,MasterFlag,PurchasePrice,LastPurchasePrice,LastPurchaseDate)
                                                 values (@FlowId,@ItemId,@SupplierId,@MasterFlag,@PurchasePrice,@LastPurchasePrice,@LastPurchaseDate);";

                    // Prices and the last purchase date are bound as VarToStr strings, fixed at
                    // the first read of this property.
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@FlowId", BaseUtil.VarToStr(this.Entity.FlowId)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ItemId", BaseUtil.VarToStr(this.Entity.ItemId)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@SupplierId", BaseUtil.VarToStr(this.Entity.SupplierId)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@MasterFlag", BaseUtil.VarToStr(this.Entity.MasterFlag)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@PurchasePrice", BaseUtil.VarToStr(this.Entity.PurchasePrice)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@LastPurchasePrice", BaseUtil.VarToStr(this.Entity.LastPurchasePrice)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@LastPurchaseDate", BaseUtil.VarToStr(this.Entity.LastPurchaseDate)));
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
                    // FlowId stays out of the set list, so an update keeps the key. A FlowId with
                    // no row updates nothing.
                    _updateCommand.CommandText = @"update ItemSup set ItemId=@ItemId,SupplierId=@SupplierId,MasterFlag=@MasterFlag,
                                PurchasePrice=@PurchasePrice,LastPurchasePrice=@LastPurchasePrice,LastPurchaseDate=@LastPurchaseDate
                                                 where FlowId=@FlowId;";

                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@FlowId", BaseUtil.VarToStr(this.Entity.FlowId)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ItemId", BaseUtil.VarToStr(this.Entity.ItemId)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@SupplierId", BaseUtil.VarToStr(this.Entity.SupplierId)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@MasterFlag", BaseUtil.VarToStr(this.Entity.MasterFlag)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@PurchasePrice", BaseUtil.VarToStr(this.Entity.PurchasePrice)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@LastPurchasePrice", BaseUtil.VarToStr(this.Entity.LastPurchasePrice)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@LastPurchaseDate", BaseUtil.VarToStr(this.Entity.LastPurchaseDate)));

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
                    // Deletes only this entity's row. TempDeleteCommand, by contrast, clears every
                    // queued FlowId.
                    _deleteCommand.CommandText = "delete from ItemSup where FlowId=@FlowId;";

                    _deleteCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@FlowId", BaseUtil.VarToStr(this.Entity.FlowId)));
                }

                return _deleteCommand;
            }
        }

        /// <summary>
        /// The entity property and the database column used as the key share the name FlowId.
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
