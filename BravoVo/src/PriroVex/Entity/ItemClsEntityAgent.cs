/*
 * Builds the SQLite commands that write one item-class entity into the ItemCls table: insert,
 * update, delete by Id, delete of every row, and a two-step bulk delete through Temp_Deleted. Each
 * command getter creates its command on first access, stores it in a field and returns that same
 * object on later calls. Parameter values are read from Entity only when the command is created
 * and are not refreshed afterwards. For the bulk delete, TempInsertCommand must run for each id
 * before TempDeleteCommand, which removes every ItemCls row whose Id is then in Temp_Deleted.
 */
using System.Data;
using System.Data.SQLite;
using CybeLix;
using Quanerel.Core;

namespace PriroVex.Entity
{
    [ApiClientType(typeof(ItemClient))]
    public class ItemClsEntityAgent : EntityAgent<ItemClsEntity>
    {
        public ItemClsEntityAgent(ItemClsEntity entity)
            : base(entity)
        {
        }

        public override string Name { get { return "商品类别"; } }

        /// <summary>
        /// Calls ToUpper on Func, so Func must not be null; "d" and "D" both mark the record as
        /// deleted, and any other value does not.
        /// </summary>
        public override bool IsDelete { get { return Entity.Func.ToUpper().Equals("D"); } }

        public override string KeyWordValue { get { return BaseUtil.VarToStr(Entity.ItemClsId); } }

        public override System.Data.IDbCommand TempInsertCommand
        {
            get
            {
                if (_tempInsertCommand == null)
                {
                    // The connection is cast with as, so if PosDataConn is not a SQLiteConnection
                    // the command is created with a null connection.
                    _tempInsertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // This only records the id, and the row stays in ItemCls. The rows are removed
                    // later, in a single pass, by TempDeleteCommand.
                    _tempInsertCommand.CommandText = "insert into Temp_Deleted(Id) values(@Id) ";
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.ItemClsId)));
                }
                return _tempInsertCommand;
            }
        }

        public override System.Data.IDbCommand TempDeleteCommand
        {
            get
            {
                if (_tempDeleteCommand == null)
                {
                    _tempDeleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // There are no parameters. The delete matches whatever ids are in Temp_Deleted
                    // at run time, so it removes the rows of all entities queued so far, not only
                    // this one.
                    _tempDeleteCommand.CommandText = @"delete from ItemCls 
                        where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=ItemCls.Id limit 1) ";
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
                    _deleteAllCmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // There is no where clause, so executing this empties ItemCls.
                    _deleteAllCmd.CommandText = @"delete from ItemCls ";
                }
                return _deleteAllCmd;
            }
        }

        public override System.Data.IDbCommand InsertCommand
        {
            get
            {
                if (_insertCommand == null)
                {
                    _insertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _insertCommand.CommandText = @"insert into ItemCls(Id,Name,ParentId,Level,BottomClsFlag,CommissionRate,PosSale,IntegralFlag)
                                                 values (@Id,@Name,@ParentId,@Level,@BottomClsFlag,@CommissionRate,@PosSale,@IntegralFlag);";
                    // Every value, including Level and CommissionRate, is passed as the string
                    // that VarToStr returns, not as a typed value.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.ItemClsId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Name", BaseUtil.VarToStr(Entity.Name)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ParentId", BaseUtil.VarToStr(Entity.ParentId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Level", BaseUtil.VarToStr(Entity.Level)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@BottomClsFlag", BaseUtil.VarToStr(Entity.BottomClsFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@CommissionRate", BaseUtil.VarToStr(Entity.CommissionRate)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@PosSale", BaseUtil.VarToStr(Entity.PosSale)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@IntegralFlag", BaseUtil.VarToStr(Entity.IntegralFlag)));
                }
                return _insertCommand;
            }
        }

        public override System.Data.IDbCommand UpdateCommand
        {
            get
            {
                if (_updateCommand == null)
                {
                    _updateCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Id appears only in the where clause. If no row has this Id, the update
                    // changes nothing and raises no error.
                    _updateCommand.CommandText = @"update ItemCls set Name=@Name,ParentId=@ParentId,Level=@Level,BottomClsFlag=@BottomClsFlag,CommissionRate=@CommissionRate,PosSale=@PosSale,IntegralFlag=@IntegralFlag
                                                 where Id=@Id;";
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.ItemClsId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Name", BaseUtil.VarToStr(Entity.Name)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@ParentId", BaseUtil.VarToStr(Entity.ParentId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Level", BaseUtil.VarToStr(Entity.Level)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@BottomClsFlag", BaseUtil.VarToStr(Entity.BottomClsFlag)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@CommissionRate", BaseUtil.VarToStr(Entity.CommissionRate)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@PosSale", BaseUtil.VarToStr(Entity.PosSale)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@IntegralFlag", BaseUtil.VarToStr(Entity.IntegralFlag)));
                }
                return _updateCommand;
            }
        }

        public override System.Data.IDbCommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    _deleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _deleteCommand.CommandText = @"delete from ItemCls where Id=@Id;";
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.ItemClsId)));
                }
                return _deleteCommand;
            }
        }

        /// <summary>
        /// This is the entity property name. PrimaryKeyDbCode below gives the matching column, Id,
        /// used in the SQL above.
        /// </summary>
        public override string PrimaryKeyFieldCode { get { return "ItemClsId"; } }

        public override string PrimaryKeyDbCode { get { return "Id"; } }

        /// <summary>
        /// c#自动更新同步完成后的扩展操作
        /// </summary>
        public override void OnCompleteSync(OperFinishType finishType)
        {
        }

        /// <summary>
        /// Each call reloads the ItemClsBLL cache and then the two BufferList lists, so they pick
        /// up the rows written by the commands above.
        /// </summary>
        public override void ExecAdditionAction()
        {
            //预加载可零售类别、商品类别
            DorraVik.ItemClsBLL.ForceLoadCache();
            BravoVo.App_Code.BufferList.LoadCanShowCls();
            BravoVo.App_Code.BufferList.LoadCanRetailCls();
        }
    }
}
