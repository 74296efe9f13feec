/*
 * Maps a print-template entity onto the InvoicePrintTemplate table of the SQLite connection
 * PosDataConn by supplying the SQL commands that the EntityAgent base runs for it. Each command
 * property builds its SQLiteCommand on first read, binds the entity's values at that moment, and
 * returns the same cached object afterwards. The single-row insert, update and delete all use the
 * Id column, which is filled from TemplateId. The Temp pair supports set-based deletes: ids are
 * first staged in Temp_Deleted, and then every template row whose Id was staged is deleted.
 */
using CybeLix;
using DorraVik;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using Quanerel.Core;

namespace PriroVex.Entity
{
    [ApiClientType(typeof(RetailClient))]
    public class InvoicePrintTemplateEntityAgent : EntityAgent<InvoicePrintTemplateEntity>
    {
        public InvoicePrintTemplateEntityAgent(InvoicePrintTemplateEntity entity)
            : base(entity)
        { }

        /// <summary>
        /// Fixed display-name literal for this entity kind; it is not read from the entity.
        /// </summary>
        public override string Name
        {
            get { return "小票套打模板"; }
        }
        /// <summary>
        /// Always false, so this flag never marks an incoming template as a deletion, whatever the
        /// entity holds.
        /// </summary>
        public override bool IsDelete
        {
            get
            {
                return false;
            }
        }

        public override string KeyWordValue
        {
            get { return this.Entity.TemplateId.VarToStr(); }
        }

        /// <summary>
        /// Stages this template's id into Temp_Deleted. The value is bound when the command is
        /// first built, so a later change to TemplateId on the same agent does not reach the cached
        /// command.
        /// </summary>
        public override IDbCommand TempInsertCommand
        {
            get
            {
                if (_tempInsertCommand == null)
                {
                    _tempInsertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _tempInsertCommand.CommandText = "insert into Temp_Deleted(Id) values(@Id) ";
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id", this.Entity.TemplateId.VarToStr()));
                }
                return _tempInsertCommand;
            }
        }

        /// <summary>
        /// Set-based delete that removes every InvoicePrintTemplate row whose Id appears in
        /// Temp_Deleted. It takes no parameters, so it acts on all ids staged so far, not only this
        /// entity's, and must run after the batch's TempInsertCommand calls.
        /// ItemBarcodeUnitEntityAgent stages FlowId values in the same table, so any staged value
        /// that equals a template Id is deleted here too.
        /// </summary>
        public override IDbCommand TempDeleteCommand
        {
            get
            {
                if (_tempDeleteCommand == null)
                {
                    _tempDeleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _tempDeleteCommand.CommandText = @"delete from InvoicePrintTemplate 
                         where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=InvoicePrintTemplate.Id limit 1) ";
                }
                return _tempDeleteCommand;
            }
        }

        /// <summary>
        /// Deletes every template row; there is no WHERE clause and no parameter.
        /// </summary>
        public override IDbCommand DeleteAllCmd
        {
            get
            {
                if (_deleteAllCmd == null)
                {
                    _deleteAllCmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _deleteAllCmd.CommandText = @"delete from InvoicePrintTemplate ";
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

                    // Parameter order does not have to follow the column list, because SQLite
                    // binds by name. DetailItemRowHeight is bound as a decimal, while every other
                    // field goes in as a string.
                    _insertCommand.CommandText = @"insert into InvoicePrintTemplate(Id,Name,Context,BranchGrantFlag,DefaultValue,DetailItemRowHeight)
                                                 values (@Id,@Name,@Context,@BranchGrantFlag,@DefaultValue,@DetailItemRowHeight);";

                    _insertCommand.Parameters.Add(new SQLiteParameter("@Id", Entity.TemplateId.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Name", Entity.Name.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Context", Entity.Context.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@BranchGrantFlag", Entity.BranchGrantFlag.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@DefaultValue", Entity.DefaultValue.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@DetailItemRowHeight", Entity.DetailItemRowHeight.VarToDecimal()));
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
                    // Overwrites every non-key column of the row whose Id equals TemplateId. If no
                    // row has that Id, the statement changes nothing and raises no error.
                    _updateCommand.CommandText = @"update InvoicePrintTemplate set Name=@Name,Context=@Context,BranchGrantFlag=@BranchGrantFlag,DefaultValue=@DefaultValue,DetailItemRowHeight=@DetailItemRowHeight
                                                   where Id=@Id;";
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Id", Entity.TemplateId.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Name", Entity.Name.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Context", Entity.Context.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@BranchGrantFlag", Entity.BranchGrantFlag.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@DefaultValue", Entity.DefaultValue.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@DetailItemRowHeight", Entity.DetailItemRowHeight.VarToDecimal()));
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
                    // Removes only this template's row by Id, unlike TempDeleteCommand, which
                    // works from the whole staged set.
                    _deleteCommand.CommandText = @"delete from InvoicePrintTemplate where Id=@Id;";
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@Id", Entity.TemplateId.VarToStr()));
                }
                return _deleteCommand;
            }
        }

        /// <summary>
        /// Entity property name of the key. It is paired with PrimaryKeyDbCode, which names the
        /// column it maps to (TemplateId to Id).
        /// </summary>
        public override string PrimaryKeyFieldCode
        {
            get { return "TemplateId"; }
        }

        public override string PrimaryKeyDbCode
        {
            get { return "Id"; }
        }
    }

}
