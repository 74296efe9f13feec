/*
 * Loads the multiple-points settings into the VipMultipleIntegral table of the local SQLite
 * database during sync. The commands are built on first access, cached per agent, and bound to the
 * entity values as they are at that moment. InsertCommand writes one row of eleven columns, while
 * DeleteAllCmd, TempDeleteCommand and DeleteCommand each remove every row of the table with no key
 * condition, so any delete path clears the settings as a whole. When a sync ends with ALL_FINISH,
 * OnCompleteSync raises the static RefFlag on VipMultipleIntegralDao.
 */
using System;
using System.Data;
using System.Linq;
using CybeLix;
using MiraRen;
using System.Data.SQLite;

namespace PriroVex.Entity
{
    /// <summary>
    /// The server-side flag is not reset for this entity, and VipClient is the client type named
    /// for it.
    /// </summary>
    [NeedResetFlagOnServer(false)]
    [ApiClientType(typeof(VipClient))]
     public class VipMultipleIntegralEntityAgent : EntityAgent<VipMultipleIntegralEntity>
    {
        public VipMultipleIntegralEntityAgent(VipMultipleIntegralEntity entity) : base(entity) { }

        public override string Name
        {
            get
            {
                return "多倍积分设置";
            }
        }

        public override string KeyWordValue
        {
            get
            {
                // FlowId as a string is the record's key value.
                return Quanerel.Core.BaseUtil.VarToStr(Entity.FlowId);
            }
        }

        #region TableSyncDbCommand

        public override IDbCommand DeleteAllCmd
        {
            get
            {
                if (_deleteAllCmd == null)
                {
                    // PosDataConn is cast with as, so a connection of another type leaves the
                    // command without one.
                    _deleteAllCmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _deleteAllCmd.CommandText = @"delete from VipMultipleIntegral  ";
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
                    // Every parameter passes through VarToStr, so dates, times, the multiplier and
                    // the ids are all bound as strings. The values are captured once, when the
                    // command is first built, and later changes to the entity are not picked up.
                    _insertCommand.CommandText = @"insert into VipMultipleIntegral(
                                                        FlowId,Type,BeginTime,EndTime,BeginDate,EndDate,WeekdayStr,Monthday,IntegralMulti,VipClsId,BranchId)
                                                 values (@FlowId,@Type,@BeginTime,@EndTime,@BeginDate,@EndDate,@WeekdayStr,@Monthday,@IntegralMulti,@VipClsId,@BranchId);";
                    _insertCommand.Parameters.Add(new SQLiteParameter("@FlowId", Quanerel.Core.BaseUtil.VarToStr(Entity.FlowId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Type", Quanerel.Core.BaseUtil.VarToStr(Entity.Type)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@BeginTime", Quanerel.Core.BaseUtil.VarToStr(Entity.BeginTime)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@EndTime", Quanerel.Core.BaseUtil.VarToStr(Entity.EndTime)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@BeginDate", Quanerel.Core.BaseUtil.VarToStr(Entity.BeginDate)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@EndDate", Quanerel.Core.BaseUtil.VarToStr(Entity.EndDate)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@WeekdayStr", Quanerel.Core.BaseUtil.VarToStr(Entity.WeekdayStr)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Monthday", Quanerel.Core.BaseUtil.VarToStr(Entity.Monthday)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@IntegralMulti", Quanerel.Core.BaseUtil.VarToStr(Entity.IntegralMulti)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@VipClsId", Quanerel.Core.BaseUtil.VarToStr(Entity.VipClsId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@BranchId", Quanerel.Core.BaseUtil.VarToStr(Entity.BranchId)));
                }
                return _insertCommand;
            }
        }

        /// <summary>
        /// 插入数据sql
        /// </summary>
        public override IDbCommand TempInsertCommand
        {
            get
            {
                if (_tempInsertCommand == null)
                {
                    _tempInsertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Writes FlowId into the shared Temp_Deleted table under its Id column.
                    _tempInsertCommand.CommandText = @"insert into Temp_Deleted(Id) values(@Id) ";
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id", Quanerel.Core.BaseUtil.VarToStr(Entity.FlowId)));
                }
                return _tempInsertCommand;
            }
        }
        /// <summary>
        /// 执行临时表的删除，想删除当前表的记录
        /// </summary>
        public override IDbCommand TempDeleteCommand
        {
            get
            {
                if (_tempDeleteCommand == null)
                {
                    _tempDeleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Clears the whole table rather than joining to Temp_Deleted, so the Ids
                    // written by TempInsertCommand do not limit what is removed.
                    _tempDeleteCommand.CommandText = @"delete from VipMultipleIntegral; ";
                }
                return _tempDeleteCommand;
            }
        }

        /// <summary>
        /// 删除数据sql
        /// </summary>
        public override IDbCommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    _deleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Same statement as TempDeleteCommand: deleting one record removes every
                    // setting row, not only the one with this FlowId.
                    _deleteCommand.CommandText = @"delete from VipMultipleIntegral;";
                }
                return _deleteCommand;
            }
        }


        /// <summary>
        /// Both the entity property and the column used as the key are FlowId.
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

        public override void OnCompleteSync(OperFinishType finishType)
        {
            // Only a sync that finishes completely sets the flag. Other finish types leave RefFlag
            // as it was, and nothing here sets it back to false.
            if (finishType == OperFinishType.ALL_FINISH)
            {
                VipMultipleIntegralDao.RefFlag = true;
            }
        }
    }
}
