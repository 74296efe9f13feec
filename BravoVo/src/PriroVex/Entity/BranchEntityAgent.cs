/*
 * Turns one downloaded branch record into lazily built SQLite commands against the local Branch
 * table and the Temp_Deleted queue, all on the PosDataConn connection inherited from EntityAgent.
 * Each command property fills a base-class field on first read and returns that same object
 * afterward, so its parameters hold the Entity values of that moment. There are two delete paths.
 * DeleteCommand removes one row by Id directly. TempInsertCommand queues ids that a later
 * TempDeleteCommand removes in one statement, so the queued inserts must run before that delete
 * for it to match anything. KeyWordValue and the primary-key properties describe the same BranchId
 * key, and IsDelete reads the record's Func flag.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SQLite;
using Quanerel.Core;
using CybeLix;

namespace PriroVex.Entity
{
    /// <summary>
    /// Downloaded branch records are written into the local Branch table. The entity's BranchId
    /// maps to the Id column.
    /// </summary>
    [ApiClientType(typeof(BranchClient))]
    public class BranchEntityAgent : EntityAgent<BranchEntity>
    {
        /// <summary>
        /// The entity is handed to the base class and read back as Entity. No command is built
        /// here, so building waits until a command property is first read.
        /// </summary>
        public BranchEntityAgent(BranchEntity entity)
            : base(entity)
        {
        }
        public override string Name
        {
            get { return "门店信息"; }
        }
        /// <summary>
        /// A record is treated as a delete when Func is "D" in any case. Func must not be null
        /// here, or ToUpper throws.
        /// </summary>
        public override bool IsDelete
        {
            get { return Entity.Func.ToUpper().Equals("D"); }
        }
        public override string KeyWordValue
        {
            // Uses the same VarToStr conversion as every @Id parameter below, so the key text
            // reported here matches what the commands bind for this branch.
            get { return BaseUtil.VarToStr(Entity.BranchId); }
        }

        /// <summary>
        /// Each command is built once and cached with the parameter values Entity had at first
        /// access. Later changes to Entity do not reach a cached command.
        /// </summary>
        public override IDbCommand TempInsertCommand
        {
            // The getter only builds and returns the command. It runs no SQL itself, so execution
            // and any transaction belong to the code that takes the command.
            get
            {
                // The field is null only before the first read. After that this branch is skipped
                // and the stored command, with its first bound value, is reused.
                if (_tempInsertCommand == null)
                {
                    // The as cast yields null if PosDataConn is not a SQLiteConnection, which
                    // leaves the command with no connection. PosDataConn must be a SQLite
                    // connection for any of these commands to run.
                    _tempInsertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Queues this branch id in Temp_Deleted so TempDeleteCommand can remove all
                    // queued branches together.
                    _tempInsertCommand.CommandText = "insert into Temp_Deleted(Id) values(@Id) ";
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.BranchId)));
                }
                // Every read returns this same instance, bound to the id captured when it was
                // built.
                return _tempInsertCommand;
            }
        }

        /// <summary>
        /// This is the second step of the queued delete. It reads Temp_Deleted but never clears it,
        /// so ids queued there remain for any later run of this command.
        /// </summary>
        public override IDbCommand TempDeleteCommand
        {
            get
            {
                if (_tempDeleteCommand == null)
                {
                    // This command binds no parameters and reads nothing from Entity, so it has
                    // the same effect whichever agent built it. It matches nothing unless
                    // TempInsertCommand rows were written to Temp_Deleted first.
                    _tempDeleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Deletes every branch whose Id is in Temp_Deleted, not only this one. limit 1
                    // ends the check at the first match.
                    _tempDeleteCommand.CommandText = @"delete from Branch  
                                            where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=Branch.Id limit 1) ";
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
                    // Temp_Deleted is left untouched by this command, so ids already queued there
                    // stay queued.
                    _deleteAllCmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Clears the Branch table with no filter.
                    _deleteAllCmd.CommandText = "delete from Branch  ";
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
                    // The column list and the placeholder list must stay in step name for name.
                    // Adding a column means adding it here, adding a parameter below, and making
                    // the same change in UpdateCommand. Count check: 23 columns, 23 placeholders
                    // and 23 parameters. The statement has no conflict clause, and this code does
                    // not check whether the Id already exists.
                    _insertCommand.CommandText = @"insert into Branch(Id,Name,ParentId,Property,SavingCardFlag,POSFlag,DefaultPOSStorage,UseFlag,ReceiptPrintFlag,SystemId,ManageScope,DeliveryBranchId,Other2,LeagueCreditLine,DutyTimeFlag,DutyTime,PickType,StoneWeightDiff,UnionPayFlag,EInvoiceUrl,RequestBeginTime,RequestEndTime,DeliveryFlag)
                                                 values (@Id,@Name,@ParentId,@Property,@SavingCardFlag,@POSFlag,@DefaultPOSStorage,@UseFlag,@ReceiptPrintFlag,@SystemId,@ManageScope,@DeliveryBranchId,@Other2,@LeagueCreditLine,@DutyTimeFlag,@DutyTime,@PickType,@StoneWeightDiff,@UnionPayFlag,@EInvoiceUrl,@RequestBeginTime,@RequestEndTime,@DeliveryFlag);";
                    // Parameters are added in a different order than the column list. SQLite binds
                    // them by name, so the order does not matter.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.BranchId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Name", BaseUtil.VarToStr(Entity.Name)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ParentId", BaseUtil.VarToStr(Entity.ParentId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@DefaultPOSStorage", BaseUtil.VarToStr(Entity.DefaultPOSStorage)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@POSFlag", BaseUtil.VarToStr(Entity.POSFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Property", BaseUtil.VarToStr(Entity.Property)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ReceiptPrintFlag", BaseUtil.VarToStr(Entity.ReceiptPrintFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@SavingCardFlag", BaseUtil.VarToStr(Entity.SavingCardFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@UseFlag", BaseUtil.VarToStr(Entity.UseFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@SystemId", BaseUtil.VarToStr(Entity.SystemId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ManageScope", BaseUtil.VarToStr(Entity.ManageScope)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@DeliveryBranchId", BaseUtil.VarToStr(Entity.DeliveryBranchId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Other2", BaseUtil.VarToStr(Entity.Other2)));
                    // LeagueCreditLine is the only numeric parameter. The others are all converted
                    // to strings by VarToStr, with null and other values normalized the same way.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@LeagueCreditLine", BaseUtil.VarToFloat(Entity.LeagueCreditLine)));
                    // DutyTime, RequestBeginTime and RequestEndTime are bound as text, so their
                    // stored format is whatever VarToStr produces from the entity values.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@DutyTimeFlag", BaseUtil.VarToStr(Entity.DutyTimeFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@DutyTime", BaseUtil.VarToStr(Entity.DutyTime)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@PickType", BaseUtil.VarToStr(Entity.PickType)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@StoneWeightDiff", BaseUtil.VarToStr(Entity.StoneWeightDiff)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@UnionPayFlag", BaseUtil.VarToStr(Entity.UnionPayFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@EInvoiceUrl", BaseUtil.VarToStr(Entity.EInvoiceUrl)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@RequestBeginTime", BaseUtil.VarToStr(Entity.RequestBeginTime)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@RequestEndTime", BaseUtil.VarToStr(Entity.RequestEndTime)));
                    // This parameter set must mirror the one in UpdateCommand, which binds the
                    // same 23 names with the same conversions.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@DeliveryFlag", BaseUtil.VarToStr(Entity.DeliveryFlag)));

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
                    // Built on the same connection as InsertCommand, so both commands work on the
                    // same Branch table.
                    _updateCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // The update writes every column the insert writes, except Id, which selects
                    // the row.
                    _updateCommand.CommandText = @"update Branch set Name=@Name,
                                                            ParentId=@ParentId,Property=@Property,
                                                            SavingCardFlag=@SavingCardFlag,POSFlag=@POSFlag,DefaultPOSStorage=@DefaultPOSStorage,
                                                            UseFlag=@UseFlag,ReceiptPrintFlag=@ReceiptPrintFlag,SystemId=@SystemId,ManageScope=@ManageScope,
                                                            DeliveryBranchId=@DeliveryBranchId,Other2=@Other2,LeagueCreditLine=@LeagueCreditLine,UnionPayFlag=@UnionPayFlag,
                                                            DutyTimeFlag=@DutyTimeFlag,DutyTime=@DutyTime,PickType=@PickType,StoneWeightDiff=@StoneWeightDiff,
                                                            EInvoiceUrl=@EInvoiceUrl,RequestBeginTime=@RequestBeginTime,RequestEndTime=@RequestEndTime,DeliveryFlag=@DeliveryFlag
                                                        where Id=@Id;";
                    // @Id only feeds the where clause. If no row has this Id, the update changes
                    // nothing and raises no error, so this command never adds a missing branch.
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.BranchId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Name", BaseUtil.VarToStr(Entity.Name)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@ParentId", BaseUtil.VarToStr(Entity.ParentId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@DefaultPOSStorage", BaseUtil.VarToStr(Entity.DefaultPOSStorage)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@POSFlag", BaseUtil.VarToStr(Entity.POSFlag)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Property", BaseUtil.VarToStr(Entity.Property)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@ReceiptPrintFlag", BaseUtil.VarToStr(Entity.ReceiptPrintFlag)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@SavingCardFlag", BaseUtil.VarToStr(Entity.SavingCardFlag)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@UseFlag", BaseUtil.VarToStr(Entity.UseFlag)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@SystemId", BaseUtil.VarToStr(Entity.SystemId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@ManageScope", BaseUtil.VarToStr(Entity.ManageScope)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@DeliveryBranchId", BaseUtil.VarToStr(Entity.DeliveryBranchId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Other2", BaseUtil.VarToStr(Entity.Other2)));
                    // Converted with VarToFloat as in InsertCommand, so LeagueCreditLine keeps the
                    // same numeric form whether the row was inserted or updated.
                    _updateCommand.Parameters.Add(new SQLiteParameter("@LeagueCreditLine", BaseUtil.VarToFloat(Entity.LeagueCreditLine)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@DutyTimeFlag", BaseUtil.VarToStr(Entity.DutyTimeFlag)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@DutyTime", BaseUtil.VarToStr(Entity.DutyTime)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@PickType", BaseUtil.VarToStr(Entity.PickType)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@StoneWeightDiff", BaseUtil.VarToStr(Entity.StoneWeightDiff)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@UnionPayFlag", BaseUtil.VarToStr(Entity.UnionPayFlag)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@EInvoiceUrl", BaseUtil.VarToStr(Entity.EInvoiceUrl)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@RequestBeginTime", BaseUtil.VarToStr(Entity.RequestBeginTime)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@RequestEndTime", BaseUtil.VarToStr(Entity.RequestEndTime)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@DeliveryFlag", BaseUtil.VarToStr(Entity.DeliveryFlag)));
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
                    // Unlike TempDeleteCommand, this statement touches only the row bound below
                    // and does not read Temp_Deleted.
                    _deleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Removes one branch by Id. If the Id is absent, nothing changes and no error
                    // is raised.
                    _deleteCommand.CommandText = "delete from Branch where Id=@Id;";
                    // Bound with the same VarToStr form as TempInsertCommand, so a direct delete
                    // and a delete through the Temp_Deleted queue target the same row for a given
                    // BranchId.
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.BranchId)));
                }
                return _deleteCommand;
            }
        }

        /// <summary>
        /// The field name differs from the column name: entity BranchId maps to database Id.
        /// </summary>
        public override string PrimaryKeyFieldCode
        {
            get { return "BranchId"; }
        }

        public override string PrimaryKeyDbCode
        {
            get { return "Id"; }
        }
    }
}
