/*
 * Maps a NoneMatterCardBranchVipEntity onto the SQLite table NoneMatterCardBranchVip, keyed by
 * FlowId, by overriding the command properties of EntityAgent. It supplies insert, update and
 * single-row delete commands, a full clear, and a two-step batch delete staged through
 * Temp_Deleted. Each command is built on the first read of its property, bound to PosDataConn and
 * cached in a field. Its parameter values therefore come from Entity as it was at that first read.
 */
using ElleRio.BaseInfo;
using Quanerel.Core;
using System;
using System.Data;
using System.Data.SQLite;

namespace PriroVex.Entity
{
    public class NoneMatterCardBranchVipEntityAgent : EntityAgent<NoneMatterCardBranchVipEntity>
    {
        public NoneMatterCardBranchVipEntityAgent(NoneMatterCardBranchVipEntity entity)
            : base(entity)
        {
        }

        public override string Name => "非实物卡默认类别";

        /// <summary>
        /// True when Func is "D" in either letter case, because Func is upper-cased before the
        /// compare: "d" and "D" give true, "U" gives false. A null Func throws
        /// NullReferenceException instead of returning false.
        /// </summary>
        public override bool IsDelete => Entity.Func.ToUpper().Equals("D");
        public override string KeyWordValue => BaseUtil.VarToStr(Entity.FlowId);
        public override IDbCommand TempInsertCommand
        {
            get
            {
                // Stages FlowId in Temp_Deleted instead of deleting the row at once. The field is
                // filled only while null, so later reads return the same command with the same
                // @FlowId value.
                if (_tempInsertCommand == null)
                {
                    _tempInsertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    (_tempInsertCommand as SQLiteCommand).CommandText = @"insert into Temp_Deleted(Id) values(@FlowId) ";
                    (_tempInsertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@FlowId", BaseUtil.VarToStr(Entity.FlowId)));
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
                    // Deletes every row whose FlowId appears in Temp_Deleted, so it only has an
                    // effect after TempInsertCommand runs have staged keys. It takes no parameters
                    // and does not depend on Entity. Temp_Deleted holds only an Id, so any staged
                    // id equal to a FlowId removes that row.
                    string sql = @"delete from NoneMatterCardBranchVip 
                        where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=NoneMatterCardBranchVip.FlowId limit 1) ";

                    (_tempDeleteCommand as SQLiteCommand).CommandText = sql;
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
                    // Empties the whole table with no condition or parameters.
                    _deleteAllCmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    (_deleteAllCmd as SQLiteCommand).CommandText = @"delete from NoneMatterCardBranchVip ";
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
                    // Parameters are matched by name, so each placeholder in the values list needs
                    // an Add with the same name below.
                    string sql = @"insert into NoneMatterCardBranchVip(FlowId,BranchId,VipClsId)
                                                 values (@FlowId,@BranchId,@VipClsId);";

                    (_insertCommand as SQLiteCommand).CommandText = sql;
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@FlowId", BaseUtil.VarToStr(Entity.FlowId)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@BranchId", BaseUtil.VarToStr(Entity.BranchId)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@VipClsId", BaseUtil.VarToStr(Entity.VipClsId)));

                }
                return _insertCommand;
            }
        }

        public override IDbCommand  UpdateCommand
        {
            get
            {
                if (_updateCommand == null)
                {
                    _updateCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Rewrites BranchId and VipClsId of the row whose FlowId matches. If no row
                    // matches, nothing changes and nothing is inserted.
                    string sql = @"update NoneMatterCardBranchVip set BranchId=@BranchId,VipClsId=@VipClsId
                                                 where FlowId=@FlowId;";
                    (_updateCommand as SQLiteCommand).CommandText = sql;
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@FlowId", BaseUtil.VarToStr(Entity.FlowId)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@BranchId", BaseUtil.VarToStr(Entity.BranchId)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@VipClsId", BaseUtil.VarToStr(Entity.VipClsId)));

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

                    // Removes this one row immediately, without the Temp_Deleted staging step.
                    string sql = @"delete from NoneMatterCardBranchVip where FlowId=@FlowId;";
                    (_deleteCommand as SQLiteCommand).CommandText = sql;
                    (_deleteCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@FlowId", BaseUtil.VarToStr(Entity.FlowId)));



                }
                return _deleteCommand;
            }
        }

        /// <summary>
        /// The entity property and the table column are both FlowId, so the field code and the
        /// database code are the same.
        /// </summary>
        public override string PrimaryKeyFieldCode => "FlowId";

        public override  string PrimaryKeyDbCode => "FlowId";
    }
}
