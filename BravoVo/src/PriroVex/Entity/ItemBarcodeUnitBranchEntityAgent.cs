/*
 * Persists per-branch barcode prices for items into the SQLite table ItemBarcodeUnitBranch,
 * through commands that the EntityAgent base runs. A row is identified by the three-part key
 * BranchId, ItemId and Barcode. The single-row update and delete filter on that key, KeyWordValue
 * joins it with '#', and the staging table Temp_Deleted3 holds it in its Id, Id2 and Id3 columns.
 * Entities whose Func is D are flagged as deletions; these can be removed in bulk by staging their
 * keys with TempInsertCommand, running TempDeleteCommand, and then emptying the stage with
 * TempClearCommand. Every command is built once on first read, bound to the entity values of that
 * moment, and cached.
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

    public class ItemBarcodeUnitBranchEntityAgent : EntityAgent<ItemBarcodeUnitBranchEntity>
    {
        public ItemBarcodeUnitBranchEntityAgent(ItemBarcodeUnitBranchEntity entity)
            : base(entity)
        { }

        /// <summary>
        /// Fixed display-name literal for this entity kind.
        /// </summary>
        public override string Name
        {
            get { return "一品多包装价格"; }
        }
        /// <summary>
        /// True when Func is D in either case, so both 'd' and 'D' count as a deletion. Func must
        /// not be null, since ToUpper is called on it directly.
        /// </summary>
        public override bool IsDelete
        {
            get
            {

                return this.Entity.Func.ToUpper().Equals("D");
            }
        }

        /// <summary>
        /// Builds the composite key text in the same order as PrimaryKeyFieldCode: BranchId 01,
        /// ItemId 1005 and Barcode 6901 give '01#1005#6901'.
        /// </summary>
        public override string KeyWordValue
        {
            get { return string.Format("{0}#{1}#{2}", this.Entity.BranchId.VarToStr(), this.Entity.ItemId.VarToStr(), this.Entity.Barcode.VarToStr()); }
        }

        /// <summary>
        /// Stages the three key parts into Temp_Deleted3, with BranchId in Id, ItemId in Id2 and
        /// Barcode in Id3. TempDeleteCommand relies on exactly that column mapping.
        /// </summary>
        public override IDbCommand TempInsertCommand
        {
            get
            {
                if (_tempInsertCommand == null)
                {
                    _tempInsertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _tempInsertCommand.CommandText = "insert into Temp_Deleted3(Id,Id2,Id3) values(@Id,@Id2,@Id3)";
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id", this.Entity.BranchId.VarToStr()));
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id2", this.Entity.ItemId.VarToStr()));
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id3", this.Entity.Barcode.VarToStr()));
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
                    // A row is removed only when a single staged entry matches all three key parts
                    // together. For example, staging (01,1005,6901) and (02,1006,6902) does not
                    // delete a row (01,1006,6902), because no one entry matches it fully.
                    _tempDeleteCommand.CommandText =
                        @"delete from ItemBarcodeUnitBranch 
                        where exists(select 1 from Temp_Deleted3 where Temp_Deleted3.Id2=ItemBarcodeUnitBranch.ItemId and Temp_Deleted3.Id3=ItemBarcodeUnitBranch.Barcode  and Temp_Deleted3.Id=ItemBarcodeUnitBranch.BranchId limit 1)";
                }
                return _tempDeleteCommand;
            }
        }

        /// <summary>
        /// Empties Temp_Deleted3 completely, including entries staged for other entities. It
        /// belongs after TempDeleteCommand has run; clearing first would leave that delete with
        /// nothing to match.
        /// </summary>
        public override IDbCommand TempClearCommand
        {
            get
            {
                if (_tempClearCommand == null)
                {
                    _tempClearCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _tempClearCommand.CommandText = "delete from Temp_Deleted3 ";
                }
                return _tempClearCommand;
            }

        }

        /// <summary>
        /// Deletes every branch price row, with no filter and no parameters.
        /// </summary>
        public override IDbCommand DeleteAllCmd
        {
            get
            {
                if (_deleteAllCmd == null)
                {
                    _deleteAllCmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _deleteAllCmd.CommandText = "delete from ItemBarcodeUnitBranch  ";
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

                    // FlowId is written only here; the update and delete statements never touch it
                    // and key on the three-part key instead. Prices are bound as strings, and each
                    // column's SQLite type affinity decides how the value is stored.
                    _insertCommand.CommandText = @"insert into ItemBarcodeUnitBranch(
                                                FlowId
                                                ,BranchId
                                                ,ItemId
                                                ,Barcode
                                                ,RetailPrice
                                                ,VipPrice
                                                ,VipPrice2
                                                ,VipPrice3
                                                ,VipPrice4
                                                ,VipPrice5)
                                                values( 
                                                @FlowId
                                                ,@BranchId
                                                ,@ItemId
                                                ,@Barcode
                                                ,@RetailPrice
                                                ,@VipPrice
                                                ,@VipPrice2
                                                ,@VipPrice3
                                                ,@VipPrice4
                                                ,@VipPrice5
                                                );";

                    _insertCommand.Parameters.Add(new SQLiteParameter("@FlowId", Entity.FlowId.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@BranchId", Entity.BranchId.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ItemId", Entity.ItemId.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Barcode", Entity.Barcode.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@RetailPrice", Entity.RetailPrice.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@VipPrice", Entity.VipPrice.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@VipPrice2", Entity.VipPrice2.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@VipPrice3", Entity.VipPrice3.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@VipPrice4", Entity.VipPrice4.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@VipPrice5", Entity.VipPrice5.VarToStr()));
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
                    // The SET list writes BranchId, ItemId and Barcode back to the same parameter
                    // values the WHERE clause matches on, so the key columns never change and only
                    // the six prices are effectively updated. No @FlowId is bound, because FlowId
                    // is not part of this statement.
                    _updateCommand.CommandText = @"update ItemBarcodeUnitBranch set 
                                                BranchId=@BranchId
                                                ,ItemId=@ItemId
                                                ,Barcode =@Barcode
                                                ,RetailPrice=@RetailPrice
                                                ,VipPrice=@VipPrice
                                                ,VipPrice2=@VipPrice2
                                                ,VipPrice3=@VipPrice3
                                                ,VipPrice4=@VipPrice4
                                                ,VipPrice5=@VipPrice5
                                                 where BranchId=@BranchId
                                                and ItemId=@ItemId
                                                and Barcode=@Barcode;   ";

 

                    _updateCommand.Parameters.Add(new SQLiteParameter("@BranchId", Entity.BranchId.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@ItemId", Entity.ItemId.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Barcode", Entity.Barcode.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@RetailPrice", Entity.RetailPrice.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@VipPrice", Entity.VipPrice.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@VipPrice2", Entity.VipPrice2.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@VipPrice3", Entity.VipPrice3.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@VipPrice4", Entity.VipPrice4.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@VipPrice5", Entity.VipPrice5.VarToStr()));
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
                    // Removes only the row matching all three key parts. A row for a different
                    // branch with the same item and barcode is left in place.
                    _deleteCommand.CommandText = @"delete from ItemBarcodeUnitBranch where BranchId=@BranchId and ItemId=@ItemId and Barcode =@Barcode;";
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@BranchId", Entity.BranchId.VarToStr()));
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@ItemId", Entity.ItemId.VarToStr()));
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@Barcode", Entity.Barcode.VarToStr()));
                }
                return _deleteCommand;
            }
        }
        /// <summary>
        /// Comma-separated key field list. Property and column names coincide here, so both codes
        /// return the same text.
        /// </summary>
        public override string PrimaryKeyFieldCode
        {
            get { return "BranchId,ItemId,Barcode"; }
        }

        public override string PrimaryKeyDbCode
        {
            get { return "BranchId,ItemId,Barcode"; }
        }
    }

}
