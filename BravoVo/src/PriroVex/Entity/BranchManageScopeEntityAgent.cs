/*
 * Maps one branch-scope record onto the local SQLite table BranchManageScope by giving the sync
 * framework ready-built commands. Each command property builds its SQLiteCommand on first read
 * against PosDataConn and binds the current Entity's values as parameters. After that it returns
 * the same cached object, so one agent serves one entity. TempInsertCommand and TempDeleteCommand
 * work as a pair: Ids are first queued in Temp_Deleted, then a single statement removes every
 * matching row. IsDelete and KeyWordValue tell the caller which command applies and to which Id.
 */
using System;
using CybeLix;
using MiraRen;
using Quanerel.Core;

namespace PriroVex.Entity {
    [ApiClientType(typeof(BranchClient))]//指定业务对应的接口类
    [IsBasicInfoEntity(true)]//指定是否同步计数器表TS_T_TRANSTYPE_INFO
    public class BranchManageScopeEntityAgent  : EntityAgent<BranchManageScopeEntity> 
    {
        public BranchManageScopeEntityAgent(BranchManageScopeEntity entity) : base(entity) 
        {

        }
        public override string Name 
        {
            get { return "门店经营范围"; }
        }

        //是否删除记录 约定：1:D 删除  0：A 新增 或 U 修改
        public override bool IsDelete 
        {
            // Func is upper-cased before the test, so "d" and "D" both mark a delete, and any
            // other value, including "A" and "U", does not. A null Func throws
            // NullReferenceException.
            get { return Entity.Func.ToUpper().Equals("D"); }
        }

        //关键字取值
        public override string KeyWordValue 
        { 
            // The key is the same Id that the insert, update and delete commands bind, so a record
            // is identified by Id alone.
            get { return Entity.Id.VarToStr(); } 
        }

        //临时-插入删除批处理命令
        public override System.Data.IDbCommand TempInsertCommand 
        {
            get
            {
                // Every command here follows this check-and-cache pattern, so parameter values are
                // captured at first access; changing Entity afterwards does not change what the
                // cached command sends.
                if (_tempInsertCommand == null) 
                {
                    _tempInsertCommand = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    // This only queues the Id; nothing is removed until TempDeleteCommand runs,
                    // and this class never empties Temp_Deleted.
                    _tempInsertCommand.CommandText = "insert into Temp_Deleted(Id) values(@Id) ";
                    _tempInsertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Id", Entity.Id.VarToStr()));
                }
                return _tempInsertCommand;
            }
        }
        //临时-删除Delete批量处理命令
        //使用例:工作中时间跨度，把工作中删除动作先缓存起来，时间一到，进行批量的删除
        public override System.Data.IDbCommand TempDeleteCommand 
        {
            get 
            {
                if (_tempDeleteCommand == null) 
                {
                    _tempDeleteCommand = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    // This removes, in one statement, every BranchManageScope row whose Id was
                    // queued in Temp_Deleted; it has no parameters, so it is identical for every
                    // entity.
                    _tempDeleteCommand.CommandText = @"delete from BranchManageScope 
                                            where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=BranchManageScope.Id limit 1)";
                }
                return _tempDeleteCommand;
            }
        }

        public override System.Data.IDbCommand DeleteAllCmd
        {
            get 
            {
                if (_deleteAllCmd == null)
                {
                    _deleteAllCmd = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    // No WHERE clause: the whole table is emptied, as for a full reload.
                    _deleteAllCmd.CommandText = @"delete from BranchManageScope  ";
                }
                return _deleteAllCmd;
            }
        }
        //Insert插入操作命令
        public override System.Data.IDbCommand InsertCommand 
        {
            get 
            {
                if (_insertCommand == null) 
                {
                    _insertCommand = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    _insertCommand.CommandText = @"insert into BranchManageScope(  
                                                Id
                                                ,Name 
                                                ,OperId 
                                                ,OperDate 
                                                ,OperBranchId 
                                                ,Memo
                                                ,ManageFlag)
                                                 values (
                                                     @Id
                                                    ,@Name 
                                                    ,@OperId 
                                                    ,@OperDate 
                                                    ,@OperBranchId 
                                                    ,@Memo
                                                    ,@ManageFlag);";
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Id", Entity.Id.VarToStr()));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Name", Entity.Name.VarToStr()));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@OperId", Entity.OperId.VarToStr()));
                    // OperDate is bound through VarToStr here, unlike UpdateCommand, which
                    // reformats it to whole seconds.
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@OperDate", Entity.OperDate.VarToStr()));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@OperBranchId", Entity.OperBranchId.VarToStr()));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Memo", Entity.Memo.VarToStr()));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ManageFlag", Entity.ManageFlag.VarToStr()));
                }
                return _insertCommand;
            }
        }
        //临时-Update插入操作命令
        public override System.Data.IDbCommand UpdateCommand 
        {
            get {
                if ( _updateCommand == null) 
                {
                    _updateCommand = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    _updateCommand.CommandText = @"update BranchManageScope set Name=@Name 
                                                    ,OperId=@OperId 
                                                    ,OperDate=@OperDate 
                                                    ,OperBranchId=@OperBranchId 
                                                    ,Memo=@Memo
                                                    ,ManageFlag=@ManageFlag
                                                 where Id=@Id;";
                    // Id is trimmed before binding in UpdateCommand and DeleteCommand, while
                    // InsertCommand and TempInsertCommand bind it exactly as VarToStr returns it.
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Id", Entity.Id.VarToStr().Trim()));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Name", Entity.Name.VarToStr()));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@OperId", Entity.OperId.VarToStr()));
                    // Parsing with VarToDate and formatting as yyyy-MM-dd HH:mm:ss drops the
                    // fraction, so a time of 08:15:30.250 is written as 08:15:30.
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@OperDate", Entity.OperDate.VarToDate().ToString("yyyy-MM-dd HH:mm:ss")));//去毫秒数
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@OperBranchId", Entity.OperBranchId.VarToStr()));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Memo", Entity.Memo.VarToStr()));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ManageFlag", Entity.ManageFlag.VarToStr()));
                }
                return _updateCommand;
            }
        }
        //临时-Delete操作命令
        public override System.Data.IDbCommand DeleteCommand 
        {
            get 
            {
                if (_deleteCommand == null) 
                {
                    _deleteCommand = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    // Removes one row immediately, as opposed to the queued
                    // TempInsertCommand/TempDeleteCommand pair.
                    _deleteCommand.CommandText = "delete from BranchManageScope where Id=@Id;";
                    _deleteCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Id", Entity.Id.VarToStr().Trim()));
                }
                return _deleteCommand;
            }
        }
        //服务器端主键字段名
        public override string PrimaryKeyFieldCode { get { return "Id"; }}
        //本地数据库主键字段名
        public override string PrimaryKeyDbCode { get { return "Id"; }}
    }
}
