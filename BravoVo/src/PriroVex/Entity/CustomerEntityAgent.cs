/*
 * Turns one customer entity into the SQLite commands that write it into the Customer table:
 * single-row insert, update and delete keyed on Id, a delete of the whole table, and a two-step
 * delete through the Temp_Deleted table. Each command property builds its SQLiteCommand on first
 * access, fills the parameters from the entity's current values, caches it in a field and returns
 * that same object on every later access. Nothing in this class refreshes those parameters, so
 * changes made to the entity after a command is first read are not seen by it. The Temp_Deleted
 * pair works in order: TempInsertCommand stages this entity's Id, and TempDeleteCommand then
 * removes every Customer row whose Id has been staged.
 */
using System;
using System.Data;
using System.Data.SQLite;
using Quanerel.Core;

namespace PriroVex.Entity
{
    /// <summary>
    /// 客户
    /// </summary>
    public class CustomerEntityAgent : EntityAgent<CustomerEntity>
    {
        /// <summary>
        /// Hands the entity to the base class, which exposes it as Entity; every command and key
        /// property below reads from that object.
        /// </summary>
        public CustomerEntityAgent(CustomerEntity entity)
        : base(entity)
        {
        }

        /// <summary>
        /// Fixed display name for this entity kind; it does not depend on the entity's data.
        /// </summary>
        public override string Name
        {
            get { return "客户档案信息"; }
        }

        /// <summary>
        /// Decides from the entity's Func code whether this record stands for a deletion rather
        /// than an insert or update.
        /// </summary>
        public override bool IsDelete
        {
            get
            {
                // The upper-casing makes the test case-insensitive, so "d" and "D" both give true,
                // while "X", "DEL" or an empty string give false; a null Func throws before the
                // comparison is reached.
                return Entity.Func.ToUpper().Equals("D");
            }
        }

        public override string KeyWordValue
        {
            get
            {
                return BaseUtil.VarToStr(Entity.Id);
            }
        }

        /// <summary>
        /// Command that stages this entity's Id in Temp_Deleted so a later TempDeleteCommand run
        /// can remove the matching Customer row.
        /// </summary>
        public override System.Data.IDbCommand TempInsertCommand
        {
            get
            {
                // Built only once; later reads return the cached command with the Id captured at
                // this first read.
                if (_tempInsertCommand == null)
                {
                    // The as cast gives null when PosDataConn is not a SQLiteConnection, and the
                    // command is then created without a connection; the same pattern is used in
                    // every command property here.
                    _tempInsertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _tempInsertCommand.CommandText =
                        "insert into Temp_Deleted(Id) values(@Id) ";

                    // The parameter value is computed now, so the staged Id is the one the entity
                    // held when this property was first read.
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.Id)));
                }
                return _tempInsertCommand;
            }
        }

        /// <summary>
        /// Removes from Customer every row whose Id appears in Temp_Deleted; it takes no parameters
        /// and is not limited to this entity.
        /// </summary>
        public override System.Data.IDbCommand TempDeleteCommand
        {
            get
            {
                if (_tempDeleteCommand == null)
                {
                    _tempDeleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Example: with Temp_Deleted holding 5 and 7 and Customer holding 5, 6 and 7,
                    // only row 6 is left. The limit 1 does not change the result, since exists is
                    // true on any match, and duplicate Ids in Temp_Deleted have no extra effect.
                    _tempDeleteCommand.CommandText =
                        @"delete from Customer 
                        where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=Customer.Id limit 1) ";
                }
                return _tempDeleteCommand;
            }
        }

        /// <summary>
        /// Deletes every row of Customer without a condition; it takes no parameters and does not
        /// depend on the entity.
        /// </summary>
        public override System.Data.IDbCommand DeleteAllCmd
        {
            get
            {
                if (_deleteAllCmd == null)
                {
                    _deleteAllCmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // With no where clause an empty Customer table is left as it is and no error
                    // is raised.
                    _deleteAllCmd.CommandText =
                        "delete from Customer ";
                }
                return _deleteAllCmd;
            }
        }

        /// <summary>
        /// Inserts the entity as one new Customer row, with every column given a value taken from
        /// the entity.
        /// </summary>
        public override System.Data.IDbCommand InsertCommand
        {
            get
            {
                if (_insertCommand == null)
                {
                    _insertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // The column list and the values list must stay aligned one to one, 41 entries
                    // each; a column added here needs its placeholder in values and a matching
                    // Parameters.Add below, or the command fails or leaves a placeholder unbound.
                    _insertCommand.CommandText =
                        @"insert into Customer( 
                                                    Id,
                                                   CustomerRegionId,
			                                        Status,
			                                        Name,
			                                        MnemonicCode,
			                                        Addr,SalesMan,
			                                        Linkman,
			                                        Tel,
			                                        Fax,
			                                        Zip,
			                                        Mobile,  Email, LeagueFlag,SettleFlag, AcceptMessageFlag, SettleDays, SettlePeriod, CreditLine,  Bank, AccountNo,
			                                        TaxNo, BusinessLicenseNo, CashBank, CashBankHolder, CashBankAcctNo,
			                                        BranchId, OperId, OperDate, ModifyOper, ModifyDate, Other1,
			                                        Other2, Other3, Num1,Num2, Num3, Addr1,Tel1, CustomerTradeId, GradeId,
			                                        Memo)
                                                 values (
                                                     @Id,
                                                   @CustomerRegionId,
                                                    @Status,
                                                    @Name,
                                                    @MnemonicCode,
                                                    @Addr,@SalesMan,
                                                    @Linkman,
                                                    @Tel,
                                                    @Fax,
                                                    @Zip,
                                                   @Mobile, @Email, @LeagueFlag,@SettleFlag, @AcceptMessageFlag,  @SettleDays, @SettlePeriod, @CreditLine,@Bank, @AccountNo,
                                                    @TaxNo, @BusinessLicenseNo, @CashBank, @CashBankHolder, @CashBankAcctNo,
                                                    @BranchId, @OperId,  @OperDate,  @ModifyOper,  @ModifyDate, @Other1,
                                                    @Other2, @Other3,  @Num1,@Num2,  @Num3,  @Addr1,@Tel1,@CustomerTradeId, @GradeId,
                                                    @Memo);";

                    // Each value goes through BaseUtil.VarToStr, so every column is bound from the
                    // converted value rather than from the raw property, and SQLite applies the
                    // column's own affinity when storing it.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.Id)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@CustomerRegionId", BaseUtil.VarToStr(Entity.CustomerRegionId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Status", BaseUtil.VarToStr(Entity.Status)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Name", BaseUtil.VarToStr(Entity.Name)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@MnemonicCode", BaseUtil.VarToStr(Entity.MnemonicCode)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Addr", BaseUtil.VarToStr(Entity.Addr)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@SalesMan", BaseUtil.VarToStr(Entity.SalesMan)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Linkman", BaseUtil.VarToStr(Entity.Linkman)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Tel", BaseUtil.VarToStr(Entity.Tel)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Fax", BaseUtil.VarToStr(Entity.Fax)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Zip", BaseUtil.VarToStr(Entity.Zip)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Mobile", BaseUtil.VarToStr(Entity.Mobile)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Email", BaseUtil.VarToStr(Entity.Email)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@LeagueFlag", BaseUtil.VarToStr(Entity.LeagueFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@SettleFlag", BaseUtil.VarToStr(Entity.SettleFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@AcceptMessageFlag", BaseUtil.VarToStr(Entity.AcceptMessageFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@SettleDays", BaseUtil.VarToStr(Entity.SettleDays)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@SettlePeriod", BaseUtil.VarToStr(Entity.SettlePeriod)));
                    // @Bank is added before @CreditLine although the SQL lists CreditLine first;
                    // SQLite binds these parameters by name, so the order of the Add calls does
                    // not matter.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Bank",BaseUtil.VarToStr(Entity.Bank)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@CreditLine", BaseUtil.VarToStr(Entity.CreditLine)));                   
                    _insertCommand.Parameters.Add(new SQLiteParameter("@AccountNo", BaseUtil.VarToStr(Entity.AccountNo)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@TaxNo", BaseUtil.VarToStr(Entity.TaxNo)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@BusinessLicenseNo", BaseUtil.VarToStr(Entity.BusinessLicenseNo)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@CashBank", BaseUtil.VarToStr(Entity.CashBank)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@CashBankHolder", BaseUtil.VarToStr(Entity.CashBankHolder)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@CashBankAcctNo", BaseUtil.VarToStr(Entity.CashBankAcctNo)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@BranchId", BaseUtil.VarToStr(Entity.BranchId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@OperId", BaseUtil.VarToStr(Entity.OperId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@OperDate", BaseUtil.VarToStr(Entity.OperDate)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ModifyOper", BaseUtil.VarToStr(Entity.ModifyOper)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ModifyDate", BaseUtil.VarToStr(Entity.ModifyDate)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Other1", BaseUtil.VarToStr(Entity.Other1)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Other2", BaseUtil.VarToStr(Entity.Other2)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Other3", BaseUtil.VarToStr(Entity.Other3)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Num1", BaseUtil.VarToStr(Entity.Num1)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Num2", BaseUtil.VarToStr(Entity.Num2)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Num3", BaseUtil.VarToStr(Entity.Num3)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Addr1", BaseUtil.VarToStr(Entity.Addr1)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Tel1", BaseUtil.VarToStr(Entity.Tel1)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@CustomerTradeId", BaseUtil.VarToStr(Entity.CustomerTradeId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@GradeId", BaseUtil.VarToStr(Entity.GradeId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Memo", BaseUtil.VarToStr(Entity.Memo)));
                }
                // Returns the cached insert command; running it a second time would try to insert
                // the same Id again with the values captured on first access.
                return _insertCommand;
            }
        }

        /// <summary>
        /// Overwrites every non-key column of the Customer row whose Id matches the entity, using
        /// values captured on first access.
        /// </summary>
        public override System.Data.IDbCommand UpdateCommand
        {
            get
            {
                if (_updateCommand == null)
                {
                    _updateCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // The where clause is the only place @Id is used; when no row has that Id the
                    // statement changes nothing and does not insert one.
                    _updateCommand.CommandText =
                    @"update Customer set CustomerRegionId = @CustomerRegionId,Status = @Status,Name = @Name,MnemonicCode = @MnemonicCode,
                    Addr = @Addr,SalesMan = @SalesMan,Linkman = @Linkman,Tel = @Tel,Fax = @Fax,Zip = @Zip,Mobile = @Mobile,Email = @Email,
                    LeagueFlag = @LeagueFlag,SettleFlag = @SettleFlag,AcceptMessageFlag = @AcceptMessageFlag,SettleDays = @SettleDays,
                    SettlePeriod = @SettlePeriod,CreditLine = @CreditLine,Bank=@Bank,AccountNo = @AccountNo,TaxNo = @TaxNo,BusinessLicenseNo = @BusinessLicenseNo,CashBank = @CashBank,
                    CashBankHolder = @CashBankHolder,CashBankAcctNo = @CashBankAcctNo,BranchId = @BranchId,OperId = @OperId,OperDate = @OperDate,ModifyOper = @ModifyOper,
                    ModifyDate = @ModifyDate,Other1 = @Other1,Other2 = @Other2,Other3 = @Other3,Num1 = @Num1,Num2 = @Num2,Num3 = @Num3,Addr1 = @Addr1,Tel1 = @Tel1,
                    CustomerTradeId = @CustomerTradeId,GradeId = @GradeId,Memo = @Memo
                     where Id=@Id;";

                    // @Id is added first here but bound by name, so its position among the Add
                    // calls is irrelevant; the other 40 parameters mirror the insert command one
                    // for one.
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.Id)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@CustomerRegionId", BaseUtil.VarToStr(Entity.CustomerRegionId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Status", BaseUtil.VarToStr(Entity.Status)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Name", BaseUtil.VarToStr(Entity.Name)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@MnemonicCode", BaseUtil.VarToStr(Entity.MnemonicCode)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Addr", BaseUtil.VarToStr(Entity.Addr)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@SalesMan", BaseUtil.VarToStr(Entity.SalesMan)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Linkman", BaseUtil.VarToStr(Entity.Linkman)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Tel", BaseUtil.VarToStr(Entity.Tel)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Fax", BaseUtil.VarToStr(Entity.Fax)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Zip", BaseUtil.VarToStr(Entity.Zip)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Mobile", BaseUtil.VarToStr(Entity.Mobile)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Email", BaseUtil.VarToStr(Entity.Email)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@LeagueFlag", BaseUtil.VarToStr(Entity.LeagueFlag)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@SettleFlag", BaseUtil.VarToStr(Entity.SettleFlag)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@AcceptMessageFlag", BaseUtil.VarToStr(Entity.AcceptMessageFlag)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@SettleDays", BaseUtil.VarToStr(Entity.SettleDays)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@SettlePeriod", BaseUtil.VarToStr(Entity.SettlePeriod)));
                    // The Bank and CreditLine ordering again differs from the SQL text, which is
                    // harmless for the same reason as in the insert command.
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Bank", BaseUtil.VarToStr(Entity.Bank)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@CreditLine", BaseUtil.VarToStr(Entity.CreditLine)));             
                    _updateCommand.Parameters.Add(new SQLiteParameter("@AccountNo", BaseUtil.VarToStr(Entity.AccountNo)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@TaxNo", BaseUtil.VarToStr(Entity.TaxNo)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@BusinessLicenseNo", BaseUtil.VarToStr(Entity.BusinessLicenseNo)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@CashBank", BaseUtil.VarToStr(Entity.CashBank)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@CashBankHolder", BaseUtil.VarToStr(Entity.CashBankHolder)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@CashBankAcctNo", BaseUtil.VarToStr(Entity.CashBankAcctNo)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@BranchId", BaseUtil.VarToStr(Entity.BranchId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@OperId", BaseUtil.VarToStr(Entity.OperId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@OperDate", BaseUtil.VarToStr(Entity.OperDate)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@ModifyOper", BaseUtil.VarToStr(Entity.ModifyOper)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@ModifyDate", BaseUtil.VarToStr(Entity.ModifyDate)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Other1", BaseUtil.VarToStr(Entity.Other1)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Other2", BaseUtil.VarToStr(Entity.Other2)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Other3", BaseUtil.VarToStr(Entity.Other3)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Num1", BaseUtil.VarToStr(Entity.Num1)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Num2", BaseUtil.VarToStr(Entity.Num2)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Num3", BaseUtil.VarToStr(Entity.Num3)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Addr1", BaseUtil.VarToStr(Entity.Addr1)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Tel1", BaseUtil.VarToStr(Entity.Tel1)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@CustomerTradeId", BaseUtil.VarToStr(Entity.CustomerTradeId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@GradeId", BaseUtil.VarToStr(Entity.GradeId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Memo", BaseUtil.VarToStr(Entity.Memo)));
                }
                // Returns the cached update command, so repeated execution writes the same
                // captured values again.
                return _updateCommand;
            }
        }

        /// <summary>
        /// Deletes only the Customer row whose Id equals the entity's Id, unlike DeleteAllCmd and
        /// TempDeleteCommand, which can remove many rows.
        /// </summary>
        public override System.Data.IDbCommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    _deleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _deleteCommand.CommandText =
                        "delete from Customer where Id=@Id;";

                    // If no row has this Id the delete affects zero rows and raises no error.
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.Id)));
                }
                return _deleteCommand;
            }
        }

        /// <summary>
        /// Key name on the entity side, "CustomerId", which differs from the database column
        /// returned by PrimaryKeyDbCode, so the two names cannot be used in place of each other.
        /// </summary>
        public override string PrimaryKeyFieldCode
        {
            get
            {
                return "CustomerId";
            }

        }

        /// <summary>
        /// Database column that holds the key; it matches the Id column used in the where clauses
        /// of the update, delete and Temp_Deleted commands above.
        /// </summary>
        public override string PrimaryKeyDbCode
        {
            get
            {
                return "Id";
            }
        }
    }
}
