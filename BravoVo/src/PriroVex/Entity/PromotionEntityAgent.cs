/*
 * Turns one promotion record and its detail rows into SQLite statements for the local POS
 * database. The header goes to Promotion, and the item entries, tiered rules and excluded items go
 * to three detail tables that link back to it through SheetId. Each property builds its command or
 * command list against PosDataConn on first read, binds values taken from Entity, and keeps the
 * result for later reads. These properties only build commands, and running them is left to the
 * caller. Ids to be removed in bulk pass through Temp_Deleted: TempInsertCommand queues an Id,
 * then TempDeleteCommand and TempDelDetailCmd remove every matching row. ClearExpiredData is the
 * exception: it runs its own purge at once through DorraVik.SQLBLL rather than through
 * PosDataConn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using CybeLix;
using Quanerel.Core;

namespace PriroVex.Entity
{
    /// <summary>
    /// These attributes mark the agent as basic data that carries detail rows. They also name the
    /// API client used to fetch promotions from the cloud.
    /// </summary>
    [IsBasicInfoEntity(true)]
    [ContainDetails(true)]
    [ApiClientType(typeof(PromotionClient))]
    public class PromotionEntityAgent : EntityAgent<PromotionEntity>
    {
        /// <summary>
        /// Hands the promotion to the base agent. Every property below reads it back through
        /// this.Entity, so the entity, including its detail collections, should be fully filled in
        /// before any command property is first read.
        /// </summary>
        public PromotionEntityAgent(PromotionEntity entity) : base(entity) { }
        /// <summary>
        /// Fixed display name for this record type. No member of this class reads it.
        /// </summary>
        public override string Name
        {
            get { return "促销单"; }
        }
        /// <summary>
        /// 表示在云上删除了数据
        /// </summary>
        public override bool IsDelete
        {
            get
            {
                // Func is upper-cased before the comparison, so both "d" and "D" count as a
                // deletion. Any other value, including an empty string, gives false. Func is
                // dereferenced directly, so it must be non-null whenever this property is read.
                return this.Entity.Func.ToUpper().Equals("D");
            }
        }
        /// <summary>
        /// The string form of Id is the key used for this record. It is also the value written to
        /// Temp_Deleted.
        /// </summary>
        public override string KeyWordValue
        {
            get
            {
                // VarToStr turns the Id into text. Every @Id parameter in this class uses the same
                // conversion, which keeps the key written to Temp_Deleted comparable with the
                // Promotion.Id values written by InsertCommand.
                return BaseUtil.VarToStr(this.Entity.Id);
            }
        }
        /// <summary>
        /// This is the first half of the batch-delete path for records deleted upstream. It adds
        /// this promotion's Id to Temp_Deleted. TempDeleteCommand and TempDelDetailCmd then remove
        /// every header and detail row whose Id is listed there, all in one pass.
        /// </summary>
        public override IDbCommand TempInsertCommand
        {
            // Every command in this class is built once and cached. Its parameter values are
            // copied from Entity at the moment of first access. If Entity is changed after that,
            // the cached command still writes the old values.
            get
            {
                // A null field means this is the first access. After that, the same SQLiteCommand
                // and its single @Id parameter are returned every time.
                if (_tempInsertCommand == null)
                {
                    // PosDataConn must be a SQLiteConnection here. The as cast gives null for any
                    // other connection type, and the command then has no connection to run on.
                    // Every command in this class is created the same way.
                    _tempInsertCommand = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    // Only the Id column is written, one row per execution. The two Temp delete
                    // commands read this column and match every header and detail row against it.
                    _tempInsertCommand.CommandText = "insert into Temp_Deleted(Id) values (@Id);";
                    // The Id is bound once in its text form, the same value KeyWordValue returns.
                    _tempInsertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Id", BaseUtil.VarToStr(this.Entity.Id)));
                }

                return _tempInsertCommand;
            }
        }
        /// <summary>
        /// Deletes every header whose Id was collected in Temp_Deleted. The detail tables are
        /// handled separately by TempDelDetailCmd, and all three are keyed by SheetId.
        /// </summary>
        public override IDbCommand TempDeleteCommand
        {
            get
            {
                // Unlike TempInsertCommand, this command has no parameters, so its cached copy
                // stays valid whichever entity was loaded. It acts on whatever Ids Temp_Deleted
                // holds at the moment it runs.
                if (_tempDeleteCommand == null)
                {
                    _tempDeleteCommand = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    // The correlated EXISTS removes each Promotion row whose Id appears at least
                    // once in Temp_Deleted. LIMIT 1 stops the inner scan at the first match, and a
                    // header listed twice is still removed just once.
                    _tempDeleteCommand.CommandText = @"delete from Promotion 
                         where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=Promotion.Id limit 1) ";
                }
                return _tempDeleteCommand;
            }
        }
        /// <summary>
        /// Clears entries, excluded items and tiered rules for every sheet listed in Temp_Deleted.
        /// These are the same three tables that InsertDetailsCommands fills. Any new detail table
        /// needs a matching delete here and in DeleteAllDetailCmd, or its rows will outlive their
        /// header.
        /// </summary>
        public override IDbCommand TempDelDetailCmd
        {
            get
            {
                // This command has no parameters either, so one cached text serves every promotion
                // handled by this agent.
                if (_tempDelDetailCmd == null)
                {
                    _tempDelDetailCmd = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    // Three statements share one command text, separated by semicolons. Each one
                    // compares the detail row's SheetId, not its own Id, with Temp_Deleted.Id. For
                    // example, if Temp_Deleted holds one Id, every entry, excluded item and rule
                    // whose SheetId equals it is removed, and details of all other sheets stay.
                    _tempDelDetailCmd.CommandText = @"delete from PromotionEntry 
                         where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=PromotionEntry.SheetId limit 1);
                            delete from PromotionOutsideItem 
                         where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=PromotionOutsideItem.SheetId limit 1);
                            delete from PromotionRulesEntry 
                         where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=PromotionRulesEntry.SheetId limit 1);";
                }
                return _tempDelDetailCmd;
            }
        }
        /// <summary>
        /// 表头表尾的清除
        /// </summary>
        public override IDbCommand DeleteAllCmd
        {
            get
            {
                // Built once with no parameters, so it does not depend on the entity at all.
                if (_deleteAllCmd == null)
                {
                    _deleteAllCmd = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    // There is no WHERE clause, so every header row is removed whatever its Id or
                    // flags. Running this without DeleteAllDetailCmd leaves detail rows whose
                    // SheetId no longer matches any header.
                    _deleteAllCmd.CommandText = @"delete from Promotion ";
                }
                return _deleteAllCmd;
            }
        }
        /// <summary>
        /// Empties all three detail tables together. The list matches the tables written by
        /// InsertDetailsCommands.
        /// </summary>
        public override IDbCommand DeleteAllDetailCmd
        {
            get
            {
                // Like DeleteAllCmd, this carries no parameters and no condition.
                if (_deleteAllDetailCmd == null)
                {
                    _deleteAllDetailCmd = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    // Three unconditional deletes in one command text. Each detail table is
                    // emptied completely, including rows of sheets unrelated to this entity.
                    _deleteAllDetailCmd.CommandText = @"delete from PromotionEntry ;
                                                             delete from PromotionOutsideItem ;
                                                             delete from PromotionRulesEntry; ";
                }
                return _deleteAllDetailCmd;
            }
        }
        /// <summary>
        /// Inserts one complete header row from the entity. Every column in the list has a
        /// placeholder of the same name, and each placeholder gets one parameter below, so a new
        /// column needs all three. UpdateCommand keeps its own column list, so a column added here
        /// is not refreshed on update unless it is added there too.
        /// </summary>
        public override IDbCommand InsertCommand
        {
            get
            {
                // Parameters are appended only inside this block, so repeated reads never add
                // duplicate parameter names to the cached command.
                if (_insertCommand == null)
                {
                    _insertCommand = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    // This is a plain INSERT with no conflict clause. Whether a second row with an
                    // existing Id is accepted or rejected depends on the table's constraints.
                    // Changing an existing header goes through UpdateCommand instead.
                    _insertCommand.CommandText = @"insert into Promotion(  
                                                Id
                                                ,Type 
                                                ,BranchFlag 
                                                ,BranchId 
                                                ,PromotionFlag 
                                                ,VipClsId 
                                                ,ShresholdAmt
                                                ,AffixAmt 
                                                ,Discount 
                                                ,VipDiscountFlag 
                                                ,ProfitAmt
                                                ,ProfitType 
                                                ,SuitePrice 
                                                ,PromotionWay
                                                ,BeginDate 
                                                ,EndDate
                                                ,WeekdayFlag
                                                ,WeekdayStr 
                                                ,OperId
                                                ,OperDate
                                                ,OperBranchId
                                                ,ApproveOper 
                                                ,ApproveDate 
                                                ,ApproveFlag
                                                ,EffectFlag 
                                                ,WholeFlag 
                                                ,FoldedFlag 
                                                ,PromotionAmtFlag
                                                ,PresentFlag
                                                ,PresentChooseNum
                                                ,MultiplicateFlag
                                                ,PeriodFlag
                                                ,BeginTime
                                                ,EndTime
                                                ,StageId
                                                ,Memo
                                                ,PromotionWayStr
                                                ,TransFlag
                                                ,PromotionModel
                                                ,PromotionFun
                                                ,GiftTicketClsId
                                                ,GiftValidPeriodFlag
                                                ,GiftBeginDate
                                                ,GiftEndDate
                                                ,GiftBeginValidDays
                                                ,GiftValidDays
                                                ,VipJoinTimesPreDay
                                                ,VipJoinTimesPreMonth
                                                ,ActivityName
                                                ,UseTicketFlag
                                                ,PromotionDayType
                                                ,PromotionDayStr
                                                ,BuyFullFlag
                                                ,BuyFullNum
                                                )
                                                 values (
                                                     @Id
                                                    ,@Type 
                                                    ,@BranchFlag 
                                                    ,@BranchId 
                                                    ,@PromotionFlag 
                                                    ,@VipClsId 
                                                    ,@ShresholdAmt
                                                    ,@AffixAmt 
                                                    ,@Discount 
                                                    ,@VipDiscountFlag 
                                                    ,@ProfitAmt
                                                    ,@ProfitType 
                                                    ,@SuitePrice 
                                                    ,@PromotionWay
                                                    ,@BeginDate 
                                                    ,@EndDate
                                                    ,@WeekdayFlag
                                                    ,@WeekdayStr 
                                                    ,@OperId
                                                    ,@OperDate
                                                    ,@OperBranchId
                                                    ,@ApproveOper 
                                                    ,@ApproveDate 
                                                    ,@ApproveFlag
                                                    ,@EffectFlag 
                                                    ,@WholeFlag 
                                                    ,@FoldedFlag 
                                                    ,@PromotionAmtFlag
                                                    ,@PresentFlag
                                                    ,@PresentChooseNum
                                                    ,@MultiplicateFlag
                                                    ,@PeriodFlag
                                                    ,@BeginTime
                                                    ,@EndTime
                                                    ,@StageId
                                                    ,@Memo
                                                    ,@PromotionWayStr
                                                    ,@TransFlag
                                                    ,@PromotionModel
                                                    ,@PromotionFun
                                                    ,@GiftTicketClsId
                                                    ,@GiftValidPeriodFlag
                                                    ,@GiftBeginDate
                                                    ,@GiftEndDate
                                                    ,@GiftBeginValidDays
                                                    ,@GiftValidDays
                                                    ,@VipJoinTimesPreDay
                                                    ,@VipJoinTimesPreMonth
                                                    ,@ActivityName
                                                    ,@UseTicketFlag
                                                    ,@PromotionDayType
                                                    ,@PromotionDayStr
                                                    ,@BuyFullFlag
                                                    ,@BuyFullNum
                                                );";
                    // Id is bound as VarToStr text. This is the form that DeleteCommand,
                    // UpdateCommand and the Temp_Deleted path compare against.
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Id", BaseUtil.VarToStr(this.Entity.Id)));
                    // Most header values, amounts and discounts included, are bound as VarToStr
                    // text. How SQLite then stores each one depends on that column's declared type
                    // affinity.
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Type", BaseUtil.VarToStr(this.Entity.Type)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@BranchFlag", BaseUtil.VarToStr(this.Entity.BranchFlag)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@BranchId", BaseUtil.VarToStr(this.Entity.BranchId)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@PromotionFlag", BaseUtil.VarToStr(this.Entity.PromotionFlag)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@VipClsId", BaseUtil.VarToStr(this.Entity.VipClsId)));
                    // ShresholdAmt is spelled this way in the column list, the placeholder and
                    // this parameter name. All three must stay identical for the value to bind.
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ShresholdAmt", BaseUtil.VarToStr(this.Entity.ShresholdAmt)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@AffixAmt", BaseUtil.VarToStr(this.Entity.AffixAmt)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Discount", BaseUtil.VarToStr(this.Entity.Discount)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@VipDiscountFlag", BaseUtil.VarToStr(this.Entity.VipDiscountFlag)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ProfitAmt", BaseUtil.VarToStr(this.Entity.ProfitAmt)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ProfitType", BaseUtil.VarToStr(this.Entity.ProfitType)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@SuitePrice", BaseUtil.VarToStr(this.Entity.SuitePrice)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@PromotionWay", BaseUtil.VarToStr(this.Entity.PromotionWay)));
                    // Dates are stored as "yyyy-MM-dd HH:mm:ss" text so that ClearExpiredData can
                    // compare EndDate as a string against strftime('%Y-%m-%d 00:00:00'). Changing
                    // this format breaks the purge of expired promotions.
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@BeginDate", BaseUtil.VarToDate(this.Entity.BeginDate).ToString(@"yyyy-MM-dd HH:mm:ss")));
                    // BeginDate and EndDate use the same format, so they also compare correctly as
                    // text. For example, a begin of 08:00:00 sorts before an end of 22:00:00 on
                    // the same day.
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@EndDate", BaseUtil.VarToDate(this.Entity.EndDate).ToString(@"yyyy-MM-dd HH:mm:ss")));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@WeekdayFlag", BaseUtil.VarToStr(this.Entity.WeekdayFlag)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@WeekdayStr", BaseUtil.VarToStr(this.Entity.WeekdayStr)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@OperId", BaseUtil.VarToStr(this.Entity.OperId)));
                    // OperDate and ApproveDate use the same fixed format, although nothing in this
                    // class compares them.
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@OperDate", BaseUtil.VarToDate(this.Entity.OperDate).ToString(@"yyyy-MM-dd HH:mm:ss")));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@OperBranchId", BaseUtil.VarToStr(this.Entity.OperBranchId)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ApproveOper", BaseUtil.VarToStr(this.Entity.ApproveOper)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ApproveDate", BaseUtil.VarToDate(this.Entity.ApproveDate).ToString(@"yyyy-MM-dd HH:mm:ss")));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ApproveFlag", BaseUtil.VarToStr(this.Entity.ApproveFlag)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@EffectFlag", BaseUtil.VarToStr(this.Entity.EffectFlag)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@WholeFlag", BaseUtil.VarToStr(this.Entity.WholeFlag)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@FoldedFlag", BaseUtil.VarToStr(this.Entity.FoldedFlag)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@PromotionAmtFlag", BaseUtil.VarToStr(this.Entity.PromotionAmtFlag)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@PresentFlag", BaseUtil.VarToStr(this.Entity.PresentFlag)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@PresentChooseNum", BaseUtil.VarToStr(this.Entity.PresentChooseNum)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@MultiplicateFlag", BaseUtil.VarToStr(this.Entity.MultiplicateFlag)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@PeriodFlag", BaseUtil.VarToStr(this.Entity.PeriodFlag)));
                    // BeginTime and EndTime go through VarToStr rather than the date format, so
                    // they are stored in whatever text form the entity values convert to.
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@BeginTime", BaseUtil.VarToStr(this.Entity.BeginTime)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@EndTime", BaseUtil.VarToStr(this.Entity.EndTime)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@StageId", BaseUtil.VarToStr(this.Entity.StageId)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Memo", BaseUtil.VarToStr(this.Entity.Memo)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@PromotionWayStr", BaseUtil.VarToStr(this.Entity.PromotionWayStr)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@TransFlag", BaseUtil.VarToStr(this.Entity.TransFlag)));
                    // Within this agent, PromotionModel and PromotionFun are set only by this
                    // insert, because UpdateCommand has no SET entry for them.
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@PromotionModel", BaseUtil.VarToStr(this.Entity.PromotionModel)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@PromotionFun", BaseUtil.VarToStr(this.Entity.PromotionFun)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@GiftTicketClsId", BaseUtil.VarToStr(this.Entity.GiftTicketClsId)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@GiftValidPeriodFlag", BaseUtil.VarToStr(this.Entity.GiftValidPeriodFlag)));
                    // GiftBeginDate and GiftEndDate use VarToStr here, not the fixed date format,
                    // so the text layout that ClearExpiredData relies on is not applied to them.
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@GiftBeginDate", BaseUtil.VarToStr(this.Entity.GiftBeginDate)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@GiftEndDate", BaseUtil.VarToStr(this.Entity.GiftEndDate)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@GiftBeginValidDays", BaseUtil.VarToStr(this.Entity.GiftBeginValidDays)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@GiftValidDays", BaseUtil.VarToStr(this.Entity.GiftValidDays)));
                    // These two counts and BuyFullNum are converted to integers. Most other header
                    // fields are bound as strings.
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@VipJoinTimesPreDay", BaseUtil.VarToInt(this.Entity.VipJoinTimesPreDay)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@VipJoinTimesPreMonth", BaseUtil.VarToInt(this.Entity.VipJoinTimesPreMonth)));
                    // ActivityName and UseTicketFlag are bound as they are, with no VarToStr
                    // conversion, unlike the fields around them.
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ActivityName", this.Entity.ActivityName));
                    // UseTicketFlag likewise keeps the entity property's own value and type
                    // instead of being turned into text first.
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@UseTicketFlag", this.Entity.UseTicketFlag));
                    // An empty PromotionDayType is stored as "0" rather than as an empty string,
                    // so readers always find a value in this column. Any other value is passed
                    // through unchanged.
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@PromotionDayType", BaseUtil.VarToStr(this.Entity.PromotionDayType) == "" ? "0" : BaseUtil.VarToStr(this.Entity.PromotionDayType)));
                    // PromotionDayStr gets no default. Whatever VarToStr returns, including empty
                    // text, is stored unchanged, unlike PromotionDayType above.
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@PromotionDayStr", BaseUtil.VarToStr(this.Entity.PromotionDayStr)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@BuyFullFlag", BaseUtil.VarToStr(this.Entity.BuyFullFlag)));
                    // BuyFullNum is bound as an integer, while its companion BuyFullFlag is bound
                    // as text.
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@BuyFullNum", BaseUtil.VarToInt(this.Entity.BuyFullNum)));
                }

                return _insertCommand;
            }
        }

        /// <summary>
        /// Builds one insert per detail row, in a fixed order: item entries first, then tiered
        /// rules, then excluded items. Details is iterated without a null check. RuleDetails and
        /// OutsideItems are skipped when they are null. The list is cached, so it reflects the
        /// detail collections as they were on first access.
        /// </summary>
        public override List<IDbCommand> InsertDetailsCommands
        {
            get
            {
                // A null field means the list has not been built yet. An entity whose Details is
                // empty and whose other two collections are null still gets an empty, non-null
                // list, and that list is cached like any other.
                if (_insertDetailsCommands == null)
                {
                    _insertDetailsCommands = new List<IDbCommand>();
                    // The 26 columns each have a placeholder of the same name. This one SQL text
                    // is shared by every entry command, and only the parameter values differ from
                    // one command to the next.
                    string sql = @"insert into PromotionEntry(  
                                                    FlowId
                                                    ,SheetId
                                                    ,Sequence
                                                    ,ItemId
                                                    ,Barcode
                                                    ,ItemClsId
                                                    ,BrandId
                                                    ,ItemSupId
                                                    ,ReferReatailPrice
                                                    ,ReferPurchasePrice
                                                    ,ThresholdQty
                                                    ,PromotionFlag
                                                    ,PromotionPrice
                                                    ,Integral
                                                    ,ApportionPrice
                                                    ,Discount
                                                    ,OverAlllimitQty
                                                    ,limitQty
                                                    ,Flag
                                                    ,EffectFlag
                                                    ,VipClsId
                                                    ,ItemSeriesId
                                                    ,VipIntegralMultiple
                                                    ,StartTime
                                                    ,EndTime
                                                    ,GroupNum
                                                    )
                                                 values (
                                                     @FlowId
                                                    ,@SheetId
                                                    ,@Sequence
                                                    ,@ItemId
                                                    ,@Barcode
                                                    ,@ItemClsId
                                                    ,@BrandId
                                                    ,@ItemSupId
                                                    ,@ReferReatailPrice
                                                    ,@ReferPurchasePrice
                                                    ,@ThresholdQty
                                                    ,@PromotionFlag
                                                    ,@PromotionPrice
                                                    ,@Integral
                                                    ,@ApportionPrice
                                                    ,@Discount
                                                    ,@OverAlllimitQty
                                                    ,@limitQty
                                                    ,@Flag
                                                    ,@EffectFlag
                                                    ,@VipClsId
                                                    ,@ItemSeriesId
                                                    ,@VipIntegralMultiple
                                                    ,@StartTime
                                                    ,@EndTime
                                                    ,@GroupNum
                                                    );";
                    // Adds one command per entry, in the order Details yields them. With two
                    // entries, for example, the list starts with two PromotionEntry inserts before
                    // any rule or excluded-item command.
                    foreach (PromotionEntryEntity prod in this.Entity.Details)
                    {
                        // Each entry gets its own command object with its own parameter set, so no
                        // command's values are overwritten by a later entry.
                        System.Data.SQLite.SQLiteCommand newItem = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                        newItem.CommandText = sql;
                        // FlowId is passed with its own type rather than through VarToStr.
                        // UpdateDetailsCommands and DeleteDetailsCommands bind it the same way, so
                        // their WHERE FlowId tests compare like values.
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@FlowId", prod.FlowId));
                        // SheetId links each entry to its header's Id. The Temp_Deleted and purge
                        // statements rely on this link when they remove details.
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@SheetId", BaseUtil.VarToStr(prod.SheetId)));
                        // Sequence and the remaining entry fields are bound as VarToStr text, the
                        // same conversion UpdateDetailsCommands uses for them.
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Sequence", BaseUtil.VarToStr(prod.Sequence)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ItemId", BaseUtil.VarToStr(prod.ItemId)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Barcode", BaseUtil.VarToStr(prod.Barcode)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ItemClsId", BaseUtil.VarToStr(prod.ItemClsId)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@BrandId", BaseUtil.VarToStr(prod.BrandId)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ItemSupId", BaseUtil.VarToStr(prod.ItemSupId)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ReferReatailPrice", BaseUtil.VarToStr(prod.ReferReatailPrice)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ReferPurchasePrice", BaseUtil.VarToStr(prod.ReferPurchasePrice)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ThresholdQty", BaseUtil.VarToStr(prod.ThresholdQty)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@PromotionFlag", BaseUtil.VarToStr(prod.PromotionFlag)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@PromotionPrice", BaseUtil.VarToStr(prod.PromotionPrice)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Integral", BaseUtil.VarToStr(prod.Integral)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ApportionPrice", BaseUtil.VarToStr(prod.ApportionPrice)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Discount", BaseUtil.VarToStr(prod.Discount)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@OverAlllimitQty", BaseUtil.VarToStr(prod.OverAlllimitQty)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@limitQty", BaseUtil.VarToStr(prod.limitQty)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Flag", BaseUtil.VarToStr(prod.Flag)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@EffectFlag", BaseUtil.VarToStr(prod.EffectFlag)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@VipClsId", BaseUtil.VarToStr(prod.VipClsId)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ItemSeriesId", BaseUtil.VarToStr(prod.ItemSeriesId)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@VipIntegralMultiple", BaseUtil.VarToStr(prod.VipIntegralMultiple)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@StartTime", BaseUtil.VarToStr(prod.StartTime)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@EndTime", BaseUtil.VarToStr(prod.EndTime)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@GroupNum", BaseUtil.VarToStr(prod.GroupNum)));
                        _insertDetailsCommands.Add(newItem);
                    }
                    // A null RuleDetails adds no commands, and so does an empty one. Of the three
                    // detail collections, only Details must be non-null.
                    if (this.Entity.RuleDetails != null)
                    {
                        // Tiered rules are inserted with their raw values and no string
                        // conversion, unlike the item entries above.
                        sql = "insert into PromotionRulesEntry(FlowId,SheetId,Sequence,ItemCount,Discount,Amt,Count,Remark,SheetAmt)\r\n                                                    values(@FlowId,@SheetId,@Sequence,@ItemCount,@Discount,@Amt,@Count,@Remark,@SheetAmt)";
                        // Adds one command per tiered rule, placed after all entry commands.
                        foreach (PromotionRulesEntry item in this.Entity.RuleDetails)
                        {
                            System.Data.SQLite.SQLiteCommand newItem = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                            newItem.CommandText = sql;
                            // FlowId keeps its own type here as well.
                            newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@FlowId", item.FlowId));
                            // The rule's SheetId is trimmed before it is stored. This keeps it
                            // equal to the header Id that the Temp_Deleted deletes and the SheetId
                            // lookups compare against.
                            newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@SheetId", item.SheetId.Trim()));
                            // Together with FlowId and SheetId, these seven values fill the nine
                            // columns of the rule insert one to one.
                            newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Sequence", item.Sequence));
                            newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ItemCount", item.ItemCount));
                            newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Discount", item.Discount));
                            newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Amt", item.Amt));
                            newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Count", item.Count));
                            newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Remark", item.Remark));
                            newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@SheetAmt", item.SheetAmt));
                            _insertDetailsCommands.Add(newItem);
                        }
                    }
                    // OutsideItems is treated like RuleDetails: null or empty adds nothing. When
                    // present, its commands come last in the list.
                    if (this.Entity.OutsideItems != null)
                    {
                        // Excluded items record only the sheet, sequence, item and barcode. No
                        // prices or flags are stored for them.
                        string OutsideItemsSql = @" insert into PromotionOutsideItem (FlowId,SheetId, Sequence, ItemId, Barcode ) 
                                                       values (@FlowId,@SheetId,@Sequence, @ItemId, @Barcode)";
                        // Adds one insert per excluded item, each with its own parameter set.
                        foreach (PromotionOutSideItemEntity item in this.Entity.OutsideItems)
                        {
                            System.Data.SQLite.SQLiteCommand newItem = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                            newItem.CommandText = OutsideItemsSql;
                            // Here FlowId goes through VarToStr, unlike the entry and rule
                            // inserts, which bind it with its own type.
                            newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@FlowId", BaseUtil.VarToStr(item.FlowId)));
                            // SheetId is bound without trimming, so it is stored exactly as
                            // VarToStr renders it. DeleteDetailsCommands later matches on this
                            // stored text.
                            newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@SheetId", BaseUtil.VarToStr(item.SheetId)));
                            newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Sequence", BaseUtil.VarToStr(item.Sequence)));
                            newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ItemId", BaseUtil.VarToStr(item.ItemId)));
                            newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Barcode", BaseUtil.VarToStr(item.Barcode)));
                            _insertDetailsCommands.Add(newItem);
                        }
                    }
                }
                return _insertDetailsCommands;
            }
        }
        /// <summary>
        /// Overwrites every header column for the row whose Id matches. PromotionModel and
        /// PromotionFun are set on insert but are not included in this update.
        /// </summary>
        public override IDbCommand UpdateCommand
        {
            get
            {
                // Built once from the entity. The single @Id parameter serves only as the WHERE
                // key.
                if (_updateCommand == null)
                {
                    _updateCommand = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    // Id is not in the SET list, so this command never changes a header's key. If
                    // no row has this Id, nothing changes, and the statement inserts nothing.
                    _updateCommand.CommandText = @"update Promotion set Type=@Type 
                                                    ,BranchFlag=@BranchFlag 
                                                    ,BranchId=@BranchId 
                                                    ,PromotionFlag=@PromotionFlag 
                                                    ,VipClsId=@VipClsId 
                                                    ,ShresholdAmt=@ShresholdAmt
                                                    ,AffixAmt=@AffixAmt 
                                                    ,Discount=@Discount 
                                                    ,VipDiscountFlag=@VipDiscountFlag 
                                                    ,ProfitAmt=@ProfitAmt
                                                    ,ProfitType=@ProfitType 
                                                    ,SuitePrice=@SuitePrice 
                                                    ,PromotionWay=@PromotionWay
                                                    ,BeginDate=@BeginDate 
                                                    ,EndDate=@EndDate
                                                    ,WeekdayFlag=@WeekdayFlag
                                                    ,WeekdayStr=@WeekdayStr 
                                                    ,OperId=@OperId
                                                    ,OperDate=@OperDate
                                                    ,OperBranchId=@OperBranchId
                                                    ,ApproveOper=@ApproveOper 
                                                    ,ApproveDate=@ApproveDate 
                                                    ,ApproveFlag=@ApproveFlag
                                                    ,EffectFlag=@EffectFlag 
                                                    ,WholeFlag=@WholeFlag 
                                                    ,FoldedFlag=@FoldedFlag 
                                                    ,PromotionAmtFlag=@PromotionAmtFlag
                                                    ,PresentFlag=@PresentFlag
                                                    ,PresentChooseNum=@PresentChooseNum
                                                    ,MultiplicateFlag=@MultiplicateFlag
                                                    ,PeriodFlag=@PeriodFlag
                                                    ,BeginTime=@BeginTime
                                                    ,EndTime=@EndTime
                                                    ,StageId=@StageId
                                                    ,Memo=@Memo
                                                    ,PromotionWayStr=@PromotionWayStr
                                                    ,TransFlag=@TransFlag
                                                    ,GiftTicketClsId = @GiftTicketClsId
                                                    ,GiftValidPeriodFlag =@GiftValidPeriodFlag
                                                    ,GiftBeginDate =@GiftBeginDate
                                                    ,GiftEndDate =@GiftEndDate
                                                    ,GiftBeginValidDays =@GiftBeginValidDays
                                                    ,GiftValidDays =@GiftValidDays
                                                    ,VipJoinTimesPreDay=@VipJoinTimesPreDay
                                                    ,VipJoinTimesPreMonth=@VipJoinTimesPreMonth
                                                    ,ActivityName=@ActivityName
                                                    ,UseTicketFlag=@UseTicketFlag
                                                    ,PromotionDayType=@PromotionDayType
                                                    ,PromotionDayStr=@PromotionDayStr
                                                    ,BuyFullFlag=@BuyFullFlag
                                                    ,BuyFullNum=@BuyFullNum
                                                 where Id=@Id;";
                    // @Id feeds only the WHERE clause. Its VarToStr form must equal the Id stored
                    // by the insert, or no row is updated.
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Id", BaseUtil.VarToStr(this.Entity.Id)));
                    // The remaining parameters mirror the SET list one to one. Any column added to
                    // the SET list needs a parameter here with the same name.
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Type", BaseUtil.VarToStr(this.Entity.Type)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@BranchFlag", BaseUtil.VarToStr(this.Entity.BranchFlag)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@BranchId", BaseUtil.VarToStr(this.Entity.BranchId)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@PromotionFlag", BaseUtil.VarToStr(this.Entity.PromotionFlag)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@VipClsId", BaseUtil.VarToStr(this.Entity.VipClsId)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ShresholdAmt", BaseUtil.VarToStr(this.Entity.ShresholdAmt)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@AffixAmt", BaseUtil.VarToStr(this.Entity.AffixAmt)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Discount", BaseUtil.VarToStr(this.Entity.Discount)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@VipDiscountFlag", BaseUtil.VarToStr(this.Entity.VipDiscountFlag)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ProfitAmt", BaseUtil.VarToStr(this.Entity.ProfitAmt)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ProfitType", BaseUtil.VarToStr(this.Entity.ProfitType)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@SuitePrice", BaseUtil.VarToStr(this.Entity.SuitePrice)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@PromotionWay", BaseUtil.VarToStr(this.Entity.PromotionWay)));
                    // The date format must match the insert command and ClearExpiredData. Expiry
                    // is decided by comparing this text, so a different layout would sort wrongly.
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@BeginDate", BaseUtil.VarToDate(this.Entity.BeginDate).ToString(@"yyyy-MM-dd HH:mm:ss")));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@EndDate", BaseUtil.VarToDate(this.Entity.EndDate).ToString(@"yyyy-MM-dd HH:mm:ss")));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@WeekdayFlag", BaseUtil.VarToStr(this.Entity.WeekdayFlag)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@WeekdayStr", BaseUtil.VarToStr(this.Entity.WeekdayStr)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@OperId", BaseUtil.VarToStr(this.Entity.OperId)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@OperDate", BaseUtil.VarToDate(this.Entity.OperDate).ToString(@"yyyy-MM-dd HH:mm:ss")));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@OperBranchId", BaseUtil.VarToStr(this.Entity.OperBranchId)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ApproveOper", BaseUtil.VarToStr(this.Entity.ApproveOper)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ApproveDate", BaseUtil.VarToDate(this.Entity.ApproveDate).ToString(@"yyyy-MM-dd HH:mm:ss")));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ApproveFlag", BaseUtil.VarToStr(this.Entity.ApproveFlag)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@EffectFlag", BaseUtil.VarToStr(this.Entity.EffectFlag)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@WholeFlag", BaseUtil.VarToStr(this.Entity.WholeFlag)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@FoldedFlag", BaseUtil.VarToStr(this.Entity.FoldedFlag)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@PromotionAmtFlag", BaseUtil.VarToStr(this.Entity.PromotionAmtFlag)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@PresentFlag", BaseUtil.VarToStr(this.Entity.PresentFlag)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@PresentChooseNum", BaseUtil.VarToStr(this.Entity.PresentChooseNum)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@MultiplicateFlag", BaseUtil.VarToStr(this.Entity.MultiplicateFlag)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@PeriodFlag", BaseUtil.VarToStr(this.Entity.PeriodFlag)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@BeginTime", BaseUtil.VarToStr(this.Entity.BeginTime)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@EndTime", BaseUtil.VarToStr(this.Entity.EndTime)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@StageId", BaseUtil.VarToStr(this.Entity.StageId)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Memo", BaseUtil.VarToStr(this.Entity.Memo)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@PromotionWayStr", BaseUtil.VarToStr(this.Entity.PromotionWayStr)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@TransFlag", BaseUtil.VarToStr(this.Entity.TransFlag)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@GiftTicketClsId", BaseUtil.VarToStr(this.Entity.GiftTicketClsId)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@GiftValidPeriodFlag", BaseUtil.VarToStr(this.Entity.GiftValidPeriodFlag)));
                    // The gift dates go through VarToStr here too, matching the insert.
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@GiftBeginDate", BaseUtil.VarToStr(this.Entity.GiftBeginDate)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@GiftEndDate", BaseUtil.VarToStr(this.Entity.GiftEndDate)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@GiftBeginValidDays", BaseUtil.VarToStr(this.Entity.GiftBeginValidDays)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@GiftValidDays", BaseUtil.VarToStr(this.Entity.GiftValidDays)));
                    // The two join limits and BuyFullNum use the same integer conversion as the
                    // insert.
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@VipJoinTimesPreDay", BaseUtil.VarToInt(this.Entity.VipJoinTimesPreDay)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@VipJoinTimesPreMonth", BaseUtil.VarToInt(this.Entity.VipJoinTimesPreMonth)));
                    // ActivityName and UseTicketFlag stay unconverted, exactly as in
                    // InsertCommand, so an update stores them in the same form an insert would.
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ActivityName", this.Entity.ActivityName));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@UseTicketFlag", this.Entity.UseTicketFlag));
                    // This uses the same empty-to-"0" rule for PromotionDayType as the insert
                    // command, so an update never leaves the column blank where an insert would
                    // have set "0".
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@PromotionDayType", BaseUtil.VarToStr(this.Entity.PromotionDayType) == "" ? "0" : BaseUtil.VarToStr(this.Entity.PromotionDayType)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@PromotionDayStr", BaseUtil.VarToStr(this.Entity.PromotionDayStr)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@BuyFullFlag", BaseUtil.VarToStr(this.Entity.BuyFullFlag)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@BuyFullNum", BaseUtil.VarToInt(this.Entity.BuyFullNum)));
                }
                return _updateCommand;
            }
        }

        /// <summary>
        /// Updates existing entry rows one by one, matched on FlowId. An entry whose FlowId is not
        /// already in the table is not inserted by this command. Barcode is not among the updated
        /// columns, so it keeps the value written at insert time. Tiered rules and excluded items
        /// are not updated here.
        /// </summary>
        public override List<IDbCommand> UpdateDetailsCommands
        {
            get
            {
                // Built once. With no entries in Details, the cached list is empty and updating
                // changes no entry rows.
                if (_updateDetailsCommands == null)
                {
                    _updateDetailsCommands = new List<IDbCommand>();
                    // The WHERE clause is keyed on FlowId alone, so FlowId has to identify a
                    // single entry row across all sheets.
                    string sql = @"update PromotionEntry set 
                                                        SheetId=@SheetId
                                                        ,Sequence=@Sequence
                                                        ,ItemId=@ItemId
                                                        ,ItemClsId=@ItemClsId
                                                        ,BrandId=@BrandId
                                                        ,ItemSupId=@ItemSupId
                                                        ,ReferReatailPrice=@ReferReatailPrice
                                                        ,ReferPurchasePrice=@ReferPurchasePrice
                                                        ,ThresholdQty=@ThresholdQty
                                                        ,PromotionFlag=@PromotionFlag
                                                        ,PromotionPrice=@PromotionPrice
                                                        ,Integral=@Integral
                                                        ,ApportionPrice=@ApportionPrice
                                                        ,Discount=@Discount
                                                        ,OverAlllimitQty=@OverAlllimitQty
                                                        ,limitQty=@limitQty
                                                        ,Flag=@Flag
                                                        ,EffectFlag=@EffectFlag
                                                        ,VipClsId=@VipClsId
                                                        ,ItemSeriesId=@ItemSeriesId
                                                        ,VipIntegralMultiple=@VipIntegralMultiple
                                                        ,StartTime=@StartTime
                                                        ,EndTime=@EndTime
                                                        ,GroupNum=@GroupNum
                                                 where FlowId=@FlowId;";
                    // Adds one update per entry in Details. An entry whose FlowId matches no
                    // stored row changes nothing, and an UPDATE that matches zero rows is not an
                    // error in SQLite.
                    foreach (PromotionEntryEntity prod in this.Entity.Details)
                    {
                        System.Data.SQLite.SQLiteCommand newItem = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                        newItem.CommandText = sql;
                        // FlowId is bound with its own type, the same way the insert and delete
                        // bind it, so the WHERE clause compares like values.
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@FlowId", prod.FlowId));
                        // SheetId is among the updated columns, so an update can move an entry to
                        // another header. From then on, the Temp_Deleted and purge deletes follow
                        // the new SheetId.
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@SheetId", BaseUtil.VarToStr(prod.SheetId)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Sequence", BaseUtil.VarToStr(prod.Sequence)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ItemId", BaseUtil.VarToStr(prod.ItemId)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ItemClsId", BaseUtil.VarToStr(prod.ItemClsId)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@BrandId", BaseUtil.VarToStr(prod.BrandId)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ItemSupId", BaseUtil.VarToStr(prod.ItemSupId)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ReferReatailPrice", BaseUtil.VarToStr(prod.ReferReatailPrice)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ReferPurchasePrice", BaseUtil.VarToStr(prod.ReferPurchasePrice)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ThresholdQty", BaseUtil.VarToStr(prod.ThresholdQty)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@PromotionFlag", BaseUtil.VarToStr(prod.PromotionFlag)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@PromotionPrice", BaseUtil.VarToStr(prod.PromotionPrice)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Integral", BaseUtil.VarToStr(prod.Integral)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ApportionPrice", BaseUtil.VarToStr(prod.ApportionPrice)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Discount", BaseUtil.VarToStr(prod.Discount)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@OverAlllimitQty", BaseUtil.VarToStr(prod.OverAlllimitQty)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@limitQty", BaseUtil.VarToStr(prod.limitQty)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Flag", BaseUtil.VarToStr(prod.Flag)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@EffectFlag", BaseUtil.VarToStr(prod.EffectFlag)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@VipClsId", BaseUtil.VarToStr(prod.VipClsId)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ItemSeriesId", BaseUtil.VarToStr(prod.ItemSeriesId)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@VipIntegralMultiple", BaseUtil.VarToStr(prod.VipIntegralMultiple)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@StartTime", BaseUtil.VarToStr(prod.StartTime)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@EndTime", BaseUtil.VarToStr(prod.EndTime)));
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@GroupNum", BaseUtil.VarToStr(prod.GroupNum)));
                        _updateDetailsCommands.Add(newItem);
                    }
                }
                return _updateDetailsCommands;
            }
        }

        /// <summary>
        /// Removes the single header row for this Id. The detail rows are removed by
        /// DeleteDetailsCommands.
        /// </summary>
        public override IDbCommand DeleteCommand
        {
            get
            {
                // Built once. It deletes by the Id value captured at that moment.
                if (_deleteCommand == null)
                {
                    _deleteCommand = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    // Matches at most the one header with this Id. It touches neither Temp_Deleted
                    // nor any detail table.
                    _deleteCommand.CommandText = @"delete from Promotion where Id=@Id;";
                    // Uses the same VarToStr form of the Id as the insert, so the row written
                    // there is the row found here.
                    _deleteCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Id", BaseUtil.VarToStr(this.Entity.Id)));
                }

                return _deleteCommand;
            }
        }
        /// <summary>
        /// Removes this promotion's item entries one by one, by FlowId. When excluded items are
        /// present, it also removes them all in one statement, matched by SheetId. Tiered rules are
        /// not deleted by this list.
        /// </summary>
        public override List<IDbCommand> DeleteDetailsCommands
        {
            get
            {
                // Built once. An empty Details and no excluded items give an empty list.
                if (_deleteDetailsCommands == null)
                {
                    _deleteDetailsCommands = new List<IDbCommand>();
                    // Entries are removed one at a time by FlowId, so only rows whose FlowId
                    // appears in the entity's current Details are removed. An entry stored earlier
                    // under this sheet but missing from Details stays in the table.
                    string sql = @"delete from PromotionEntry 
                                                 where FlowId=@FlowId;";
                    foreach (PromotionEntryEntity prod in this.Entity.Details)
                    {
                        System.Data.SQLite.SQLiteCommand newItem = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                        newItem.CommandText = sql;
                        // FlowId is bound with its own type, matching the insert.
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@FlowId", prod.FlowId));
                        _deleteDetailsCommands.Add(newItem);
                    }
                    // Checking Count before First() means First() never runs on an empty
                    // collection, where LINQ would throw InvalidOperationException. A null or
                    // empty OutsideItems adds no excluded-item delete.
                    if (this.Entity.OutsideItems != null && this.Entity.OutsideItems.Count > 0)
                    {
                        System.Data.SQLite.SQLiteCommand newItem = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                        // One statement removes every excluded-item row of that sheet. This
                        // includes rows no longer present in OutsideItems, unlike the per-FlowId
                        // entry deletes above.
                        newItem.CommandText = "delete from PromotionOutsideItem where SheetId=@SheetId";
                        // The sheet is identified through the first excluded item's SheetId, the
                        // same value that was stored when the excluded items were inserted.
                        newItem.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@SheetId", BaseUtil.VarToStr(this.Entity.OutsideItems.First().SheetId)));
                        _deleteDetailsCommands.Add(newItem);
                    }
                }
                return _deleteDetailsCommands;
            }
        }

        /// <summary>
        /// Removes promotions that are no longer effective or whose end date is before the start of
        /// today, local time. The two statements run in this order on purpose: entry rows are found
        /// through a subquery on Promotion, so deleting the headers first would leave their entries
        /// behind with nothing left to match them.
        /// </summary>
        public override void ClearExpiredData()
        {
            // The EndDate comparison is plain text comparison, which only works because every
            // write formats dates as "yyyy-MM-dd HH:mm:ss". For example, a promotion ending at
            // 23:59:59 on the previous day sorts below today's "00:00:00" and is removed. A
            // promotion ending later today is kept. A row whose EffectFlag is NULL is not caught
            // by the EffectFlag test, because NULL <> '1' is not true in SQL. Such a row goes only
            // when its end date has passed.
            string deleteSql = @"DELETE FROM PromotionEntry where SheetId in(select Id from Promotion where EffectFlag <>'1' or EndDate < strftime('%Y-%m-%d 00:00:00','now','localtime'));
                                         DELETE from Promotion where EffectFlag <>'1' or EndDate < strftime('%Y-%m-%d 00:00:00','now','localtime');";
            // Unlike the command properties, which only build commands, this runs the purge at
            // once through DorraVik.SQLBLL.RunSql instead of PosDataConn. Both statements are
            // passed in one string. PromotionEntry is the only detail table cleared here, so
            // PromotionOutsideItem and PromotionRulesEntry rows of purged sheets are left as they
            // are.
            new DorraVik.SQLBLL().RunSql(deleteSql);
        }

        /// <summary>
        /// "Id" is both the entity field name and the database column name for the primary key.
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
}
