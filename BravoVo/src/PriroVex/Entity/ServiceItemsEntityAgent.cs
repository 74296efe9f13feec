/*
 * Keeps the local SQLite ServiceItems table in step with the server's service types by supplying
 * the SQL commands a sync base class runs against PosDataConn. Each command property builds its
 * SQLiteCommand on first access, binds parameter values from Entity at that moment, and returns
 * the same object after that. A row can be removed in two ways: DeleteCommand removes it directly
 * by Id, or TempInsertCommand stages its Id in Temp_Deleted so that TempDeleteCommand can later
 * remove every staged row in one statement. For a staged delete, every Id must be staged before
 * TempDeleteCommand runs. DeleteAllCmd empties the table before a full reload.
 */
using System.Data;
using System.Linq;
using CybeLix;
using MiraRen;
using DorraVik;
using System.Data.SQLite;
using JalnoVo;
using Quanerel.Core;
using PelroTor;
using System.ServiceModel;
using BelleLin;
using System.Data.SqlClient;
using TalleNia_Controls;


namespace PriroVex.Entity
{
    #region 便民服务项目

    /// <summary>
    /// Service types are synced through RetailClient and keyed by Id rather than FlowId.
    /// </summary>
    [ApiClientType(typeof(RetailClient))]
    public class ServiceItemsEntityAgent : EntityAgent<ServiceItemsEntity>
    {
        public ServiceItemsEntityAgent(ServiceItemsEntity entity) : base(entity) { }
        public override string Name
        {
            get
            {
                return "便民类别";
            }
        }

        /// <summary>
        /// 主键的值
        /// </summary>
        public override string KeyWordValue
        {
            get
            {
                // VarToStr is the same conversion used for every @Id parameter below, so the key
                // reported here equals the key that is staged, updated or deleted.
                return Quanerel.Core.BaseUtil.VarToStr(Entity.Id);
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
                    // Staged Ids are removed in one pass by TempDeleteCommand.
                    _tempInsertCommand.CommandText = @"insert into Temp_Deleted(Id) values(@Id) ";
                    // Only Id is staged here; the other columns are not needed to find the row
                    // later.
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id", Quanerel.Core.BaseUtil.VarToStr(Entity.Id)));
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
                    // Rows are matched on the value alone, so any key in Temp_Deleted that equals
                    // a ServiceItems Id is removed, whichever agent staged it.
                    _tempDeleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Deletes only the ServiceItems rows whose Id appears in Temp_Deleted.
                    _tempDeleteCommand.CommandText = @"delete from ServiceItems 
                         where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=ServiceItems.Id limit 1) ";
                }
                return _tempDeleteCommand;
            }
        }

        /// <summary>
        /// 删除数据sql
        /// </summary>
        public override IDbCommand DeleteAllCmd
        {
            get
            {
                if (_deleteAllCmd == null)
                {
                    _deleteAllCmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // No parameters are bound, so the cached command does the same thing whatever
                    // Entity holds.
                    _deleteAllCmd.CommandText = @"delete from ServiceItems ";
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
                    // Columns and values are listed in the same order; a new column needs an entry
                    // in both lists and its own parameter.
                    _insertCommand.CommandText = @"insert into ServiceItems(Id,Name,ParentId,ServicePrice,RefundsFlag,IsSystem,ServiceType)
                                                 values (@Id,@Name,@ParentId,@ServicePrice,@RefundsFlag,@IsSystem,@ServiceType);";
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Id", Quanerel.Core.BaseUtil.VarToStr(Entity.Id)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Name", Quanerel.Core.BaseUtil.VarToStr(Entity.Name)));
                    // A null ParentId goes through VarToStr like the other text fields, so its
                    // stored value is whatever VarToStr returns for null.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ParentId", Quanerel.Core.BaseUtil.VarToStr(Entity.ParentId)));
                    // Price is bound as a decimal, while every other column is bound as text.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ServicePrice", Quanerel.Core.BaseUtil.VarToDecimal(Entity.ServicePrice)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@RefundsFlag", Quanerel.Core.BaseUtil.VarToStr(Entity.RefundsFlag)));
                    // IsSystem and RefundsFlag are bound as text, not as booleans or numbers.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@IsSystem", Quanerel.Core.BaseUtil.VarToStr(Entity.IsSystem)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ServiceType", Quanerel.Core.BaseUtil.VarToStr(Entity.ServiceType)));

                }
                return _insertCommand;
            }
        }

        public override IDbCommand UpdateCommand
        {
            get
            {
                // The parameters are bound once, from the Entity present when the command is first
                // built.
                if (_updateCommand == null)
                {
                    _updateCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Name, price, flags and type
                    // are bound from Entity.
                    _updateCommand.CommandText = @"update ServiceItems set Name=@Name,ParentId =@ParentId,ServicePrice=@ServicePrice,RefundsFlag=@RefundsFlag,IsSystem=@IsSystem,ServiceType=@ServiceType
                                                 where Id=@Id;";
                    
                    // Id is used only in the WHERE clause, so this command never changes a row's
                    // key, and an Id with no local row updates nothing and raises no error.
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Id", Quanerel.Core.BaseUtil.VarToStr(Entity.Id)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Name", Quanerel.Core.BaseUtil.VarToStr(Entity.Name)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@ParentId", Quanerel.Core.BaseUtil.VarToStr(Entity.ParentId)));
                    // The same decimal binding as in InsertCommand, so inserted and updated prices
                    // are bound the same way.
                    _updateCommand.Parameters.Add(new SQLiteParameter("@ServicePrice", Quanerel.Core.BaseUtil.VarToDecimal(Entity.ServicePrice)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@RefundsFlag", Quanerel.Core.BaseUtil.VarToStr(Entity.RefundsFlag)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@IsSystem", Quanerel.Core.BaseUtil.VarToStr(Entity.IsSystem)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@ServiceType", Quanerel.Core.BaseUtil.VarToStr(Entity.ServiceType)));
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
                    // Removes a single service type by Id.
                    _deleteCommand.CommandText = @"delete from ServiceItems where Id=@Id;";
                    // The key goes through the same conversion as KeyWordValue, so a delete hits
                    // the row that the logs name.
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@Id", Quanerel.Core.BaseUtil.VarToStr(Entity.Id)));
                }
                return _deleteCommand;
            }
        }

        /// <summary>
        /// The entity field and the database column share the name Id, so both key codes below
        /// return the same string.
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

    #endregion
}
