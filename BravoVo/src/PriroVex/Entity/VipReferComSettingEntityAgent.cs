/*
 * Loads the points commission settings into the VipReferComSetting table of the local SQLite
 * database during sync. Each command is created on first access, bound to the entity values as
 * they are at that moment, and cached. InsertCommand writes FlowId, IntegralComRate and
 * ReferSeries, while every delete command clears the whole table, so deletes act on the full set
 * of settings rather than on one FlowId. No OnCompleteSync hook is defined here, unlike
 * VipMultipleIntegralEntityAgent.
 */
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
     public class VipReferComSettingEntityAgent : EntityAgent<VipReferComSettingEntity>
    {
        public VipReferComSettingEntityAgent(VipReferComSettingEntity entity) : base(entity) { }

        public override string Name
        {
            get
            {
                return "积分提成设置";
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
                    // Empties the table with no key condition.
                    _deleteAllCmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _deleteAllCmd.CommandText = @"delete from VipReferComSetting  ";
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
                    // IntegralComRate and ReferSeries are turned into text by VarToStr before
                    // binding, as FlowId is.
                    _insertCommand.CommandText = @"insert into VipReferComSetting(FlowId,IntegralComRate,ReferSeries)
                                                 values (@FlowId,@IntegralComRate,@ReferSeries);";
                    _insertCommand.Parameters.Add(new SQLiteParameter("@FlowId", Quanerel.Core.BaseUtil.VarToStr(Entity.FlowId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@IntegralComRate", Quanerel.Core.BaseUtil.VarToStr(Entity.IntegralComRate)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ReferSeries", Quanerel.Core.BaseUtil.VarToStr(Entity.ReferSeries)));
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
                    // Records FlowId in Temp_Deleted, but TempDeleteCommand below clears the table
                    // without reading these Ids.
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
                    // Deletes every row, whatever Temp_Deleted holds.
                    _tempDeleteCommand.CommandText = @"delete from VipReferComSetting; ";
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
                    // Removes all settings rows, not only the one with this FlowId.
                    _deleteCommand.CommandText = @"delete from VipReferComSetting;";
                }
                return _deleteCommand;
            }
        }


        public override string PrimaryKeyFieldCode
        {
            // Both the entity property and the column used as the key are FlowId.
            get { return "FlowId"; }
        }

        public override string PrimaryKeyDbCode
        {
            get { return "FlowId"; }
        }
        #endregion

    }
}
