/*
 * Wraps one POSTemplateEntity so the shared entity-agent base can write it into the local SQLite
 * POSTemplate table, and marks RetailClient as its API client type. Each command property builds a
 * SQLiteCommand on PosDataConn the first time it is read, binds the entity's current values, and
 * caches it. Deletes can be staged: TempInsertCommand records this entity's id in Temp_Deleted,
 * then a single run of TempDeleteCommand removes every POSTemplate row whose Id was recorded. For
 * that path the temp inserts must run before the bulk delete.
 */
namespace PriroVex.Entity
{
    using System;
    using System.Data;
    using System.Data.SQLite;
    using CybeLix;
    using Quanerel.Core;

    /// <summary>
    /// POSTemplateEntity的代理类型
    /// </summary>
    [ApiClientType(typeof(RetailClient))]
    public class POSTemplateEntityAgent : PriroVex.EntityAgent<POSTemplateEntity>
    {


        /// <summary>
        /// The given entity goes to the base type, and this.Entity is what every property below
        /// reads from.
        /// </summary>
        public POSTemplateEntityAgent(POSTemplateEntity entity)
            : base(entity)
        { }

        /// <summary>
        /// 名称
        /// </summary>
        public override string Name
        {
            get { return "小票模板"; }
        }


        /// <summary>
        /// 是否删除
        /// </summary>
        public override bool IsDelete
        {
            get
            {
                // ToUpper makes the check case-insensitive, so "d" and "D" both mark a deletion;
                // any other Func value means keep or update.
                return this.Entity.Func.ToUpper().Equals("D");
            }
        }

        /// <summary>
        /// 关键字值，返回 Entity.POSTemplateId
        /// </summary>
        public override string KeyWordValue
        {
            get { return this.Entity.POSTemplateId.VarToStr(); }
        }

        /// <summary>
        /// Each command is built once per agent and then reused. Parameter values come from Entity
        /// at that first read, so later changes to the entity do not reach an already built
        /// command.
        /// </summary>
        private IDbCommand _tempInsertCommand = null;
        public override IDbCommand TempInsertCommand
        {
            get
            {
                if (_tempInsertCommand == null)
                {
                    // The connection is cast with as, so a PosDataConn that is not a
                    // SQLiteConnection gives the command a null connection rather than throwing
                    // here.
                    _tempInsertCommand = new SQLiteCommand(this.PosDataConn as SQLiteConnection);

                    // Only the id is staged; the matching POSTemplate row is removed later by
                    // TempDeleteCommand.
                    _tempInsertCommand.CommandText = "insert into Temp_Deleted(Id) values(@Id) ";
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id", this.Entity.POSTemplateId.VarToStr()));
                }
                return _tempInsertCommand;
            }
        }

        private IDbCommand _tempDeleteCommand = null;
        public override IDbCommand TempDeleteCommand
        {
            get
            {
                if (_tempDeleteCommand == null)
                {
                    _tempDeleteCommand = new SQLiteCommand(this.PosDataConn as SQLiteConnection);

                    // This takes no parameters and is not tied to this entity. It deletes every
                    // POSTemplate row whose Id has been put into Temp_Deleted, for example ids 3
                    // and 7 staged by two agents are removed in one run.
                    _tempDeleteCommand.CommandText = @"delete from POSTemplate 
                         where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=POSTemplate.Id limit 1) ";
                }
                return _tempDeleteCommand;
            }
        }

        private IDbCommand _deleteAllCmd = null;
        public override IDbCommand DeleteAllCmd
        {
            get
            {
                if (_deleteAllCmd == null)
                {
                    _deleteAllCmd = new SQLiteCommand(this.PosDataConn as SQLiteConnection);

                    // With no where clause this empties the whole POSTemplate table, whatever the
                    // entity holds.
                    _deleteAllCmd.CommandText = @"delete from POSTemplate ";
                }
                return _deleteAllCmd;
            }
        }

        private IDbCommand _insertCommand = null;
        public override IDbCommand InsertCommand
        {
            get
            {
                if (_insertCommand == null)
                {
                    _insertCommand = new SQLiteCommand(this.PosDataConn as SQLiteConnection);

                    // Values are bound by parameter name, so each @ name must match a
                    // SQLiteParameter added below; the order of the Add calls does not matter.
                    _insertCommand.CommandText = @"insert into POSTemplate(Id,Name,TemplateWidth,XML,SysDefaultFlag,Memo,TempType)
                                                 values (@Id,@Name,@TemplateWidth,@XML,@SysDefaultFlag,@Memo,@TempType);";
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Id", this.Entity.POSTemplateId.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Name", this.Entity.Name.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@TemplateWidth", this.Entity.TemplateWidth.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@XML", this.Entity.XML.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@SysDefaultFlag", this.Entity.SysDefaultFlag.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Memo", this.Entity.Memo.VarToStr()));
                    // TempType is bound as the entity's own value, while every other field passes
                    // through VarToStr first.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@TempType", this.Entity.TempType));
                }
                return _insertCommand;
            }
        }

        private IDbCommand _updateCommand = null;
        public override IDbCommand UpdateCommand
        {
            get
            {
                if (_updateCommand == null)
                {
                    _updateCommand = new SQLiteCommand(this.PosDataConn as SQLiteConnection);

                    // Rows are matched on Id only; if no row has this Id, nothing changes and no
                    // row is inserted.
                    _updateCommand.CommandText = @"update POSTemplate set Name=@Name,TemplateWidth=@TemplateWidth,XML=@XML,SysDefaultFlag=@SysDefaultFlag,Memo=@Memo,TempType=@TempType
                                                 where Id=@Id;";
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Id", this.Entity.POSTemplateId.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Name", this.Entity.Name.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@TemplateWidth", this.Entity.TemplateWidth.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@XML", this.Entity.XML.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@SysDefaultFlag", this.Entity.SysDefaultFlag.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Memo", this.Entity.Memo.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@TempType", this.Entity.TempType));
                }
                return _updateCommand;
            }
        }

        private IDbCommand _deleteCommand = null;
        public override IDbCommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    _deleteCommand = new SQLiteCommand(this.PosDataConn as SQLiteConnection);

                    // Removes just the row whose Id equals this entity's POSTemplateId.
                    _deleteCommand.CommandText = @"delete from POSTemplate where Id=@Id;";
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@Id", this.Entity.POSTemplateId.VarToStr()));
                }
                return _deleteCommand;
            }
        }

        public override string PrimaryKeyFieldCode
        {
            get { return "POSTemplateId"; }
        }
        public override string PrimaryKeyDbCode
        {
            get { return "Id"; }
        }
    }
}
