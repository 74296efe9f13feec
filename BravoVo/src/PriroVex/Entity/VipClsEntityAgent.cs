/*
 * Turns one member-class entity into SQLite commands against the local database: the header row
 * lives in VipCls, and its detail lists go to VipClsDiscount and VipFullSettlePresentAmt. Each
 * command property builds its command on first read and caches it in a field, reading every
 * parameter value from the entity at that moment. Later reads return the same cached command and
 * do not pick up later changes to the entity. The insert and update commands each carry several
 * SQL statements in one text. They write the header, then clear and re-insert both detail tables
 * for the same id. Deletion can be batched: TempInsertCommand stages the id in Temp_Deleted, and
 * TempDeleteCommand then removes every staged VipCls row, so the staging inserts must run before
 * the bulk delete.
 */
using System.Data.SQLite;
using CybeLix;
using static Quanerel.Core.BaseUtil;

namespace PriroVex.Entity
{
    /// <summary>
    /// Agent for VipClsEntity that supplies the table-specific SQL, key names and delete flag.
    /// </summary>
    [ApiClientType(typeof(VipClient))]
    public class VipClsEntityAgent : EntityAgent<VipClsEntity>
    {
        /// <summary>
        /// Hands the entity to the base class; nothing else is set here, and the commands are built
        /// later on first access.
        /// </summary>
        public VipClsEntityAgent(VipClsEntity entity)
            : base(entity)
        {
        }

        public override string Name
        {
            // Fixed display name for this entity kind, returned as a literal.
            get { return "会员类别"; }
        }

        public override bool IsDelete
        {
            // The Func code is upper-cased before the comparison, so both "d" and "D" mark a
            // delete. Any other value, including an empty string, means the entity is inserted or
            // updated instead.
            get { return this.Entity.Func.ToUpper().Equals("D"); }
        }

        public override string KeyWordValue
        {
            // Converted with the same VarToStr call used for every @Id parameter, so this value
            // matches the Id stored in VipCls.
            get { return VarToStr(this.Entity.VipClsId); }
        }

        public override System.Data.IDbCommand TempInsertCommand
        {
            get
            {
                // Built once and cached. The @Id value is read from the entity on this first
                // access only.
                if (_tempInsertCommand == null)
                {
                    // The connection is cast with "as", so a connection that is not a
                    // SQLiteConnection reaches the constructor as null.
                    _tempInsertCommand = new SQLiteCommand(this.PosDataConn as SQLiteConnection);
                    _tempInsertCommand.CommandText = @"insert into Temp_Deleted(Id) values(@Id) ";
                    // Stages this entity's id so a later TempDeleteCommand can remove it together
                    // with other staged ids.
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id", VarToStr(this.Entity.VipClsId)));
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
                    _tempDeleteCommand = new SQLiteCommand(this.PosDataConn as SQLiteConnection);
                    // Deletes every VipCls row whose Id appears anywhere in Temp_Deleted, not just
                    // this entity's row. The command has no parameters and does not clear
                    // Temp_Deleted itself. The detail tables are not touched.
                    _tempDeleteCommand.CommandText = @"delete from VipCls 
                         where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=VipCls.Id limit 1) ";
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
                    _deleteAllCmd = new SQLiteCommand(this.PosDataConn as SQLiteConnection);
                    // Clears the whole VipCls table and nothing else; VipClsDiscount and
                    // VipFullSettlePresentAmt keep their rows.
                    _deleteAllCmd.CommandText = @"delete from VipCls ";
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
                    _insertCommand = new SQLiteCommand(this.PosDataConn as SQLiteConnection);
                    // The column list and the values list each name 20 fields in the same order.
                    // Adding or removing a column means changing both lists and adding the
                    // matching parameter below.
                    _insertCommand.CommandText = @"insert into VipCls(
                                                Id
                                                ,Name 
                                                ,VipTypeFlag
                                                ,IntegralFlag
                                                ,VipClsCardFlag
                                                ,SavingFlag
                                                ,PreferentialFlag
                                                ,Discount
                                                ,Deposit
                                                ,PreferentialType
                                                ,PriceType
                                                ,IntegralCondition
                                                ,SuperBranchGrantFlag
                                                ,ReturnCardFlag
                                                ,Dues
                                                ,Validity
                                                ,LimitBalance
                                                ,GiftCardValue
                                                ,PresentBalanceRule
                                                ,PayPresentBalanceRate)
                                                 values (
                                                 @Id
                                                ,@Name
                                                ,@VipTypeFlag
                                                ,@IntegralFlag
                                                ,@VipClsCardFlag
                                                ,@SavingFlag
                                                ,@PreferentialFlag
                                                ,@Discount
                                                ,@Deposit
                                                ,@PreferentialType
                                                ,@PriceType
                                                ,@IntegralCondition
                                                ,@SuperBranchGrantFlag
                                                ,@ReturnCardFlag
                                                ,@Dues
                                                ,@Validity
                                                ,@LimitBalance
                                                ,@GiftCardValue
                                                ,@PresentBalanceRule
                                                ,@PayPresentBalanceRate);";
                    // Ids, flags, types, Discount and Deposit are bound as strings through
                    // VarToStr. Dues, Validity, LimitBalance, GiftCardValue and
                    // PayPresentBalanceRate go through VarToFloat. A new column needs the
                    // converter that matches how it is stored.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Id", VarToStr(this.Entity.VipClsId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Name", VarToStr(this.Entity.Name)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@VipTypeFlag", VarToStr(this.Entity.VipTypeFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@IntegralFlag", VarToStr(this.Entity.IntegralFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@VipClsCardFlag", VarToStr(this.Entity.VipClsCardFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@SavingFlag", VarToStr(this.Entity.SavingFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@PreferentialFlag", VarToStr(this.Entity.PreferentialFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Discount", VarToStr(this.Entity.Discount)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Deposit", VarToStr(this.Entity.Deposit)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@PreferentialType", VarToStr(this.Entity.PreferentialType)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@PriceType", VarToStr(this.Entity.PriceType)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@IntegralCondition", VarToStr(this.Entity.IntegralCondition)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@SuperBranchGrantFlag", VarToStr(this.Entity.SuperBranchGrantFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ReturnCardFlag", VarToStr(this.Entity.ReturnCardFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Dues", VarToFloat(this.Entity.Dues)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Validity", VarToFloat(this.Entity.Validity)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@LimitBalance", VarToFloat(this.Entity.LimitBalance)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@GiftCardValue", VarToFloat(this.Entity.GiftCardValue)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@PresentBalanceRule", VarToStr(this.Entity.PresentBalanceRule)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@PayPresentBalanceRate", VarToFloat(this.Entity.PayPresentBalanceRate)));
                    // Appended after the header insert and keyed on the same @Id. Existing
                    // discount rows for this class are wiped before the detail inserts, so
                    // replaying the command does not duplicate them.
                    _insertCommand.CommandText += @"delete from VipClsDiscount where VipClsId=@Id;";
                    // The index suffix keeps parameter names unique within the single command.
                    // With two details, the names become @DiscFlowId0 and @DiscFlowId1,
                    // @DiscVipClsId0 and @DiscVipClsId1, and so on.
                    int index = 0;
                    // With an empty Details list only the delete above runs, so the class ends up
                    // with no discount rows.
                    foreach (VipClsDiscountEntity vipClsDiscount in this.Entity.Details)
                    {
                        _insertCommand.CommandText += @"insert into VipClsDiscount(FlowId,VipClsId,ClsOrBranId,Discount) 
                                VALUES (@DiscFlowId" + index + @",@DiscVipClsId" + index + @",@DiscClsOrBranId" + index + @",@DiscDiscount" + index + @");";
                        _insertCommand.Parameters.Add(new SQLiteParameter("@DiscFlowId" + index, VarToStr(vipClsDiscount.FlowId)));
                        // Each row takes VipClsId from the detail entity itself, not from the
                        // header's @Id, which the delete statement uses.
                        _insertCommand.Parameters.Add(new SQLiteParameter("@DiscVipClsId" + index, VarToStr(vipClsDiscount.VipClsId)));
                        _insertCommand.Parameters.Add(new SQLiteParameter("@DiscClsOrBranId" + index, VarToStr(vipClsDiscount.ClsOrBranId)));
                        // The detail discount is bound as a string, like the header Discount.
                        _insertCommand.Parameters.Add(new SQLiteParameter("@DiscDiscount" + index, VarToStr(vipClsDiscount.Discount)));
                        index++;
                    }
                    // Same clear-then-insert pattern for the full-settle present amounts, again
                    // keyed on the header @Id.
                    _insertCommand.CommandText += @"delete from VipFullSettlePresentAmt where VipClsId=@Id;";
                    // Restarting the counter at 0 does not clash with the discount parameters
                    // because these names use the Fs prefix instead of Disc.
                    index = 0;
                    foreach (VipFullSettlePresentAmtEntity fsPresentDetail in this.Entity.FsPresentDetails)
                    {
                        _insertCommand.CommandText += @"insert into VipFullSettlePresentAmt(FlowId,VipClsId,FullSettleAmt,PresentAmt) 
                                VALUES (@FsFlowId" + index + @",@FsVipClsId" + index + @",@FsFullSettleAmt" + index + @",@FsPresentAmt" + index + @");";
                        _insertCommand.Parameters.Add(new SQLiteParameter("@FsFlowId" + index, VarToStr(fsPresentDetail.FlowId)));
                        _insertCommand.Parameters.Add(new SQLiteParameter("@FsVipClsId" + index, VarToStr(fsPresentDetail.VipClsId)));
                        // Both amounts are bound as floats through VarToFloat.
                        _insertCommand.Parameters.Add(new SQLiteParameter("@FsFullSettleAmt" + index, VarToFloat(fsPresentDetail.FullSettleAmt)));
                        _insertCommand.Parameters.Add(new SQLiteParameter("@FsPresentAmt" + index, VarToFloat(fsPresentDetail.PresentAmt)));
                        index++;
                    }
                }
                // Returns the cached command. Details or FsPresentDetails added after the first
                // read are not in its text or parameters.
                return _insertCommand;
            }
        }

        public override System.Data.IDbCommand UpdateCommand
        {
            get
            {
                if (_updateCommand == null)
                {
                    _updateCommand = new SQLiteCommand(this.PosDataConn as SQLiteConnection);
                    // Matches on Id=@Id. If no row has that id, the update changes nothing, but
                    // the detail rewrite appended below still runs.
                    _updateCommand.CommandText = @"update VipCls set 
                                                Name=@Name
                                                ,VipTypeFlag=@VipTypeFlag
                                                ,IntegralFlag=@IntegralFlag
                                                ,VipClsCardFlag=@VipClsCardFlag
                                                ,SavingFlag=@SavingFlag
                                                ,PreferentialFlag=@PreferentialFlag
                                                ,Discount=@Discount
                                                ,Deposit=@Deposit
                                                ,PreferentialType=@PreferentialType
                                                ,PriceType=@PriceType 
                                                ,IntegralCondition=@IntegralCondition
                                                ,SuperBranchGrantFlag=@SuperBranchGrantFlag 
                                                ,ReturnCardFlag=@ReturnCardFlag 
                                                ,Dues=@Dues
                                                ,Validity=@Validity
                                                ,LimitBalance=@LimitBalance
                                                ,GiftCardValue=@GiftCardValue
                                                ,PresentBalanceRule=@PresentBalanceRule
                                                ,PayPresentBalanceRate=@PayPresentBalanceRate
                                                 where Id=@Id;";
                    // Uses the same parameters and converters as InsertCommand. The two property
                    // bodies have to be kept in step when a field is added or its type changes.
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Id", VarToStr(this.Entity.VipClsId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Name", VarToStr(this.Entity.Name)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@VipTypeFlag", VarToStr(this.Entity.VipTypeFlag)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@IntegralFlag", VarToStr(this.Entity.IntegralFlag)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@VipClsCardFlag", VarToStr(this.Entity.VipClsCardFlag)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@SavingFlag", VarToStr(this.Entity.SavingFlag)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@PreferentialFlag", VarToStr(this.Entity.PreferentialFlag)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Discount", VarToStr(this.Entity.Discount)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Deposit", VarToStr(this.Entity.Deposit)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@PreferentialType", VarToStr(this.Entity.PreferentialType)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@PriceType", VarToStr(this.Entity.PriceType)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@IntegralCondition", VarToStr(this.Entity.IntegralCondition)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@SuperBranchGrantFlag", VarToStr(this.Entity.SuperBranchGrantFlag)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@ReturnCardFlag", VarToStr(this.Entity.ReturnCardFlag)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Dues", VarToFloat(this.Entity.Dues)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Validity", VarToFloat(this.Entity.Validity)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@LimitBalance", VarToFloat(this.Entity.LimitBalance)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@GiftCardValue", VarToFloat(this.Entity.GiftCardValue)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@PresentBalanceRule", VarToStr(this.Entity.PresentBalanceRule)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@PayPresentBalanceRate", VarToFloat(this.Entity.PayPresentBalanceRate)));
                    // Rewrites the detail tables exactly as InsertCommand does: it deletes by the
                    // header @Id, then inserts one row per detail with indexed parameter names.
                    _updateCommand.CommandText += @"delete from VipClsDiscount where VipClsId=@Id;";
                    int index = 0;
                    foreach (VipClsDiscountEntity vipClsDiscount in this.Entity.Details)
                    {
                        _updateCommand.CommandText += @"insert into VipClsDiscount(FlowId,VipClsId,ClsOrBranId,Discount) 
                                VALUES (@DiscFlowId" + index + @",@DiscVipClsId" + index + @",@DiscClsOrBranId" + index + @",@DiscDiscount" + index + @");";
                        _updateCommand.Parameters.Add(new SQLiteParameter("@DiscFlowId" + index, VarToStr(vipClsDiscount.FlowId)));
                        _updateCommand.Parameters.Add(new SQLiteParameter("@DiscVipClsId" + index, VarToStr(vipClsDiscount.VipClsId)));
                        _updateCommand.Parameters.Add(new SQLiteParameter("@DiscClsOrBranId" + index, VarToStr(vipClsDiscount.ClsOrBranId)));
                        _updateCommand.Parameters.Add(new SQLiteParameter("@DiscDiscount" + index, VarToStr(vipClsDiscount.Discount)));
                        index++;
                    }
                    _updateCommand.CommandText += @"delete from VipFullSettlePresentAmt where VipClsId=@Id;";
                    index = 0;
                    // An empty FsPresentDetails list leaves the class with no full-settle present
                    // rows after this command runs.
                    foreach (VipFullSettlePresentAmtEntity fsPresentDetail in this.Entity.FsPresentDetails)
                    {
                        _updateCommand.CommandText += @"insert into VipFullSettlePresentAmt(FlowId,VipClsId,FullSettleAmt,PresentAmt) 
                                VALUES (@FsFlowId" + index + @",@FsVipClsId" + index + @",@FsFullSettleAmt" + index + @",@FsPresentAmt" + index + @");";
                        _updateCommand.Parameters.Add(new SQLiteParameter("@FsFlowId" + index, VarToStr(fsPresentDetail.FlowId)));
                        _updateCommand.Parameters.Add(new SQLiteParameter("@FsVipClsId" + index, VarToStr(fsPresentDetail.VipClsId)));
                        _updateCommand.Parameters.Add(new SQLiteParameter("@FsFullSettleAmt" + index, VarToFloat(fsPresentDetail.FullSettleAmt)));
                        _updateCommand.Parameters.Add(new SQLiteParameter("@FsPresentAmt" + index, VarToFloat(fsPresentDetail.PresentAmt)));
                        index++;
                    }
                }
                // Cached like the others, so values are taken from the entity at the first read.
                return _updateCommand;
            }
        }

        public override System.Data.IDbCommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    _deleteCommand = new SQLiteCommand(this.PosDataConn as SQLiteConnection);
                    // Removes only the header row. This command does not delete the VipClsDiscount
                    // or VipFullSettlePresentAmt rows for the id.
                    _deleteCommand.CommandText = @"delete from VipCls where Id=@Id;";
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@Id", VarToStr(this.Entity.VipClsId)));
                }
                return _deleteCommand;
            }
        }

        public override string PrimaryKeyFieldCode
        {
            // Names the key property on the entity (VipClsId). PrimaryKeyDbCode below gives the
            // column it maps to (Id).
            get { return @"VipClsId"; }
        }

        public override string PrimaryKeyDbCode
        {
            // The key column name in VipCls, matching the Id used in the where clauses and
            // Temp_Deleted joins above.
            get { return @"Id"; }
        }
    }
}
