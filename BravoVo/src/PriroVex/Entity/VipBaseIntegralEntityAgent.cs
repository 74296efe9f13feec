/*
 * Writes membership point setting rows (range type and code, consumption amount, score, class and
 * branch) from this agent's entity into the local SQLite VipBaseIntegral table, keyed by FlowId.
 * Each command is built once on first access and reused. Inserts bind seven columns as text. Every
 * delete path here, whether TempDeleteCommand, DeleteCommand or DeleteAllCmd, runs an
 * unconditional delete that empties the table, so any removal clears all rows at once.
 */
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Xml.Serialization;

using Quanerel.Core;
using CybeLix;

namespace PriroVex.Entity
{ 
    ///<summary>
    ///连表:基础积分设置
    ///</summary>
    [NeedResetFlagOnServerAttribute(false)]
    [ApiClientType(typeof(VipClient))]
    public class VipBaseIntegralEntityAgent: EntityAgent<VipBaseIntegralEntity>
    {
        public VipBaseIntegralEntityAgent(VipBaseIntegralEntity entity)
            : base(entity)
        {
        }

       public override string Name { get { return "基础积分设置"; } }

       public override string KeyWordValue { get { return this.Entity.FlowId.VarToStr(); } }
        
        public override IDbCommand DeleteAllCmd
        {
            get
            {
                if (_deleteAllCmd == null)
                {
                    _deleteAllCmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
					_deleteAllCmd.CommandText = "delete from VipBaseIntegral  ";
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
					// Every value, ConsAmt and IntegralScore included, is bound as text through
					// VarToStr, so SQLite column affinity decides the stored type.
					_insertCommand.CommandText=
                     "insert into VipBaseIntegral(\r\n"
                     + "                        FlowId,IntegralRangeType,IntegralRangeCode,ConsAmt,IntegralScore,VipClsId,BranchId)\r\n"
                     + "                 values (@FlowId,@IntegralRangeType,@IntegralRangeCode,@ConsAmt,@IntegralScore,@VipClsId,@BranchId);";
					_insertCommand.Parameters.Add(new SQLiteParameter("@FlowId", this.Entity.FlowId.VarToStr()));
					_insertCommand.Parameters.Add(new SQLiteParameter("@IntegralRangeType", this.Entity.IntegralRangeType.VarToStr()));
					_insertCommand.Parameters.Add(new SQLiteParameter("@IntegralRangeCode", this.Entity.IntegralRangeCode.VarToStr()));
					_insertCommand.Parameters.Add(new SQLiteParameter("@ConsAmt", this.Entity.ConsAmt.VarToStr()));
					_insertCommand.Parameters.Add(new SQLiteParameter("@IntegralScore", this.Entity.IntegralScore.VarToStr()));
					_insertCommand.Parameters.Add(new SQLiteParameter("@VipClsId", this.Entity.VipClsId.VarToStr()));
					_insertCommand.Parameters.Add(new SQLiteParameter("@BranchId", this.Entity.BranchId.VarToStr()));
                }
                return _insertCommand;
            }
        }
        
        public override IDbCommand TempInsertCommand
        {
            get
            {
                if (_tempInsertCommand == null)
                {
                    _tempInsertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
					_tempInsertCommand.CommandText = "insert into Temp_Deleted(Id) values(@Id) ";
                   // Stages FlowId in Temp_Deleted, although TempDeleteCommand below does not read
                   // that table.
                   _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id", this.Entity.FlowId.VarToStr()));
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
					// There is no WHERE clause, so this removes all VipBaseIntegral rows, not only
					// the staged FlowIds.
					_tempDeleteCommand.CommandText = "delete from VipBaseIntegral ";
                }
                return _tempDeleteCommand;
            }
        }

        public override IDbCommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    _deleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
					// This delete is also unconditional and takes no parameters, so deleting a
					// single record clears the table just as DeleteAllCmd does.
					_deleteCommand.CommandText="delete from VipBaseIntegral";
                }
                return _deleteCommand;
            }
        }
        
        public override string PrimaryKeyFieldCode
        {
            get
            {
				// FlowId is the key on both the local and the server side.
				return "FlowId"; 
            }
        }

        public override string PrimaryKeyDbCode
        {
            get
            {
				return "FlowId";
            }
        }
    }
}
