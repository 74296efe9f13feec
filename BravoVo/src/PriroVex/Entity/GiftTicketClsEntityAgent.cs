/*
 * Maps one gift voucher category entity onto SQLite commands for the local GiftTicketCls table.
 * Each command property builds its SQLiteCommand on the agent's PosDataConn at first access and
 * returns that same instance afterwards. The parameterised commands take their values from the
 * entity as it was at that first access. A category can be removed one row at a time with
 * DeleteCommand, or in bulk: TempInsertCommand stages Ids in Temp_Deleted, then TempDeleteCommand
 * removes every matching category, so staging has to come first. IsDelete and KeyWordValue expose
 * the entity's delete flag and its key as text.
 */
using CybeLix;
using System;
using System.Data;
using System.Data.SQLite;
using Quanerel.Core;

namespace PriroVex.Entity
{
    /// <summary>
    /// Sync agent for gift voucher categories in the local GiftTicketCls table, keyed by Id; the
    /// attribute ties it to the gift voucher API client.
    /// </summary>
    [ApiClientType(typeof(GiftTicketClient))]
    public class GiftTicketClsEntityAgent : EntityAgent<GiftTicketClsEntity>
    {
        /// <summary>
        /// Only hands the entity to the base agent; every command below reads it back through
        /// Entity, so the entity must be set before any command property is first read.
        /// </summary>
        public GiftTicketClsEntityAgent(GiftTicketClsEntity entity) : base(entity)
        {

        }
        public override string Name
        {
            // A fixed name string for this agent type; it does not depend on the entity's
            // contents.
            get { return "礼券定义"; }
        }

        /// <summary>
        /// Deletion only when Func is "D" in any letter case; a null Func throws.
        /// </summary>
        public override bool IsDelete
        {
            get
            {
                // Equals compares the whole upper-cased string, so "d" and "D" both give true
                // while "DEL" or "D " give false; no other field of the entity affects deletion.
                return Entity.Func.ToUpper().Equals("D");
            }
        }

        /// <summary>
        /// The category Id, as text, is used for staging and for the single-row commands.
        /// </summary>
        public override string KeyWordValue
        {
            get
            {
                // The same VarToStr conversion of Id is used in every parameterised command below,
                // so the staged key, the matched key and this value are built the same way.
                return BaseUtil.VarToStr(Entity.Id);
            }
        }

        public override IDbCommand TempInsertCommand
        {
            get
            {
                // Cached after first access, so the staged Id is the one the entity had at that
                // time.
                if (_tempInsertCommand == null)
                {
                    // Built on PosDataConn, like every other command in this agent, so all of them
                    // run against the same connection.
                    _tempInsertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _tempInsertCommand.CommandText = "insert into Temp_Deleted(Id) values(@Id) ";
                    // This is the only parameter; one call stages one Id, so bulk deletion needs
                    // this command executed once per category before TempDeleteCommand runs.
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(this.Entity.Id)));
                }
                return this._tempInsertCommand;
            }
        }

        public override IDbCommand TempDeleteCommand
        {
            get
            {
                if (_tempDeleteCommand == null)
                {
                    // Unlike the insert-style commands it binds no parameters, so the cached
                    // instance does not depend on the entity at all; its effect depends only on
                    // what Temp_Deleted holds when it runs.
                    _tempDeleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Removes every category whose Id is staged in Temp_Deleted; with nothing
                    // staged it deletes nothing.
                    _tempDeleteCommand.CommandText = @"delete from GiftTicketCls 
                                                                  where 
                                                                exists(select 1 from Temp_Deleted where Temp_Deleted.Id=GiftTicketCls.Id limit 1) ";
                }
                return this._tempDeleteCommand;
            }
        }

        public override IDbCommand DeleteAllCmd
        {
            get
            {
                if (_deleteAllCmd == null)
                {
                    // Also parameterless, so caching it has no effect on which rows it clears.
                    _deleteAllCmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // No where clause: clears every category, for use before a full reload.
                    _deleteAllCmd.CommandText = "delete from GiftTicketCls ";
                }
                return this._deleteAllCmd;
            }
        }

        public override IDbCommand InsertCommand
        {
            get
            {
                if (_insertCommand == null)
                {
                    _insertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // All values, the amounts among them, are bound as text through VarToStr; the
                    // column spelled ShresholdAmt must keep that spelling in the SQL and the
                    // parameter alike.
                    _insertCommand.CommandText = @"insert into GiftTicketCls(
                                                        Id
                                                        ,Name 
                                                        ,GiftTicketType
                                                        ,ParValue
                                                        ,PresentItem
                                                        ,PresentBarcode
                                                        ,MostUseSheets
                                                        ,ShresholdAmt
                                                        ,Memo)
                                                         values (
                                                         @Id
                                                        ,@Name
                                                        ,@GiftTicketType
                                                        ,@ParValue
                                                        ,@PresentItem
                                                        ,@PresentBarcode
                                                        ,@MostUseSheets
                                                        ,@ShresholdAmt
                                                        ,@Memo);";
                    // Nine parameters line up by name with the nine placeholders; an extra or
                    // misspelt one in either place would leave a placeholder unbound.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(this.Entity.Id)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Name", BaseUtil.VarToStr(this.Entity.Name)));
                    // From here on each parameter is wrapped in an extra pair of parentheses,
                    // which changes nothing about what is added.
                    _insertCommand.Parameters.Add((new SQLiteParameter("@GiftTicketType", BaseUtil.VarToStr(this.Entity.GiftTicketType))));
                    _insertCommand.Parameters.Add((new SQLiteParameter("@ParValue", BaseUtil.VarToStr(this.Entity.ParValue))));
                    _insertCommand.Parameters.Add((new SQLiteParameter("@PresentItem", BaseUtil.VarToStr(this.Entity.PresentItem))));
                    _insertCommand.Parameters.Add((new SQLiteParameter("@PresentBarcode", BaseUtil.VarToStr(this.Entity.PresentBarcode))));
                    _insertCommand.Parameters.Add((new SQLiteParameter("@MostUseSheets", BaseUtil.VarToStr(this.Entity.MostUseSheets))));
                    // Bound as text in the same way as the amounts above, so the column's declared
                    // type decides how SQLite stores the value.
                    _insertCommand.Parameters.Add((new SQLiteParameter("@ShresholdAmt", BaseUtil.VarToStr(this.Entity.ShresholdAmt))));
                    _insertCommand.Parameters.Add((new SQLiteParameter("@Memo", BaseUtil.VarToStr(this.Entity.Memo))));
                }

                return this._insertCommand;
            }
        }

        public override IDbCommand UpdateCommand
        {
            get
            {
                if (_updateCommand == null)
                {
                    _updateCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Matches on Id only; if the category is not there nothing changes and no
                    // error is raised, so a caller must insert it when it is new.
                    _updateCommand.CommandText = @"update GiftTicketCls set 
                                                        Name=@Name
                                                        ,GiftTicketType=@GiftTicketType
                                                        ,ParValue=@ParValue
                                                        ,PresentItem=@PresentItem
                                                        ,PresentBarcode=@PresentBarcode
                                                        ,MostUseSheets=@MostUseSheets
                                                        ,ShresholdAmt=@ShresholdAmt
                                                        ,Memo=@Memo
                                                         where Id=@Id;";
                    // Id appears only in the where clause, so this command can never change a
                    // category's Id; a changed Id would instead need a delete followed by an
                    // insert.
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(this.Entity.Id)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Name", BaseUtil.VarToStr(this.Entity.Name)));
                    _updateCommand.Parameters.Add((new SQLiteParameter("@GiftTicketType", BaseUtil.VarToStr(this.Entity.GiftTicketType))));
                    _updateCommand.Parameters.Add((new SQLiteParameter("@ParValue", BaseUtil.VarToStr(this.Entity.ParValue))));
                    _updateCommand.Parameters.Add((new SQLiteParameter("@PresentItem", BaseUtil.VarToStr(this.Entity.PresentItem))));
                    _updateCommand.Parameters.Add((new SQLiteParameter("@PresentBarcode", BaseUtil.VarToStr(this.Entity.PresentBarcode))));
                    _updateCommand.Parameters.Add((new SQLiteParameter("@MostUseSheets", BaseUtil.VarToStr(this.Entity.MostUseSheets))));
                    _updateCommand.Parameters.Add((new SQLiteParameter("@ShresholdAmt", BaseUtil.VarToStr(this.Entity.ShresholdAmt))));
                    // Like the insert, all values are captured once here, so reusing this agent
                    // after the entity's fields change would still write the first values.
                    _updateCommand.Parameters.Add((new SQLiteParameter("@Memo", BaseUtil.VarToStr(this.Entity.Memo))));

                }

                return this._updateCommand;
            }
        }

        public override IDbCommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    _deleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Deleting an Id that is not in the table affects no rows and raises no error.
                    _deleteCommand.CommandText = "delete from GiftTicketCls where Id=@Id;";
                    // The key is bound the same way as KeyWordValue, so the row this removes is
                    // the one KeyWordValue names at the time of first access.
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(this.Entity.Id)));
                }

                return this._deleteCommand;
            }
        }

        public override string PrimaryKeyFieldCode
        {
            get
            {
                // Field name and column name are the same for this table.
                return "Id";
            }
        }
        /// <summary>
        /// Must stay in step with PrimaryKeyFieldCode and with the Id column used in every where
        /// clause and in Temp_Deleted above.
        /// </summary>
        public override string PrimaryKeyDbCode
        {
            get
            {
                return "Id";
            }
        }
    }
}
