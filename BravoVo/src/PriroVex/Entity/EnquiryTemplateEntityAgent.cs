/*
 * Builds and caches the SQLite commands that write an enquiry template and its entry rows into the
 * local POS database, with one agent wrapping one entity. Each command property creates its
 * command on first access against PosDataConn, binds the entity's values as parameters at that
 * moment, and returns the same instance on every later access, so values changed on the entity
 * afterwards are not picked up. Parent rows live in EnquiryTemplate keyed by Id. Entry rows live
 * in EnquiryTemplateEntry keyed by FlowId and point back to their template through TemplateId.
 * Bulk removal takes two steps: ids are first staged into Temp_Deleted, then the temp delete
 * commands remove every parent and entry row whose id is staged.
 */
using System.Data;
using CybeLix;
using System.Data.SQLite;
using Quanerel.Core;
using System.Collections.Generic;
using JalnoVo;

namespace PriroVex.Entity
{
    /// <summary>
    /// Agent for one template entity; every command below reads the wrapped entity through Entity,
    /// which is handed to the base constructor.
    /// </summary>
    [IsBasicInfoEntity(true)]
    [ContainDetails(true)]
    [ApiClientType(typeof(SheetClient))]
    public class EnquiryTemplateEntityAgent : EntityAgent<EnquiryTemplateEntity>
    {
        public EnquiryTemplateEntityAgent(EnquiryTemplateEntity entity) : base(entity)
        {

        }
        /// <summary>
        /// Fixed label for this entity kind, independent of the wrapped entity's own Name field.
        /// </summary>
        public override string Name
        {
            get { return "要货模板"; }
        }

        public override string KeyWordValue
        {
            get
            {
                return BaseUtil.VarToStr(Entity.Id);
            }
        }

        /// <summary>
        /// Stages this template's Id into Temp_Deleted so the parameterless temp delete commands
        /// can find it; the Id is captured when the command is first built.
        /// </summary>
        public override IDbCommand TempInsertCommand
        {
            get
            {
                if (_tempInsertCommand == null)
                {
                    _tempInsertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _tempInsertCommand.CommandText = "insert into Temp_Deleted(Id) values (@Id);";
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(this.Entity.Id)));
                }

                return this._tempInsertCommand;
            }
        }

        /// <summary>
        /// Removes every EnquiryTemplate row whose Id is present in Temp_Deleted, not only this
        /// entity's row, so it has an effect only after the ids to drop have been staged with
        /// TempInsertCommand. Example: with ids A and B staged, rows A and B are deleted and row C
        /// stays.
        /// </summary>
        public override IDbCommand TempDeleteCommand
        {
            get
            {
                if (_tempDeleteCommand == null)
                {
                    _tempDeleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _tempDeleteCommand.CommandText = @"delete from EnquiryTemplate 
                         where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=EnquiryTemplate.Id limit 1) ";
                }

                return this._tempDeleteCommand;
            }
        }

        /// <summary>
        /// Entry counterpart of TempDeleteCommand: it matches Temp_Deleted.Id against
        /// EnquiryTemplateEntry.TemplateId, so staging one template Id removes all of that
        /// template's entry rows at once.
        /// </summary>
        public override IDbCommand TempDelDetailCmd
        {
            get
            {
                if (_tempDelDetailCmd == null)
                {
                    _tempDelDetailCmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _tempDelDetailCmd.CommandText = @"delete from EnquiryTemplateEntry 
                         where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=EnquiryTemplateEntry.TemplateId limit 1) ";
                }

                return this._tempDelDetailCmd;
            }
        }

        /// <summary>
        /// No WHERE clause: this empties the whole EnquiryTemplate table and leaves
        /// EnquiryTemplateEntry untouched; DeleteAllDetailCmd clears that table separately.
        /// </summary>
        public override IDbCommand DeleteAllCmd
        {
            get
            {
                if (_deleteAllCmd == null)
                {
                    _deleteAllCmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _deleteAllCmd.CommandText = "delete from EnquiryTemplate ";
                }

                return this._deleteAllCmd;
            }
        }

        /// <summary>
        /// Empties the whole EnquiryTemplateEntry table, whichever template the rows belong to.
        /// </summary>
        public override IDbCommand DeleteAllDetailCmd
        {
            get
            {
                if (_deleteAllDetailCmd == null)
                {
                    _deleteAllDetailCmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _deleteAllDetailCmd.CommandText = "delete from EnquiryTemplateEntry ";
                }

                return this._deleteAllDetailCmd;
            }
        }

        /// <summary>
        /// Inserts the parent row only; entry rows come from InsertDetailsCommands. Every text
        /// field goes through VarToStr before it is bound.
        /// </summary>
        public override IDbCommand InsertCommand
        {
            get
            {
                if (_insertCommand == null)
                {
                    _insertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _insertCommand.CommandText = @"insert into EnquiryTemplate(  
                                                Id
                                                ,Name 
                                                ,OperBranchId 
                                                ,OperDate 
                                                ,OperId 
                                                ,Memo 
                                                )
                                                 values (
                                                     @Id
                                                    ,@Name 
                                                    ,@OperBranchId 
                                                    ,@OperDate 
                                                    ,@OperId
                                                    ,@Memo);";
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(this.Entity.Id)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Name", BaseUtil.VarToStr(this.Entity.Name)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@OperBranchId", BaseUtil.VarToStr(this.Entity.OperBranchId)));
                    // OperDate is normalized through VarToDate and stored as text, with the year
                    // first, zero-padded fields and a 24-hour time with seconds, so stored values
                    // sort in time order when compared as strings.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@OperDate", BaseUtil.VarToDate(this.Entity.OperDate).ToString("yyyy-MM-dd HH:mm:ss")));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@OperId", BaseUtil.VarToStr(this.Entity.OperId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Memo", BaseUtil.VarToStr(this.Entity.Memo)));
                }

                return this._insertCommand;
            }
        }

        /// <summary>
        /// Builds one insert command per element of Entity.Details. All of them share the same SQL
        /// text, but each has its own parameters, and an empty Details collection yields an empty
        /// list. The list is built only once, so details added after the first access get no
        /// command.
        /// </summary>
        public override List<IDbCommand> InsertDetailsCommands
        {
            get
            {
                if (_insertDetailsCommands == null)
                {
                    _insertDetailsCommands = new List<IDbCommand>();
                    string sql = @"insert into EnquiryTemplateEntry(  
                                                    FlowId
                                                    ,TemplateId
                                                    ,Sequence
                                                    ,ItemId
                                                    ,MinActualQty
                                                    ,MaxActualQty
                                                    ,Memo)
                                                 values (
                                                     @FlowId
                                                    ,@TemplateId
                                                    ,@Sequence
                                                    ,@ItemId
                                                    ,@MinActualQty
                                                    ,@MaxActualQty
                                                    ,@Memo);";
                    foreach (EnquiryTemplateEntryEntity detail in this.Entity.Details)
                    {
                        SQLiteCommand insertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                        insertCommand.CommandText = sql;
                        // FlowId is bound as its raw value, while the other columns are converted
                        // to strings through VarToStr.
                        insertCommand.Parameters.Add((new SQLiteParameter("@FlowId", detail.FlowId)));
                        // TemplateId is read from each detail rather than copied from the parent's
                        // Id.
                        insertCommand.Parameters.Add((new SQLiteParameter("@TemplateId", BaseUtil.VarToStr(detail.TemplateId))));
                        insertCommand.Parameters.Add((new SQLiteParameter("@Sequence", BaseUtil.VarToStr(detail.Sequence))));
                        insertCommand.Parameters.Add((new SQLiteParameter("@ItemId", BaseUtil.VarToStr(detail.ItemId))));
                        insertCommand.Parameters.Add((new SQLiteParameter("@MinActualQty", BaseUtil.VarToStr(detail.MinActualQty))));
                        insertCommand.Parameters.Add((new SQLiteParameter("@MaxActualQty", BaseUtil.VarToStr(detail.MaxActualQty))));
                        insertCommand.Parameters.Add((new SQLiteParameter("@Memo", BaseUtil.VarToStr(detail.Memo))));
                        this._insertDetailsCommands.Add(insertCommand);
                    }
                }
                return this._insertDetailsCommands;
            }
        }

        /// <summary>
        /// Rewrites every non-key column of the parent row matched by Id. Id itself is never
        /// changed, and if no row has that Id the statement changes nothing.
        /// </summary>
        public override IDbCommand UpdateCommand
        {
            get
            {
                if (_updateCommand == null)
                {
                    _updateCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _updateCommand.CommandText = @"update EnquiryTemplate set Name=@Name 
                                                    ,OperBranchId=@OperBranchId 
                                                    ,OperDate=@OperDate 
                                                    ,OperId=@OperId 
                                                    ,Memo=@Memo 
                                                 where Id=@Id;";
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(this.Entity.Id)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Name", BaseUtil.VarToStr(this.Entity.Name)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@OperBranchId", BaseUtil.VarToStr(this.Entity.OperBranchId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@OperDate", BaseUtil.VarToDate(this.Entity.OperDate).ToString("yyyy-MM-dd HH:mm:ss")));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@OperId", BaseUtil.VarToStr(this.Entity.OperId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Memo", BaseUtil.VarToStr(this.Entity.Memo)));

                }
                return this._updateCommand;
            }
        }

        /// <summary>
        /// One update per detail, each matched by FlowId. TemplateId is among the rewritten
        /// columns, so a detail can be moved to another template. A detail whose FlowId has no
        /// existing row is not inserted by these commands.
        /// </summary>
        public override List<IDbCommand> UpdateDetailsCommands
        {
            get
            {
                if (_updateDetailsCommands == null)
                {
                    _updateDetailsCommands = new List<IDbCommand>();
                    string sql = @"update EnquiryTemplateEntry set 
                                                        TemplateId=@TemplateId
                                                        ,Sequence=@Sequence
                                                        ,ItemId=@ItemId
                                                        ,MinActualQty=@MinActualQty
                                                        ,MaxActualQty=@MaxActualQty
                                                        ,Memo=@Memo
                                                 where FlowId=@FlowId;";
                    foreach (EnquiryTemplateEntryEntity detail in this.Entity.Details)
                    {
                        SQLiteCommand updateCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                        updateCommand.CommandText = sql;
                        updateCommand.Parameters.Add((new SQLiteParameter("@FlowId", detail.FlowId)));
                        updateCommand.Parameters.Add((new SQLiteParameter("@TemplateId", BaseUtil.VarToStr(detail.TemplateId))));
                        updateCommand.Parameters.Add((new SQLiteParameter("@Sequence", BaseUtil.VarToStr(detail.Sequence))));
                        updateCommand.Parameters.Add((new SQLiteParameter("@ItemId", BaseUtil.VarToStr(detail.ItemId))));
                        updateCommand.Parameters.Add((new SQLiteParameter("@MinActualQty", BaseUtil.VarToStr(detail.MinActualQty))));
                        updateCommand.Parameters.Add((new SQLiteParameter("@MaxActualQty", BaseUtil.VarToStr(detail.MaxActualQty))));
                        updateCommand.Parameters.Add((new SQLiteParameter("@Memo", BaseUtil.VarToStr(detail.Memo))));
                        this._updateDetailsCommands.Add(updateCommand);
                    }
                }
                return this._updateDetailsCommands;
            }
        }

        /// <summary>
        /// Deletes only the parent row by Id; entry rows need DeleteDetailsCommands or
        /// TempDelDetailCmd.
        /// </summary>
        public override IDbCommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    _deleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _deleteCommand.CommandText = "delete from EnquiryTemplate where Id=@Id;";
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(this.Entity.Id)));
                }

                return this._deleteCommand;
            }
        }

        /// <summary>
        /// One delete per detail in Entity.Details, matched by FlowId, so only the entry rows the
        /// entity currently lists are removed; other rows carrying this TemplateId stay.
        /// </summary>
        public override List<IDbCommand> DeleteDetailsCommands
        {
            get
            {
                if (_deleteDetailsCommands == null)
                {
                    _deleteDetailsCommands = new List<IDbCommand>();
                    string sql = @"delete from EnquiryTemplateEntry 
                                                 where FlowId=@FlowId;";
                    foreach (EnquiryTemplateEntryEntity detail in this.Entity.Details)
                    {
                        SQLiteCommand deleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                        deleteCommand.CommandText = sql;
                        deleteCommand.Parameters.Add((new SQLiteParameter("@FlowId", detail.FlowId)));
                        this._deleteDetailsCommands.Add(deleteCommand);
                    }
                }
                return this._deleteDetailsCommands;
            }
        }

        /// <summary>
        /// Key as named on the entity; PrimaryKeyDbCode gives the column name, and here both are
        /// Id.
        /// </summary>
        public override string PrimaryKeyFieldCode
        {
            get
            {
                return "Id";
            }
        }
        public override string PrimaryKeyDbCode
        {
            get
            {
                return "Id";
            }
        }
    }
}
