/*
 * Maps a SupplierEntity onto the SQLite table Supplier through the command properties that
 * EntityAgent exposes: insert, update and delete by key, a full clear, and a batch delete staged
 * through Temp_Deleted. The entity's SupplierId property is stored in the column Id, so every
 * keyed command binds SupplierId to @Id, and the two primary-key properties report different
 * names. Every value passes through BaseUtil.VarToStr before it is bound. Each command is built
 * once per agent on its first read, so it carries the values Entity held at that moment.
 */
using Quanerel.Core;
using ElleRio.BaseInfo;
using System;
using System.Data;
using System.Data.SQLite;

namespace PriroVex.Entity
{
    /// <summary>
    /// Wraps one SupplierEntity for the agent's whole life. Every cached command reads from that
    /// instance only, so another supplier needs its own agent.
    /// </summary>
    public class SupplierEntityAgent : EntityAgent<SupplierEntity>
    {
        /// <summary>
        /// Only hands the entity to the base class. No command exists until one of the properties
        /// below is first read.
        /// </summary>
        public SupplierEntityAgent(SupplierEntity entity)
            : base(entity)
        {
        }

        /// <summary>
        /// Fixed label returned for this entity type, independent of the wrapped entity's data.
        /// </summary>
        public override string Name => "供应商档案信息";

        /// <summary>
        /// True when Func is "D" in either letter case, since Func is upper-cased before the
        /// compare: "d" and "D" give true, "U" or "A" give false. A null Func throws
        /// NullReferenceException here rather than yielding false.
        /// </summary>
        public override bool IsDelete => Entity.Func.ToUpper().Equals("D");
        public override string KeyWordValue => BaseUtil.VarToStr(Entity.SupplierId);
        public override IDbCommand TempInsertCommand
        {
            get
            {
                // Built only while the cached field is null. Every later read returns this same
                // object, still holding the @Id value taken from SupplierId on the first read.
                if (_tempInsertCommand == null)
                {
                    // The 'as' cast yields null if PosDataConn is not an SQLiteConnection, and the
                    // command is then created without a connection.
                    _tempInsertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    (_tempInsertCommand as SQLiteCommand).CommandText = @"insert into Temp_Deleted(Id) values(@Id) ";
                    (_tempInsertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.SupplierId)));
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
                    // Deletes each Supplier row whose Id appears in Temp_Deleted. The command has
                    // no parameters and does not read Entity, so one execution covers every key
                    // staged by TempInsertCommand beforehand. If Temp_Deleted is empty, it deletes
                    // nothing. Temp_Deleted keeps only an Id, so a staged id from any source that
                    // equals a Supplier Id also removes that row. The limit 1 does not alter the
                    // outcome, since exists is true as soon as one match is found.
                    string sql = @"delete from Supplier 
                        where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=Supplier.Id limit 1) ";

                    (_tempDeleteCommand as SQLiteCommand).CommandText = sql;
                }
                // Returns the cached command. Because it has no parameters, it behaves the same
                // whichever supplier this agent wraps.
                return _tempDeleteCommand;
            }
        }

        public override IDbCommand DeleteAllCmd
        {
            get
            {
                if (_deleteAllCmd == null)
                {
                    // Empties the entire Supplier table with no where clause and no parameters.
                    // Any Supplier agent yields an equivalent command.
                    _deleteAllCmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    (_deleteAllCmd as SQLiteCommand).CommandText = @"delete from Supplier ";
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
                    // Writes one new Supplier row with 43 columns, Id first. The column list and
                    // the values list run in the same order, so the nth column takes the nth
                    // placeholder: the second column, SellWay, gets @SellWay, and the last,
                    // PoolRate, gets @PoolRate. Each placeholder is filled by name from the Add
                    // with the same name below, so adding a column means changing the column list,
                    // the values list and the Add calls together. Id is filled from SupplierId,
                    // not from a property called Id.
                    string sql = @"insert into Supplier( 
                                                    Id,
                                                   SellWay,SupplierRegionId,Name,MnemonicCode,Addr,SalesMan,
                                                    PurchasePeriod,DeliverDays,Status,Linkman,Tel,Fax,Zip,	Mobile,
                                                    Email,SettleFlag,SettleDays,SettleDay,SettleBranchId,CreditLine,Bank,
                                                    AccountNo,TaxNo,BusinessLicenseNo,CashBank,CashBankHolder,CashBankAcctNo,
                                                    BranchId,OperId,OperDate,ModifyOper,ModifyDate,Other1,Other2,Other3,
                                                    Num1,Num2,Num3,Addr1,Tel1,DistributionFlag,PoolRate)
                                                 values (
                                                     @Id
                                                    ,@SellWay,@SupplierRegionId,@Name,@MnemonicCode,@Addr,@SalesMan
                                                    ,@PurchasePeriod,@DeliverDays,@Status,@Linkman,@Tel,@Fax,@Zip,@Mobile
                                                    ,@Email,@SettleFlag,@SettleDays,@SettleDay,@SettleBranchId,@CreditLine,@Bank
                                                    ,@AccountNo,@TaxNo,@BusinessLicenseNo,@CashBank,@CashBankHolder,@CashBankAcctNo
                                                    ,@BranchId,@OperId,@OperDate,@ModifyOper,@ModifyDate,@Other1,@Other2,@Other3
                                                    ,@Num1,@Num2,@Num3,@Addr1,@Tel1,@DistributionFlag,@PoolRate);";

                    (_insertCommand as SQLiteCommand).CommandText = sql;
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.SupplierId)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@SellWay", BaseUtil.VarToStr(Entity.SellWay)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@SupplierRegionId", BaseUtil.VarToStr(Entity.SupplierRegionId)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Name", BaseUtil.VarToStr(Entity.Name)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@MnemonicCode", BaseUtil.VarToStr(Entity.MnemonicCode)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Addr", BaseUtil.VarToStr(Entity.Addr)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@SalesMan", BaseUtil.VarToStr(Entity.SalesMan)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@PurchasePeriod", BaseUtil.VarToStr(Entity.PurchasePeriod)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@DeliverDays", BaseUtil.VarToStr(Entity.DeliverDays)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Status", BaseUtil.VarToStr(Entity.Status)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Linkman", BaseUtil.VarToStr(Entity.Linkman)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Tel", BaseUtil.VarToStr(Entity.Tel)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Fax", BaseUtil.VarToStr(Entity.Fax)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Zip", BaseUtil.VarToStr(Entity.Zip)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Mobile", BaseUtil.VarToStr(Entity.Mobile)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Email", BaseUtil.VarToStr(Entity.Email)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@SettleFlag", BaseUtil.VarToStr(Entity.SettleFlag)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@SettleDays", BaseUtil.VarToStr(Entity.SettleDays)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@SettleDay", BaseUtil.VarToStr(Entity.SettleDay)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@SettleBranchId", BaseUtil.VarToStr(Entity.SettleBranchId)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@CreditLine", BaseUtil.VarToStr(Entity.CreditLine)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Bank", BaseUtil.VarToStr(Entity.Bank)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@AccountNo", BaseUtil.VarToStr(Entity.AccountNo)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@TaxNo", BaseUtil.VarToStr(Entity.TaxNo)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@BusinessLicenseNo", BaseUtil.VarToStr(Entity.BusinessLicenseNo)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@CashBank", BaseUtil.VarToStr(Entity.CashBank)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@CashBankHolder", BaseUtil.VarToStr(Entity.CashBankHolder)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@CashBankAcctNo", BaseUtil.VarToStr(Entity.CashBankAcctNo)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@BranchId", BaseUtil.VarToStr(Entity.BranchId)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@OperId", BaseUtil.VarToStr(Entity.OperId)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@OperDate", BaseUtil.VarToStr(Entity.OperDate)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@ModifyOper", BaseUtil.VarToStr(Entity.ModifyOper)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@ModifyDate", BaseUtil.VarToStr(Entity.ModifyDate)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Other1", BaseUtil.VarToStr(Entity.Other1)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Other2", BaseUtil.VarToStr(Entity.Other2)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Other3", BaseUtil.VarToStr(Entity.Other3)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Num1", BaseUtil.VarToStr(Entity.Num1)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Num2", BaseUtil.VarToStr(Entity.Num2)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Num3", BaseUtil.VarToStr(Entity.Num3)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Addr1", BaseUtil.VarToStr(Entity.Addr1)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Tel1", BaseUtil.VarToStr(Entity.Tel1)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@DistributionFlag", BaseUtil.VarToStr(Entity.DistributionFlag)));
                    (_insertCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@PoolRate", BaseUtil.VarToStr(Entity.PoolRate)));
                }
                // Later reads return this cached command, whose parameters still hold the entity
                // values read when it was first built.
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
                    // Overwrites every non-key column of the Supplier row whose Id equals
                    // SupplierId; Id itself appears only in the where clause and is never changed.
                    // If no row has that Id, the statement changes nothing and raises no error, so
                    // it never creates a missing supplier. The SET list is ordered differently
                    // from the Add calls below: SalesMan comes before Addr in the SQL but is added
                    // after it. This works because parameters are matched by name, not by
                    // position.
                    string sql = @"update Supplier set 
                                                   SellWay = @SellWay,SupplierRegionId = @SupplierRegionId,Name = @Name,MnemonicCode = @MnemonicCode,SalesMan=@SalesMan,
                                            Addr = @Addr,PurchasePeriod = @PurchasePeriod,DeliverDays = @DeliverDays,Status = @Status,Linkman = @Linkman,Tel = @Tel,
                                            Fax = @Fax,Zip = @Zip,Mobile=@Mobile,Email = @Email,SettleFlag = @SettleFlag,SettleDays = @SettleDays,SettleDay = @SettleDay,
                                            SettleBranchId = @SettleBranchId,CreditLine = @CreditLine,Bank=@Bank,AccountNo = @AccountNo,TaxNo = @TaxNo,BusinessLicenseNo = @BusinessLicenseNo,
                                            CashBank = @CashBank,CashBankHolder = @CashBankHolder,CashBankAcctNo=@CashBankAcctNo,BranchId = @BranchId,OperId = @OperId,OperDate = @OperDate,ModifyOper = @ModifyOper,
                                            ModifyDate = @ModifyDate,Other1 = @Other1,Other2 = @Other2,Other3 = @Other3,Num1 = @Num1,Num2 = @Num2,Num3 = @Num3,Addr1 = @Addr1,Tel1 = @Tel1,
                                            DistributionFlag = @DistributionFlag,PoolRate = @PoolRate
                                                 where Id=@Id;";
                    (_updateCommand as SQLiteCommand).CommandText = sql;
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.SupplierId)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@SellWay", BaseUtil.VarToStr(Entity.SellWay)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@SupplierRegionId", BaseUtil.VarToStr(Entity.SupplierRegionId)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Name", BaseUtil.VarToStr(Entity.Name)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@MnemonicCode", BaseUtil.VarToStr(Entity.MnemonicCode)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Addr", BaseUtil.VarToStr(Entity.Addr)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@SalesMan", BaseUtil.VarToStr(Entity.SalesMan)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@PurchasePeriod", BaseUtil.VarToStr(Entity.PurchasePeriod)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@DeliverDays", BaseUtil.VarToStr(Entity.DeliverDays)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Status", BaseUtil.VarToStr(Entity.Status)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Linkman", BaseUtil.VarToStr(Entity.Linkman)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Tel", BaseUtil.VarToStr(Entity.Tel)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Fax", BaseUtil.VarToStr(Entity.Fax)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Zip", BaseUtil.VarToStr(Entity.Zip)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Mobile", BaseUtil.VarToStr(Entity.Mobile)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Email", BaseUtil.VarToStr(Entity.Email)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@SettleFlag", BaseUtil.VarToStr(Entity.SettleFlag)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@SettleDays", BaseUtil.VarToStr(Entity.SettleDays)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@SettleDay", BaseUtil.VarToStr(Entity.SettleDay)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@SettleBranchId", BaseUtil.VarToStr(Entity.SettleBranchId)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@CreditLine", BaseUtil.VarToStr(Entity.CreditLine)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Bank", BaseUtil.VarToStr(Entity.Bank)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@AccountNo", BaseUtil.VarToStr(Entity.AccountNo)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@TaxNo", BaseUtil.VarToStr(Entity.TaxNo)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@BusinessLicenseNo", BaseUtil.VarToStr(Entity.BusinessLicenseNo)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@CashBank", BaseUtil.VarToStr(Entity.CashBank)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@CashBankHolder", BaseUtil.VarToStr(Entity.CashBankHolder)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@CashBankAcctNo", BaseUtil.VarToStr(Entity.CashBankAcctNo)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@BranchId", BaseUtil.VarToStr(Entity.BranchId)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@OperId", BaseUtil.VarToStr(Entity.OperId)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@OperDate", BaseUtil.VarToStr(Entity.OperDate)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@ModifyOper", BaseUtil.VarToStr(Entity.ModifyOper)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@ModifyDate", BaseUtil.VarToStr(Entity.ModifyDate)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Other1", BaseUtil.VarToStr(Entity.Other1)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Other2", BaseUtil.VarToStr(Entity.Other2)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Other3", BaseUtil.VarToStr(Entity.Other3)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Num1", BaseUtil.VarToStr(Entity.Num1)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Num2", BaseUtil.VarToStr(Entity.Num2)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Num3", BaseUtil.VarToStr(Entity.Num3)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Addr1", BaseUtil.VarToStr(Entity.Addr1)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Tel1", BaseUtil.VarToStr(Entity.Tel1)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@DistributionFlag", BaseUtil.VarToStr(Entity.DistributionFlag)));
                    (_updateCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@PoolRate", BaseUtil.VarToStr(Entity.PoolRate)));
                }
                // Returns the cached update command. Its values reflect Entity at first read, not
                // at execution.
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

                    // Removes the single row keyed by SupplierId immediately, unlike the staged
                    // TempInsertCommand and TempDeleteCommand pair. An Id with no row deletes
                    // nothing.
                    string sql = @"delete from Supplier where Id=@Id;";
                    (_deleteCommand as SQLiteCommand).CommandText = sql;
                    (_deleteCommand as SQLiteCommand).Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.SupplierId)));



                }
                // Returns the cached delete command, bound to the SupplierId read when it was
                // built.
                return _deleteCommand;
            }
        }

        /// <summary>
        /// Names the entity property that holds the key. It differs from PrimaryKeyDbCode because
        /// the commands above store SupplierId in the Id column.
        /// </summary>
        public override string PrimaryKeyFieldCode => "SupplierId";

        /// <summary>
        /// Names the table column holding the key, matching the Id used in every where clause and
        /// in the Temp_Deleted join above. Any mapping between entity and table by these names must
        /// agree with that SupplierId-to-Id pairing.
        /// </summary>
        public override string PrimaryKeyDbCode => "Id";
    }
}
