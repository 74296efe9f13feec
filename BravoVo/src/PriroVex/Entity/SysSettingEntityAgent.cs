/*
 * Supplies the SQLite commands that write rows for one SysSettingEntity to the local SysSetting
 * table, plus a cleanup routine for old log rows. Each command property builds its SQLiteCommand
 * once on the inherited connection, stores it in an inherited field and returns that same object
 * on later reads. Removal in a batch takes two steps: TempInsertCommand records the entity's Id in
 * Temp_Deleted, then TempDeleteCommand deletes each SysSetting row whose Id is listed there, so
 * the inserts must run before the delete.
 */
using System;
using System.Linq;
using CybeLix;
using System.Data;
using Quanerel.Core;
using System.Data.SQLite;
using DorraVik;

namespace PriroVex.Entity
{
    [NeedResetFlagOnServerAttribute(false)]
    [ApiClientType(typeof(SysClient))]
    public class SysSettingEntityAgent : EntityAgent<SysSettingEntity>
    {
        public SysSettingEntityAgent(SysSettingEntity entity)
            : base(entity)
        {
        }

        public override string Name
        {
            get { return "系统设置"; }
        }
        public override string KeyWordValue
        {
            get { return BaseUtil.VarToStr(Entity.Id); }
        }

        public override IDbCommand TempInsertCommand
        {
            get
            {
                // The command is built only on first access, and the parameter values bound below
                // are read from Entity at that moment, so later changes to Entity do not reach the
                // cached command.
                if (this._tempInsertCommand == null)
                {
                    // PosDataConn must be a SQLiteConnection; for any other type the as cast
                    // yields null and the command is created without a connection.
                    this._tempInsertCommand = new SQLiteCommand(this.PosDataConn as SQLiteConnection);
                    this._tempInsertCommand.CommandText = "insert into Temp_Deleted(Id) values(@Id) ";
                    this._tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.Id)));
                }
                return this._tempInsertCommand;
            }
        }
        public override IDbCommand TempDeleteCommand
        {
            get
            {
                if (this._tempDeleteCommand == null)
                {
                    this._tempDeleteCommand = new SQLiteCommand(this.PosDataConn as SQLiteConnection);
                    // One statement deletes every setting whose Id was staged in Temp_Deleted, and
                    // deletes nothing if Temp_Deleted is empty. The command has no parameters, so
                    // one cached instance serves the whole batch.
                    this._tempDeleteCommand.CommandText = @"delete from SysSetting 
                         where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=SysSetting.Id limit 1) ";
                }
                return this._tempDeleteCommand;
            }
        }
        public override IDbCommand InsertCommand
        {
            get
            {
                if (this._insertCommand == null)
                {
                    this._insertCommand = new SQLiteCommand(this.PosDataConn as SQLiteConnection);
                    this._insertCommand.CommandText = @"insert into SysSetting(
                                                         Id
                                                        ,Name 
                                                        ,Value 
                                                        ,ModifiableFlag 
                                                        ,Description)
                                                 values (@Id
                                                        ,@Name 
                                                        ,@Value 
                                                        ,@ModifiableFlag 
                                                        ,@Description);";
                    // Every value, ModifiableFlag included, goes through BaseUtil.VarToStr, so all
                    // five columns are bound as strings.
                    this._insertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.Id)));
                    this._insertCommand.Parameters.Add(new SQLiteParameter("@Name", BaseUtil.VarToStr(Entity.Name)));
                    this._insertCommand.Parameters.Add(new SQLiteParameter("@Value", BaseUtil.VarToStr(Entity.Value)));
                    this._insertCommand.Parameters.Add(new SQLiteParameter("@ModifiableFlag", BaseUtil.VarToStr(Entity.ModifiableFlag)));
                    this._insertCommand.Parameters.Add(new SQLiteParameter("@Description", BaseUtil.VarToStr(Entity.Description)));

                }
                return this._insertCommand;
            }
        }

        public override IDbCommand UpdateCommand
        {
            get
            {
                if (this._updateCommand == null)
                {
                    this._updateCommand = new SQLiteCommand(this.PosDataConn as SQLiteConnection);
                    this._updateCommand.CommandText = @"update SysSetting set   Name=@Name 
                                                        ,Value =@Value
                                                        ,ModifiableFlag =@ModifiableFlag
                                                        ,Description=@Description
                                                 where Id=@Id;";
                    // Id appears only in the where clause, so the update can change the other four
                    // columns but never moves a row to another Id.
                    this._updateCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.Id)));
                    this._updateCommand.Parameters.Add(new SQLiteParameter("@Name", BaseUtil.VarToStr(Entity.Name)));
                    this._updateCommand.Parameters.Add(new SQLiteParameter("@Value", BaseUtil.VarToStr(Entity.Value)));
                    this._updateCommand.Parameters.Add(new SQLiteParameter("@ModifiableFlag", BaseUtil.VarToStr(Entity.ModifiableFlag)));
                    this._updateCommand.Parameters.Add(new SQLiteParameter("@Description", BaseUtil.VarToStr(Entity.Description)));

                }
                return this._updateCommand;
            }
        }

        public override IDbCommand DeleteCommand
        {
            get
            {
                if (this._deleteCommand == null)
                {
                    this._deleteCommand = new SQLiteCommand(this.PosDataConn as SQLiteConnection);
                    this._deleteCommand.CommandText = @"delete from SysSetting where Id=@Id;";
                    this._deleteCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.Id)));
                }
                return this._deleteCommand;
            }
        }

        public override void ClearExpiredData()
        {
            string sCmdText,OperDate;
            // The cutoff is three calendar months before the current local time; AddMonths clamps
            // the day, so a run on the 31st that lands in a 30-day month gives day 30.
            DateTime Date = System.DateTime.Now;
            Date = Date.AddMonths(-3);
            OperDate = Date.ToString("yyyy-MM-dd");
           
            // This clears SysLog and UserLog, not SysSetting. OperDate is compared as text against
            // the yyyy-MM-dd cutoff, which sorts in the same order as the dates. Rows dated on the
            // cutoff day itself are kept, because text that starts with the cutoff compares
            // greater or equal.
            sCmdText = string.Format(@"DELETE from SysLog  where OperDate < '{0}';
                                                        DELETE from UserLog  where OperDate < '{0}';", OperDate);

            SaleSQLBLL saleBll = new SaleSQLBLL();
            // The deletes run through a new SaleSQLBLL rather than PosDataConn, with both
            // statements in a single call.
            saleBll.RunSql(sCmdText);

        }

        /// <summary>
        /// Here the entity property and the database column share the name Id; UnitEntityAgent
        /// shows a case where they differ.
        /// </summary>
        public override string PrimaryKeyFieldCode
        {
            get { return "Id"; }
        }

        public override string PrimaryKeyDbCode
        {
            get { return "Id"; }
        }
    }
}
