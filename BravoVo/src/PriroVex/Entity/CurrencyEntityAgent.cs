/*
 * Maps one currency entity onto the local SQLite Currency table by handing out parameterised
 * commands for the base EntityAgent to run. Each command property builds its SQLiteCommand on
 * first read, caches it in an inherited field, and binds the entity's values as text at that
 * moment. Changes made to the entity after that first read are therefore not seen by the cached
 * command. Rows can be deleted one by one through DeleteCommand, or in bulk: TempInsertCommand
 * stages ids in Temp_Deleted, then a single TempDeleteCommand removes every Currency row whose Id
 * is staged. The key properties pair the entity field CurrencyId with the column Id.
 */
using System.Data;
using System.Data.SQLite;
using Quanerel.Core;
using CybeLix;

namespace PriroVex.Entity
{
    /// <summary>
    /// 币种
    /// </summary>
    [ApiClientType(typeof(RetailClient))]
    public class CurrencyEntityAgent : EntityAgent<CurrencyEntity>
    {
        public CurrencyEntityAgent(CurrencyEntity entity) : base(entity) { }

        public override string Name { get { return "币种信息"; } }

        /// <summary>
        /// True when Func is "D" in either case, for example "d" or "D"; a null Func throws a
        /// NullReferenceException from ToUpper.
        /// </summary>
        public override bool IsDelete { get { return Entity.Func.ToUpper().Equals("D"); } }

        public override string KeyWordValue { get { return BaseUtil.VarToStr(Entity.CurrencyId); } }


        public override IDbCommand TempInsertCommand
        {
            get
            {
                if (_tempInsertCommand == null)
                {
                    // The as-cast yields null when PosDataConn is not a SQLiteConnection, and the
                    // command is then created without a connection.
                    _tempInsertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _tempInsertCommand.CommandText = "insert into Temp_Deleted(Id) values(@Id) ";
                    // The id is read once, here; running the cached command again stages the same
                    // id, not a newer value from the entity.
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.CurrencyId)));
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
                    // Removes every Currency row whose Id appears in Temp_Deleted, so it must run
                    // after the batch's TempInsertCommand calls. limit 1 does not change the
                    // result, because exists already stops at the first match.
                    // ItemBrandEntityAgent stages ids in the same Temp_Deleted table, so a staged
                    // id matches whichever table this statement names.
                    _tempDeleteCommand.CommandText = 
                        @"delete from Currency 
                         where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=Currency.Id limit 1)";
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
                    // Empties the whole Currency table and takes no parameters, so the cached
                    // command does the same thing whatever the entity holds.
                    _deleteAllCmd.CommandText = "delete from Currency  ";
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
                    // System.Data.SQLite binds parameters by name, so the order of the Add calls
                    // does not need to follow the column list.
                    _insertCommand.CommandText = @"insert into Currency(Id,Name,ExchangeRate,MaxMoney)
                                                        values (@Id,@Name,@ExchangeRate,@MaxMoney);";
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.CurrencyId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Name", BaseUtil.VarToStr(Entity.Name)));
                    // ExchangeRate and MaxMoney are bound as text, like every other value; how
                    // they are stored depends on the table's column definitions.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ExchangeRate", BaseUtil.VarToStr(Entity.ExchangeRate)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@MaxMoney", BaseUtil.VarToStr(Entity.MaxMoney)));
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
                    // Rewrites all non-key columns of the row whose Id equals the entity's
                    // CurrencyId; if no row has that Id, nothing changes.
                    _updateCommand.CommandText =
  @"update Currency set Name=@Name, ExchangeRate=@ExchangeRate,MaxMoney=@MaxMoney
                                                        where Id=@Id;";
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.CurrencyId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Name", BaseUtil.VarToStr(Entity.Name)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@ExchangeRate", BaseUtil.VarToStr(Entity.ExchangeRate)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@MaxMoney", BaseUtil.VarToStr(Entity.MaxMoney)));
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
                    // The per-row alternative to the Temp_Deleted batch: removes only the row with
                    // this entity's id.
                    _deleteCommand.CommandText = "delete from Currency where Id=@Id;";
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.CurrencyId)));
                }
                return _deleteCommand;
            }
        }

        public override string PrimaryKeyFieldCode
        {
            get
            {
                // Entity-side name of the key; together with PrimaryKeyDbCode it maps CurrencyId
                // on the entity to the column Id.
                return "CurrencyId";
            }
        }

        public override string PrimaryKeyDbCode
        {
            get
            {
                return "Id";
            }
        }
    }
}
