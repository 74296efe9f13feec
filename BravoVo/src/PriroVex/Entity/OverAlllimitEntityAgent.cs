/*
 * Builds and caches the SQLite commands that keep one OverAlllimit row in step with the wrapped
 * entity, keyed by FlowId throughout. Each command is created on first access, binds the entity's
 * values as strings through VarToStr, and is then reused, so later changes to the entity are not
 * seen. IsDelete reads the entity's Func flag. For bulk removal, FlowIds are staged into
 * Temp_Deleted, and then the parameterless temp delete removes every matching row.
 */
using System;
using System.Data;
using CybeLix;
using System.Data.SQLite;
using Quanerel.Core;
using JalnoVo;

namespace PriroVex.Entity
{
    /// <summary>
    /// Agent for a single OverAlllimit entity; every command here targets the OverAlllimit table
    /// alone.
    /// </summary>
    [ApiClientType(typeof(PromotionClient))]
    public class OverAlllimitEntityAgent : EntityAgent<OverAlllimitEntity>
    {
        public OverAlllimitEntityAgent(OverAlllimitEntity entity) : base(entity)
        {
        }
        public override string Name
        {
            get { return "全场限购"; }
        }

        /// <summary>
        /// True when Func is D in either case, for example d or D; any other value, including an
        /// empty string, gives false. Func must not be null, since ToUpper is called on it
        /// directly.
        /// </summary>
        public override bool IsDelete
        {
            get
            {
                return Entity.Func.ToUpper().Equals("D");
            }
        }

        /// <summary>
        /// Key value as a string from FlowId, the same value that is staged in Temp_Deleted and
        /// matched by the update and delete commands.
        /// </summary>
        public override string KeyWordValue
        {
            get
            {
                return BaseUtil.VarToStr(Entity.FlowId);
            }
        }

        /// <summary>
        /// Stages this FlowId into the Id column of Temp_Deleted, which the temp delete below
        /// compares against OverAlllimit.FlowId.
        /// </summary>
        public override IDbCommand TempInsertCommand
        {
            get
            {
                if (_tempInsertCommand == null)
                {
                    _tempInsertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _tempInsertCommand.CommandText = "insert into Temp_Deleted(Id) values(@Id) ";
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(this.Entity.FlowId)));
                }
                return this._tempInsertCommand;
            }
        }

        /// <summary>
        /// Removes every OverAlllimit row whose FlowId is staged, not just this entity's row, so it
        /// must run after the TempInsertCommand calls for all the rows to be dropped.
        /// </summary>
        public override IDbCommand TempDeleteCommand
        {
            get
            {
                if (_tempDeleteCommand == null)
                {
                    _tempDeleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _tempDeleteCommand.CommandText = @"delete from OverAlllimit 
                        where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=OverAlllimit.FlowId limit 1) ";
                }
                return this._tempDeleteCommand;
            }
        }

        /// <summary>
        /// Without a WHERE clause this empties the whole OverAlllimit table.
        /// </summary>
        public override IDbCommand DeleteAllCmd
        {
            get
            {
                if (_deleteAllCmd == null)
                {
                    _deleteAllCmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _deleteAllCmd.CommandText = "delete from OverAlllimit ";
                }
                return this._deleteAllCmd;
            }
        }

        /// <summary>
        /// Writes all seven columns, with the quantities bound as strings produced by VarToStr
        /// rather than as numbers.
        /// </summary>
        public override IDbCommand InsertCommand
        {
            get
            {
                if (_insertCommand == null)
                {
                    _insertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _insertCommand.CommandText = @"insert into OverAlllimit(FlowId,BranchId,SheetId,ItemId,Barcode,OverAlllimitQty,ActualQty)
                                                 values (@FlowId,@BranchId,@SheetId,@ItemId,@Barcode,@OverAlllimitQty,@ActualQty);";
                    _insertCommand.Parameters.Add(new SQLiteParameter("@FlowId", BaseUtil.VarToStr(this.Entity.FlowId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@BranchId", BaseUtil.VarToStr(this.Entity.BranchId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@SheetId", BaseUtil.VarToStr(this.Entity.SheetId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ItemId", BaseUtil.VarToStr(this.Entity.ItemId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Barcode", BaseUtil.VarToStr(this.Entity.Barcode)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@OverAlllimitQty", BaseUtil.VarToStr(this.Entity.OverAlllimitQty)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ActualQty", BaseUtil.VarToStr(this.Entity.ActualQty)));
                }

                return this._insertCommand;
            }
        }

        /// <summary>
        /// Rewrites every column except FlowId on the row matched by FlowId; with no matching row
        /// it changes nothing and inserts nothing.
        /// </summary>
        public override IDbCommand UpdateCommand
        {
            get
            {
                if (_updateCommand == null)
                {
                    _updateCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _updateCommand.CommandText = @"update OverAlllimit set BranchId=@BranchId,SheetId=@SheetId,ItemId=@ItemId,Barcode=@Barcode,OverAlllimitQty=@OverAlllimitQty,ActualQty=@ActualQty  
                                                 where FlowId=@FlowId;";
                    _updateCommand.Parameters.Add(new SQLiteParameter("@FlowId", BaseUtil.VarToStr(this.Entity.FlowId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@BranchId", BaseUtil.VarToStr(this.Entity.BranchId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@SheetId", BaseUtil.VarToStr(this.Entity.SheetId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@ItemId", BaseUtil.VarToStr(this.Entity.ItemId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Barcode", BaseUtil.VarToStr(this.Entity.Barcode)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@OverAlllimitQty", BaseUtil.VarToStr(this.Entity.OverAlllimitQty)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@ActualQty", BaseUtil.VarToStr(this.Entity.ActualQty)));
                }

                return this._updateCommand;
            }
        }

        /// <summary>
        /// Deletes just this entity's row by FlowId, unlike TempDeleteCommand, which acts on all
        /// staged ids.
        /// </summary>
        public override IDbCommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    _deleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _deleteCommand.CommandText = "delete from OverAlllimit where FlowId=@FlowId;";
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@FlowId", BaseUtil.VarToStr(this.Entity.FlowId)));
                }

                return this._deleteCommand;
            }
        }

        /// <summary>
        /// The entity field and the database column share the name FlowId.
        /// </summary>
        public override string PrimaryKeyFieldCode
        {
            get
            {
                return "FlowId";
            }
        }

        public override string PrimaryKeyDbCode
        {
            get
            {
                return "FlowId";
            }
        }
        /// <summary>
        /// No follow-up work runs when syncing finishes, whatever finishType is passed.
        /// </summary>
        public override void OnCompleteSync(OperFinishType finishType)
        {
        }
    }
}
