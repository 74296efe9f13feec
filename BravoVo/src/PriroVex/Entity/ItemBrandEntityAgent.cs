/*
 * Maps one product brand onto the local SQLite ItemBrand table, pairing the entity field
 * ItemBrandId with the column Id. Each command property creates its SQLiteCommand on first read,
 * caches it in an inherited field, and binds the entity's values as text at that point. For bulk
 * deletion, TempInsertCommand stages the brand id in Temp_Deleted, and TempDeleteCommand then
 * removes every ItemBrand row whose Id is staged. DeleteCommand removes a single row, and
 * DeleteAllCmd empties the table.
 */
using System.Data;
using System.Data.SQLite;
using Quanerel.Core;
using CybeLix;

namespace PriroVex.Entity
{
    /// <summary>
    /// 品牌
    /// </summary>
    [ApiClientType(typeof(ItemClient))]
    public class ItemBrandEntityAgent : EntityAgent<ItemBrandEntity>
    {
        public ItemBrandEntityAgent(ItemBrandEntity entity) : base(entity) { }

        public override string Name { get { return "商品品牌"; } }
        /// <summary>
        /// A case-insensitive test of Func against "D"; a null Func throws from ToUpper.
        /// </summary>
        public override bool IsDelete { get { return Entity.Func.ToUpper().Equals("D"); } }
        public override string KeyWordValue { get { return BaseUtil.VarToStr(Entity.ItemBrandId); } }


        public override IDbCommand TempInsertCommand
        {
            get
            {
                if (_tempInsertCommand == null)
                {
                    _tempInsertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Temp_Deleted is the same staging table that CurrencyEntityAgent writes to,
                    // and it holds only ids, so a staged id is matched against whichever table a
                    // later TempDeleteCommand names.
                    _tempInsertCommand.CommandText = "insert into Temp_Deleted(Id) values(@Id) ";
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.ItemBrandId)));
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
                    // Must run after the batch's TempInsertCommand calls; rows whose Id is not
                    // staged stay. limit 1 does not alter what exists returns.
                    _tempDeleteCommand.CommandText = 
                        @"delete from ItemBrand 
                        where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=ItemBrand.Id limit 1) ";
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
                    // No where clause: every brand row is removed, whatever the entity holds.
                    _deleteAllCmd.CommandText = "delete from ItemBrand  ";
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
                    // IntegralFlag is bound as text like the other values; the table's column
                    // definitions decide how it is stored.
                    _insertCommand.CommandText =
@"insert into ItemBrand(Id,Name,IntegralFlag)
                                                 values (@Id,@Name,@IntegralFlag);";
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.ItemBrandId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Name", BaseUtil.VarToStr(Entity.Name)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@IntegralFlag", BaseUtil.VarToStr(Entity.IntegralFlag)));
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
                    // Rewrites Name and IntegralFlag for the row with this brand's Id; the Id
                    // itself never changes, and a missing Id updates nothing.
                    _updateCommand.CommandText =
  @"update ItemBrand set Name=@Name, IntegralFlag=@IntegralFlag
                                                 where Id=@Id;";
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.ItemBrandId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Name", BaseUtil.VarToStr(Entity.Name)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@IntegralFlag", BaseUtil.VarToStr(Entity.IntegralFlag)));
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
                    // this brand's Id.
                    _deleteCommand.CommandText = "delete from ItemBrand where Id=@Id;";
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.ItemBrandId)));
                }
                return _deleteCommand;
            }
        }

        public override string PrimaryKeyFieldCode
        {
            get
            {
                // Entity-side key name; PrimaryKeyDbCode gives the matching column, Id.
                return "ItemBrandId";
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
