/*
 * Persists item barcode and packaging-unit records into the SQLite table ItemBarcodeUnit, keyed by
 * FlowId, by supplying the commands that the EntityAgent base runs. The single-row update and
 * delete filter on FlowId. Bulk deletes stage FlowId values in the Temp_Deleted table, and
 * TempDeleteCommand then removes every matching row. A Func of D marks an entity as a deletion.
 * Each command is created on first read with the entity's values at that moment, and the same
 * object is returned on later reads.
 */
using CybeLix;
using DorraVik;
using System;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using Quanerel.Core;

namespace PriroVex.Entity
{
    [ApiClientType(typeof(ItemClient))]

    public class ItemBarcodeUnitEntityAgent : EntityAgent<ItemBarcodeUnitEntity>
    {
        public ItemBarcodeUnitEntityAgent(ItemBarcodeUnitEntity entity)
            : base(entity)
        { }

        /// <summary>
        /// Fixed display-name literal for this entity kind.
        /// </summary>
        public override string Name
        {
            get { return "一品多包装"; }
        }
        /// <summary>
        /// Case-insensitive check, so 'd' counts as a deletion and any other Func value yields
        /// false. Func must be non-null, because ToUpper is called on it.
        /// </summary>
        public override bool IsDelete
        {
            get
            {
                return this.Entity.Func.ToUpper().Equals("D");
            }
        }

        /// <summary>
        /// The key text is FlowId alone: the same value that TempInsertCommand stages and that
        /// UpdateCommand and DeleteCommand match on.
        /// </summary>
        public override string KeyWordValue
        {
            get { return this.Entity.FlowId.VarToStr(); }
        }

        public override IDbCommand TempInsertCommand
        {
            get
            {
                if (_tempInsertCommand == null)
                {
                    _tempInsertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _tempInsertCommand.CommandText = "insert into Temp_Deleted(Id) values(@FlowId) ";
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@FlowId", this.Entity.FlowId.VarToStr()));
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
                    // Deletes every ItemBarcodeUnit row whose FlowId appears in Temp_Deleted,
                    // acting on all keys staged so far, so each TempInsertCommand of the batch
                    // must run before it. A staged template id that equals some FlowId also
                    // matches here, because both agents share that table.
                    _tempDeleteCommand.CommandText =
                        @"delete from ItemBarcodeUnit 
                        where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=ItemBarcodeUnit.FlowId limit 1) ";
                }
                return _tempDeleteCommand;
            }
        }
        /// <summary>
        /// Deletes all rows of ItemBarcodeUnit, with no filter.
        /// </summary>
        public override IDbCommand DeleteAllCmd
        {
            get
            {
                if (_deleteAllCmd == null)
                {
                    _deleteAllCmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _deleteAllCmd.CommandText = @"delete from ItemBarcodeUnit ";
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

                    // Nineteen columns map to nineteen named parameters. The parameters below are
                    // added in a different order from the column list (SalesPrice comes after
                    // PurchasePrice), which does not matter because SQLite binds by name, not by
                    // position.
                    _insertCommand.CommandText = @"insert into ItemBarcodeUnit(FlowId,ItemId,Barcode,BarcodeName,UnitId,UnitFactor,SalesPrice,RetailPrice,PurchasePrice,DeliveryPrice,MinRetailPrice,VipPrice,VipPrice2,VipPrice3,VipPrice4,VipPrice5,IntegralFlag,Enable,EnName)
                                                 values (@FlowId,@ItemId,@Barcode,@BarcodeName,@UnitId,@UnitFactor,@SalesPrice,@RetailPrice,@PurchasePrice,@DeliveryPrice,@MinRetailPrice,@VipPrice,@VipPrice2,@VipPrice3,@VipPrice4,@VipPrice5,@IntegralFlag,@Enable,@EnName);";

                    _insertCommand.Parameters.Add(new SQLiteParameter("@FlowId", Entity.FlowId.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ItemId", Entity.ItemId.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Barcode", Entity.Barcode.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@BarcodeName", Entity.BarcodeName.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@UnitId", Entity.UnitId.VarToStr()));
                    // UnitFactor and all prices are bound as text from VarToStr; the stored type
                    // follows each column's SQLite affinity.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@UnitFactor", Entity.UnitFactor.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@RetailPrice", Entity.RetailPrice.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@PurchasePrice", Entity.PurchasePrice.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@SalesPrice", Entity.SalesPrice.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@DeliveryPrice", Entity.DeliveryPrice.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@MinRetailPrice", Entity.MinRetailPrice.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@VipPrice", Entity.VipPrice.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@VipPrice2", Entity.VipPrice2.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@VipPrice3", Entity.VipPrice3.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@VipPrice4", Entity.VipPrice4.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@VipPrice5", Entity.VipPrice5.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@IntegralFlag", Entity.IntegralFlag.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Enable", Entity.Enable.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@EnName", Entity.EnName.VarToStr()));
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
                    // Rewrites every column except FlowId for the row with that FlowId, so ItemId
                    // and Barcode can change here, unlike the branch price table, where they form
                    // the key. Unitid differs in case from UnitId in the insert, which SQLite
                    // accepts because column names are case-insensitive.
                    _updateCommand.CommandText = @"update ItemBarcodeUnit set ItemId=@ItemId,Barcode=@Barcode,BarcodeName=@BarcodeName,Unitid=@UnitId,
                                                       UnitFactor=@UnitFactor, RetailPrice=@RetailPrice,PurchasePrice=@PurchasePrice,SalesPrice=@SalesPrice,
                                                        DeliveryPrice=@DeliveryPrice,MinRetailPrice=@MinRetailPrice,VipPrice=@VipPrice,VipPrice2=@VipPrice2,
                                                        VipPrice3=@VipPrice3,VipPrice4=@VipPrice4,VipPrice5=@VipPrice5,IntegralFlag=@IntegralFlag,Enable=@Enable,
                                                        EnName=@EnName
                                                 where FlowId=@FlowId;";


                    _updateCommand.Parameters.Add(new SQLiteParameter("@FlowId", Entity.FlowId.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@ItemId", Entity.ItemId.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Barcode", Entity.Barcode.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@BarcodeName", Entity.BarcodeName.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@UnitId", Entity.UnitId.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@UnitFactor", Entity.UnitFactor.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@RetailPrice", Entity.RetailPrice.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@PurchasePrice", Entity.PurchasePrice.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@SalesPrice", Entity.SalesPrice.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@DeliveryPrice", Entity.DeliveryPrice.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@MinRetailPrice", Entity.MinRetailPrice.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@VipPrice", Entity.VipPrice.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@VipPrice2", Entity.VipPrice2.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@VipPrice3", Entity.VipPrice3.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@VipPrice4", Entity.VipPrice4.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@VipPrice5", Entity.VipPrice5.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@IntegralFlag", Entity.IntegralFlag.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Enable", Entity.Enable.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@EnName", Entity.EnName.VarToStr()));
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
                    // Removes exactly the row with this FlowId. Rows that share the same ItemId
                    // and Barcode under another FlowId stay.
                    _deleteCommand.CommandText = @"delete from ItemBarcodeUnit where FlowId=@FlowId;";
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@FlowId", Entity.FlowId.VarToStr()));
                }
                return _deleteCommand;
            }
        }
        /// <summary>
        /// FlowId serves as both the entity property name and the column name of the key.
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
