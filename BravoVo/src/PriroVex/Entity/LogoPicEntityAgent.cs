/*
 * Maps the logo picture entity onto SQLite commands against the LogoPic table on PosDataConn:
 * single-row insert, update and delete keyed by FlowId, a delete of every row, and a two-step
 * batch delete through the Temp_Deleted table. Each command is built on first read, cached in an
 * inherited field and returned unchanged afterwards, so its parameter values are those of Entity
 * at that first read. For the batch delete, TempInsertCommand must run for each entity to be
 * removed before TempDeleteCommand runs once.
 */
using System.Linq;
using System.Data;
using System.Data.SQLite;
using Quanerel.Core;
using CybeLix;

namespace PriroVex.Entity
{
    [ApiClientType(typeof(SysClient))]
    public class LogoPicEntityAgent : EntityAgent<LogoPicEntity>
    {
        public LogoPicEntityAgent(LogoPicEntity entity)
            : base(entity)
        {
        }
        public override string Name
        {
            get { return "posLogo"; }
        }
        public override string KeyWordValue
        {
            get { return BaseUtil.VarToStr(Entity.FlowId); }
        }

        public override IDbCommand TempInsertCommand
        {
            get
            {
                if (_tempInsertCommand == null)
                {
                    _tempInsertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Records only this entity's FlowId; the LogoPic row itself is removed later
                    // by TempDeleteCommand, not here.
                    _tempInsertCommand.CommandText = "insert into Temp_Deleted(Id) values(@FlowId) ";
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@FlowId", BaseUtil.VarToStr(Entity.FlowId)));
                }
                return _tempInsertCommand;
            }
        }

        public override IDbCommand TempDeleteCommand
        {
            get
            {
                if (_tempDeleteCommand == null)
                {
                    _tempDeleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Has no parameters, so it deletes every LogoPic row whose FlowId is listed in
                    // Temp_Deleted, whichever entity built it. With '5' and '7' listed, logo rows
                    // 5 and 7 both go in one statement.
                    _tempDeleteCommand.CommandText = @"delete from LogoPic 
                        where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=LogoPic.FlowId limit 1) ";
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
                    _deleteAllCmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Empties the table with no condition, so the result does not depend on this
                    // entity's values.
                    _deleteAllCmd.CommandText = "delete from LogoPic ";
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
                    _insertCommand.CommandText = @"insert into LogoPic(FlowId,LogoPicture,Memo)
                                                 values (@FlowId,@LogoPicture,@Memo);";
                    _insertCommand.Parameters.Add(new SQLiteParameter("@FlowId", BaseUtil.VarToStr(Entity.FlowId)));
                    // LogoPicture is passed as it is, while FlowId and Memo go through VarToStr.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@LogoPicture", Entity.LogoPicture));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Memo", BaseUtil.VarToStr(Entity.Memo)));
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
                    // Matches on FlowId only; if no row has that FlowId, nothing changes and no
                    // row is added.
                    _updateCommand.CommandText = @"update LogoPic set LogoPicture=@LogoPicture, Memo=@Memo
                                                        where FlowId=@FlowId;";
                    _updateCommand.Parameters.Add(new SQLiteParameter("@FlowId", BaseUtil.VarToStr(Entity.FlowId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@LogoPicture", Entity.LogoPicture));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Memo", BaseUtil.VarToStr(Entity.Memo)));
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
                    _deleteCommand.CommandText = "delete from LogoPic where FlowId=@FlowId;";
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@FlowId", BaseUtil.VarToStr(Entity.FlowId)));
                }
                return _deleteCommand;
            }
        }

        /// <summary>
        /// FlowId serves as both the field key and the column key, and it is the column that every
        /// keyed command here matches on.
        /// </summary>
        public override string PrimaryKeyFieldCode
        {
            get { return "FlowId"; }
        }

        public override string PrimaryKeyDbCode
        {
            get { return "FlowId"; }
        }
    }
}
