/*
 * Maps member records, member photos and member recharge sheets onto a local SQLite store through
 * EntityAgent subclasses. The member and photo agents each build their parameterized insert,
 * update and delete commands on first access against PosDataConn and cache them, so the entity's
 * values at that moment are bound into the command. Bulk removal is a two-step pairing:
 * TempInsertCommand writes a key into Temp_Deleted, then TempDeleteCommand deletes every row whose
 * key is listed there. The recharge agent instead reads recharge sheets not yet uploaded, together
 * with their payment rows, and turns them into entities for upload. It also marks a sheet as sent
 * and purges sent sheets older than three months.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CybeLix;
using Quanerel.Core;
using System.Data;
using System.Data.SQLite;

namespace PriroVex.Entity
{
    /// <summary>
    /// 会员信息
    /// </summary>
    [ApiClientType(typeof(VipClient))]
    public class VipEntityAgent : EntityAgent<VipEntity>
    {
        /// <summary>
        /// Wraps one member record; every command property below reads its parameter values from
        /// this entity.
        /// </summary>
        public VipEntityAgent(VipEntity entity) : base(entity) { }

        public override string Name
        {
            get { return "会员信息"; }
        }

        /// <summary>
        /// Treats the record as a deletion when Func equals "D" in any letter case, so "d" also
        /// counts; Func has to be non-null, because ToUpper is called on it directly.
        /// </summary>
        public override bool IsDelete
        {
            get { return Entity.Func.ToUpper().Equals("D"); }
        }

        /// <summary>
        /// Key value reported for this record: VipId turned into text by BaseUtil.VarToStr.
        /// </summary>
        public override string KeyWordValue
        {
            get { return BaseUtil.VarToStr(Entity.VipId); }
        }

        public override IDbCommand TempInsertCommand
        {
            get
            {
                // Built once and then cached in _tempInsertCommand, with @Id bound on that first
                // access, so a later change to VipId is not seen by the cached command.
                if (_tempInsertCommand == null)
                {
                    _tempInsertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Reads back through the property while _tempInsertCommand is already set, so
                    // this reaches the object just created rather than building another one.
                    TempInsertCommand.CommandText = @"insert into Temp_Deleted(Id) values(@Id) ";
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.VipId)));
                }

                return _tempInsertCommand;
            }
        }

        /// <summary>
        /// Removes each Vip row whose Id has been recorded in Temp_Deleted, so it acts only on keys
        /// written beforehand by TempInsertCommand; Temp_Deleted itself is not emptied here, so
        /// keys left from earlier runs still match.
        /// </summary>
        public override IDbCommand TempDeleteCommand
        {
            get
            {
                if (_tempDeleteCommand == null)
                {
                    _tempDeleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _tempDeleteCommand.CommandText = @"delete from Vip 
                         where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=Vip.Id limit 1) ";
                }

                return _tempDeleteCommand;
            }
        }

        /// <summary>
        /// Empties the whole Vip table, with no filter and no parameters.
        /// </summary>
        public override IDbCommand DeleteAllCmd
        {
            get
            {
                if (_deleteAllCmd == null)
                {
                    _deleteAllCmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _deleteAllCmd.CommandText = @"delete from Vip ";
                }

                return _deleteAllCmd;
            }
        }

        /// <summary>
        /// Insert for a full member row; each column has a matching @ parameter, and parameters
        /// bind by name, so the order they are added below need not follow the column order.
        /// </summary>
        public override IDbCommand InsertCommand
        {
            get
            {
                if (_insertCommand == null)
                {
                    _insertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _insertCommand.CommandText = @"insert into Vip(
                                                Id
                                                ,VipClsId
                                                ,CardFlag
                                                ,Status
                                                ,BeginDate 
                                                ,EndDate 
                                                ,BranchId
                                                ,Name 
                                                ,Mobile
                                                ,TotalConsAmt
                                                ,TotalIntegral
                                                ,Integral
                                                ,Sex
                                                ,Sn
                                                ,TradeId
                                                ,TradeId2
			                                    ,TradeId3
                                                ,Addr
                                                ,Balance
                                                ,EncryptBalance
                                                ,Password
                                                ,Deposit
                                                ,IntroduceCard
                                                ,Birthday
                                                ,Memo
                                                ,CreditAmt
                                                ,ValidCreditAmt
                                                ,SendDate
                                                ,PresentBalance
                                                ,CashPledge
                                                ,SmallChange
                                                ,EncryptSmallChange)
                                                 values (
                                                 @Id
                                                ,@VipClsId
                                                ,@CardFlag
                                                ,@Status
                                                ,@BeginDate 
                                                ,@EndDate 
                                                ,@BranchId
                                                ,@Name 
                                                ,@Mobile
                                                ,@TotalConsAmt
                                                ,@TotalIntegral
                                                ,@Integral
                                                ,@Sex
                                                ,@Sn
                                                ,@TradeId
                                                ,@TradeId2
                                                ,@TradeId3
                                                ,@Addr
                                                ,@Balance
                                                ,@EncryptBalance
                                                ,@Password
                                                ,@Deposit
                                                ,@IntroduceCard
                                                ,@Birthday
                                                ,@Memo
                                                ,@CreditAmt
                                                ,@ValidCreditAmt
                                                ,@SendDate
                                                ,@PresentBalance
                                                ,@CashPledge
,@SmallChange
,@EncryptSmallChange);";
                    
                    // Values are passed as text through VarToStr, so numeric and date fields are
                    // stored in whatever text form that conversion produces.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.VipId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Name", BaseUtil.VarToStr(Entity.Name)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@VipClsId", BaseUtil.VarToStr(Entity.VipClsId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@CardFlag", BaseUtil.VarToStr(Entity.CardFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Status", BaseUtil.VarToStr(Entity.Status)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@BeginDate", BaseUtil.VarToStr(Entity.BeginDate)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@EndDate", BaseUtil.VarToStr(Entity.EndDate)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@BranchId", BaseUtil.VarToStr(Entity.BranchId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Mobile", BaseUtil.VarToStr(Entity.Mobile)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@TotalConsAmt", BaseUtil.VarToStr(Entity.TotalConsAmt)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@TotalIntegral", BaseUtil.VarToStr(Entity.TotalIntegral)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Integral", BaseUtil.VarToStr(Entity.Integral)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Sex", BaseUtil.VarToStr(Entity.Sex)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Sn", BaseUtil.VarToStr(Entity.Sn)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@TradeId", BaseUtil.VarToStr(Entity.TradeId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@TradeId2", BaseUtil.VarToStr(Entity.TradeId2)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@TradeId3", BaseUtil.VarToStr(Entity.TradeId3)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Addr", BaseUtil.VarToStr(Entity.Addr)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Balance", BaseUtil.VarToStr(Entity.Balance)));
                    // EncryptBalance is derived from Balance here rather than read from the
                    // entity, so the plain and encrypted columns come from the same value.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@EncryptBalance", StreamUtil.Encrypt(BaseUtil.VarToStr(Entity.Balance), "ENCRYPT_KEY_PLACEHOLDER")));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Password", BaseUtil.VarToStr(Entity.Password)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Deposit", BaseUtil.VarToStr(Entity.Deposit)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@IntroduceCard", BaseUtil.VarToStr(Entity.IntroduceCard)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Birthday", BaseUtil.VarToStr(Entity.Birthday)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Memo", BaseUtil.VarToStr(Entity.Memo)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@CreditAmt", BaseUtil.VarToStr(Entity.CreditAmt)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ValidCreditAmt", BaseUtil.VarToStr(Entity.ValidCreditAmt)));
                    // SendDate is formatted before VarToStr, giving a 24-hour year-month-day text;
                    // an afternoon time of five past three becomes 15:05:00 in the time part.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@SendDate", BaseUtil.VarToStr(Entity.SendDate.ToString("yyyy-MM-dd HH:mm:ss"))));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@PresentBalance", BaseUtil.VarToStr(Entity.PresentBalance)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@CashPledge", BaseUtil.VarToStr(Entity.CashPledge)));
                    // The plain SmallChange column is filled by decrypting the entity's
                    // EncryptSmallChange, while the next parameter stores that same source string
                    // as it is.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@SmallChange", StreamUtil.Decrypt(BaseUtil.VarToStr(Entity.EncryptSmallChange), "ENCRYPT_KEY_PLACEHOLDER")));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@EncryptSmallChange", BaseUtil.VarToStr(Entity.EncryptSmallChange)));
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
                    _updateCommand.CommandText = @"update Vip set 
                                                VipClsId=@VipClsId
                                                ,CardFlag=@CardFlag
                                                ,Status=@Status
                                                ,BeginDate =@BeginDate 
                                                ,EndDate=@EndDate 
                                                ,BranchId=@BranchId
                                                ,Name=@Name 
                                                ,Mobile=@Mobile
                                                ,TotalConsAmt=@TotalConsAmt
                                                ,TotalIntegral=@TotalIntegral
                                                ,Integral=@Integral
                                                ,Sex=@Sex
                                                ,Sn=@Sn
                                                ,TradeId=@TradeId
                                                ,TradeId2=@TradeId2
                                                ,TradeId3=@TradeId3
                                                ,Addr=@Addr
                                                ,Balance=@Balance
                                                ,EncryptBalance=@EncryptBalance
                                                ,Password=@Password
                                                ,Deposit=@Deposit
                                                ,IntroduceCard=@IntroduceCard
                                                ,Birthday=@Birthday
                                                ,Memo=@Memo
                                                ,CreditAmt=@CreditAmt
                                                ,ValidCreditAmt=@ValidCreditAmt
                                                ,SendDate=@SendDate
                                                ,PresentBalance=@PresentBalance
                                                ,CashPledge=@CashPledge
,SmallChange = @SmallChange
,EncryptSmallChange = @EncryptSmallChange
                                                 where Id=@Id;";
                  
                    // The parameter list mirrors InsertCommand one for one, so a new column has to
                    // be added to both statements and to both parameter lists.
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.VipId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Name", BaseUtil.VarToStr(Entity.Name)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@VipClsId", BaseUtil.VarToStr(Entity.VipClsId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@CardFlag", BaseUtil.VarToStr(Entity.CardFlag)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Status", BaseUtil.VarToStr(Entity.Status)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@BeginDate", BaseUtil.VarToStr(Entity.BeginDate)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@EndDate", BaseUtil.VarToStr(Entity.EndDate)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@BranchId", BaseUtil.VarToStr(Entity.BranchId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Mobile", BaseUtil.VarToStr(Entity.Mobile)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@TotalConsAmt", BaseUtil.VarToStr(Entity.TotalConsAmt)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@TotalIntegral", BaseUtil.VarToStr(Entity.TotalIntegral)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Integral", BaseUtil.VarToStr(Entity.Integral)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Sex", BaseUtil.VarToStr(Entity.Sex)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Sn", BaseUtil.VarToStr(Entity.Sn)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@TradeId", BaseUtil.VarToStr(Entity.TradeId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@TradeId2", BaseUtil.VarToStr(Entity.TradeId2)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@TradeId3", BaseUtil.VarToStr(Entity.TradeId3)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Addr", BaseUtil.VarToStr(Entity.Addr)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Balance", BaseUtil.VarToStr(Entity.Balance)));
                    // Same derivation as in the insert: the encrypted balance is computed from the
                    // plain Balance.
                    _updateCommand.Parameters.Add(new SQLiteParameter("@EncryptBalance", StreamUtil.Encrypt(BaseUtil.VarToStr(Entity.Balance), "ENCRYPT_KEY_PLACEHOLDER")));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Password", BaseUtil.VarToStr(Entity.Password)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Deposit", BaseUtil.VarToStr(Entity.Deposit)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@IntroduceCard", BaseUtil.VarToStr(Entity.IntroduceCard)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Birthday", BaseUtil.VarToStr(Entity.Birthday)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Memo", BaseUtil.VarToStr(Entity.Memo)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@CreditAmt", BaseUtil.VarToStr(Entity.CreditAmt)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@ValidCreditAmt", BaseUtil.VarToStr(Entity.ValidCreditAmt)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@SendDate", BaseUtil.VarToStr(Entity.SendDate.ToString("yyyy-MM-dd HH:mm:ss"))));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@PresentBalance", BaseUtil.VarToStr(Entity.PresentBalance)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@CashPledge", BaseUtil.VarToStr(Entity.CashPledge)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@SmallChange", StreamUtil.Decrypt(BaseUtil.VarToStr(Entity.EncryptSmallChange), "ENCRYPT_KEY_PLACEHOLDER")));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@EncryptSmallChange", BaseUtil.VarToStr(Entity.EncryptSmallChange)));
                }

                return _updateCommand;
            }
        }

        /// <summary>
        /// Deletes a single member row by Id, with the parameter bound from VipId on first access
        /// and then cached.
        /// </summary>
        public override IDbCommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    _deleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _deleteCommand.CommandText = @"delete from Vip where Id=@Id;";
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.VipId)));
                }

                return _deleteCommand;
            }
        }

        /// <summary>
        /// Entity property holding the key; PrimaryKeyDbCode gives the column it maps to, so VipId
        /// on the entity pairs with Id in the table.
        /// </summary>
        public override string PrimaryKeyFieldCode
        {
            get { return "VipId"; }
        }

        public override string PrimaryKeyDbCode
        {
            get { return "Id"; }
        }
    }

    /// <summary>
    /// 会员照片
    /// </summary>
    [ApiClientType(typeof(VipClient))]
    public class VipPhotoEntityAgent : EntityAgent<VipPhotoEntity>
    {
        /// <summary>
        /// Wraps one member photo row, keyed by VipId rather than by an id of its own.
        /// </summary>
        public VipPhotoEntityAgent(VipPhotoEntity entity) : base(entity) { }

        public override string Name
        {
            get { return "会员照片"; }
        }

        /// <summary>
        /// Same deletion test as the member agent: Func equal to "D" ignoring case, with Func
        /// required to be non-null.
        /// </summary>
        public override bool IsDelete
        {
            get { return Entity.Func.ToUpper().Equals("D"); }
        }

        public override string KeyWordValue
        {
            get { return BaseUtil.VarToStr(Entity.VipId); }
        }

        /// <summary>
        /// Records VipId in the same Temp_Deleted table the member agent writes to, so an id staged
        /// by either agent matches both TempDeleteCommand statements.
        /// </summary>
        public override IDbCommand TempInsertCommand
        {
            get
            {
                if (_tempInsertCommand == null)
                {
                    _tempInsertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _tempInsertCommand.CommandText = @"insert into Temp_Deleted(Id) values(@Id) ";
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.VipId)));
                }

                return _tempInsertCommand;
            }
        }

        /// <summary>
        /// Matches Temp_Deleted.Id against VipPhoto.VipId, so every photo row belonging to a staged
        /// member is removed.
        /// </summary>
        public override IDbCommand TempDeleteCommand
        {
            get
            {
                if (_tempDeleteCommand == null)
                {
                    _tempDeleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _tempDeleteCommand.CommandText = @"delete from VipPhoto 
                         where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=VipPhoto.VipId limit 1) ";
                }

                return _tempDeleteCommand;
            }
        }

        /// <summary>
        /// Empties the whole VipPhoto table.
        /// </summary>
        public override IDbCommand DeleteAllCmd
        {
            get
            {
                if (_deleteAllCmd == null)
                {
                    _deleteAllCmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _deleteAllCmd.CommandText = @"delete from VipPhoto ";
                }

                return _deleteAllCmd;
            }
        }

        /// <summary>
        /// Photo insert with three named parameters; VipId and Memo go through VarToStr, the photo
        /// value does not.
        /// </summary>
        public override IDbCommand InsertCommand
        {
            get
            {
                if (_insertCommand == null)
                {
                    _insertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _insertCommand.CommandText = @"insert into VipPhoto(VipId,VipPhoto,Memo)
                                                 values (@VipId,@VipPhoto,@Memo);";

                    _insertCommand.Parameters.Add(new SQLiteParameter("@VipId", BaseUtil.VarToStr(Entity.VipId)));
                    // Insert stores Entity.VipPhoto in the photo column, as UpdateCommand does.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@VipPhoto", Entity.VipPhoto));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Memo", BaseUtil.VarToStr(Entity.Memo)));
                }

                return _insertCommand;
            }
        }

        /// <summary>
        /// Rewrites photo and memo on each row with this VipId; if no such row exists the statement
        /// changes nothing, as it has no insert fallback.
        /// </summary>
        public override IDbCommand UpdateCommand
        {
            get
            {
                if (_updateCommand == null)
                {
                    _updateCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _updateCommand.CommandText = @"update VipPhoto set VipPhoto=@VipPhoto,Memo=@Memo
                                                 where VipId=@VipId;";

                    _updateCommand.Parameters.Add(new SQLiteParameter("@VipId", BaseUtil.VarToStr(Entity.VipId)));
                    // The photo value reaches the parameter as it is, keeping its own type instead
                    // of being turned into text.
                    _updateCommand.Parameters.Add(new SQLiteParameter("@VipPhoto", Entity.VipPhoto));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Memo", BaseUtil.VarToStr(Entity.Memo)));
                }

                return _updateCommand;
            }
        }

        /// <summary>
        /// Removes all photo rows for one VipId.
        /// </summary>
        public override IDbCommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    _deleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _deleteCommand.CommandText = @"delete from VipPhoto where VipId=@VipId;";
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@VipId", BaseUtil.VarToStr(Entity.VipId)));
                }

                return _deleteCommand;
            }
        }

        public override string PrimaryKeyFieldCode
        {
            get { return "VipId"; }
        }

        /// <summary>
        /// For photos both the entity property and the column are named VipId.
        /// </summary>
        public override string PrimaryKeyDbCode
        {
            get { return "VipId"; }
        }
    }

    /// <summary>
    /// 会员充值单
    /// </summary>
    [ContainDetails(true)]
    [NeedDelete(false)]
    [NeedInsert(false)]
    [NeedUpdate(false)]
    [NeedUpload(true)]
    [NeedSync(true)]
    [IsBasicInfoEntity(false)]
    [NeedResetFlagOnServer(false)]
    [ApiClientType(typeof(VipClient))]
    public class VipRechargeEntityAgent : EntityAgent<VipRechargeEntity>
    {
        /// <summary>
        /// Wraps one recharge sheet; its Details hold the payment rows when the sheet is built by
        /// GetToUploadEntityList.
        /// </summary>
        public VipRechargeEntityAgent(VipRechargeEntity entity)
            : base(entity)
        {
        }

        /// <summary>
        /// Builds one agent per recharge sheet whose TransFlag is null or '0'. Two queries run up
        /// front, the sheets and then all their payment rows, and each sheet picks its payments
        /// from the second table in memory, so the database is queried twice however many sheets
        /// there are.
        /// </summary>
        public override IList<EntityAgent> GetToUploadEntityList()
        {
            List<VipRechargeEntityAgent> list = new List<VipRechargeEntityAgent>();

            try
            {
                //获取未上传过的充值单
                string masterSQL = @"select *
	                                      from VipRecharge 	
	                                     where ifnull(TransFlag,'0')='0' ";
                var bll = new DorraVik.SaleSQLBLL();
                var masterDt = bll.Search(masterSQL);

                //获取未上传过的充值单支付
                string entrySQL = @"select FlowId,SheetId,Sequence,PayWay,CardId,CoinId,ExchangeRate,Pay.PayAmt,Pay.Memo,Pay.SellWay 
	                                  from VipRechargeEntry Pay inner join VipRecharge Master on Pay.SheetId = Master.Id 
                                     where ifnull(Master.TransFlag,'0')='0' ";
                // The payment query repeats the TransFlag test on the joined sheet, so only
                // payments of sheets not yet sent are loaded.
                var entryDt = bll.Search(entrySQL);

                // A null or empty sheet result leaves the list empty, and the method then returns
                // no agents.
                if (masterDt != null && masterDt.Rows.Count > 0)
                {
                    foreach (DataRow mr in masterDt.Rows)
                    {
                        VipRechargeEntity entity = new VipRechargeEntity();
                        // Text columns use ToString directly, so a DBNull becomes an empty string;
                        // amounts go through VarToFloat instead.
                        entity.Id = mr["Id"].ToString();//单据号
                        entity.Type = mr["Type"].ToString();//类型（充值还是退款）
                        entity.BranchId = mr["BranchId"].ToString();//门店
                        entity.Amount = BaseUtil.VarToFloat(mr["Amount"]);//充值金额
                        entity.PresentAmt = BaseUtil.VarToFloat(mr["PresentAmt"]);//赠送金额
                        entity.BusinessDate = mr["BusinessDate"].ToString();//业务日期（充值日期）
                        entity.VipId = mr["VipId"].ToString();//会员卡号
                        entity.OperId = mr["OperId"].ToString();//充值人（经手人）
                        entity.OperDate = mr["OperDate"].ToString();//充值日期
                        entity.OperBranchId = mr["OperBranchId"].ToString();//充值门店
                        entity.Memo = mr["Memo"].ToString();//备注
                        entity.RechargeSchemeId = mr["RechargeSchemeId"].ToString();//充值活动ID              
                        entity.OnlineRechargeSchemeId = BaseUtil.VarToStr(mr["OnlineRechargeSchemeId"]);//线上充值方案主键
                        entity.PayAmt = BaseUtil.VarToFloat(mr["PayAmt"]);//支付金额
                        entity.SalesMan = mr["SalesMan"].ToString();//营业员
                        // TransFlag is set to "1" only on the in-memory entity sent for upload;
                        // the local row keeps its flag until ResetUploadTransFlag runs.
                        entity.TransFlag = "1";//已上传的将状态改为1

                        entity.PosId = mr["PosId"].ToString();
                        entity.ReturnDeposit = mr["ReturnDeposit"].ToString();
                        // DutyTime is stored as text and parsed back into a date by VarToDate.
                        entity.DutyTime = BaseUtil.VarToDate(mr["DutyTime"].ToString());//班次

                        //查找充值单支付
                        if (entryDt != null && entryDt.Rows.Count > 0)
                        {
                            // DataTable.Select filter on SheetId; single quotes in the id are
                            // doubled so the expression parses, e.g. an id A'1 becomes
                            // SheetId='A''1'.
                            DataRow[] drs = entryDt.Select(string.Format(" SheetId='{0}' ", entity.Id.Replace("'", "''")));
                            // Details is assigned only when at least one payment row matches;
                            // otherwise it keeps whatever value a new entity starts with.
                            if (drs != null && drs.Length > 0)
                            {
                                entity.Details = new List<VipRechargeEntryEntity>();
                                foreach (DataRow er in drs)
                                {
                                    entity.Details.Add(new VipRechargeEntryEntity()
                                    {
                                        FlowId = er["FlowId"].ToString(),
                                        SheetId = er["SheetId"].ToString(),
                                        SellWay = er["SellWay"].ToString(),
                                        PayWay = er["PayWay"].ToString(),
                                        Sequence = er["Sequence"].ToString(),
                                        CardId = er["CardId"].ToString(),
                                        CoinId = er["CoinId"].ToString(),
                                        ExchangeRate = BaseUtil.VarToFloat(er["ExchangeRate"]),
                                        PayAmt = BaseUtil.VarToFloat(er["PayAmt"]),//金额 
                                        Memo = er["Memo"].ToString()
                                    });

                                }
                            }
                        }

                        // Each sheet becomes its own agent wrapping the entity just filled.
                        list.Add(new VipRechargeEntityAgent(entity));
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed; agents added before the exception are still
                // returned, so the result can be a partial list.
                LogRecorder.AddExceptionRec(this.GetType().Name, "GetToUploadEntityList", "",
                    "获取待上传充值单集合", ex, "");
            }

            // The list of the concrete agent type is cast element by element to fit the
            // IList<EntityAgent> return type.
            return list.Cast<EntityAgent>().ToList();
        }

        /// <summary>
        /// Marks this sheet as uploaded in the local table. The id is trimmed and its quotes
        /// doubled before being joined into the SQL text, and the TransFlag test means a repeat
        /// call updates nothing, e.g. a sheet already at '1' is left as it is.
        /// </summary>
        public override void ResetUploadTransFlag()
        {
            string sql = "update VipRecharge set TransFlag = '1' where Id='" + this.Entity.Id.Trim().Replace("'", "''") +
                "' and ifnull(TransFlag,'0')='0' ";
            new DorraVik.SaleSQLBLL().RunSql(sql);
        }

        /// <summary>
        /// Purges recharge sheets and their payments that are both older than three months and
        /// already marked as uploaded.
        /// </summary>
        public override void ClearExpiredData()
        {
            //3个月前的数据若已上传则删除用于提升本地数据查询效率
            DateTime threeMonthsAgo = DateTime.Now;
            // AddMonths keeps the day of the month where possible and otherwise clamps it, so the
            // 31st moves to the last day of a shorter target month.
            threeMonthsAgo = threeMonthsAgo.AddMonths(-3);
            // Only the date part is kept; OperDate is compared with it as text, which orders
            // correctly when OperDate starts with the same yyyy-MM-dd form. A value on the cutoff
            // day that carries a time part sorts after the bare date and is kept.
            string dateThreeMonthsAgo = threeMonthsAgo.ToString("yyyy-MM-dd");//三个月前的某一天
            // Payment rows are deleted first because their subquery looks up the sheets; deleting
            // the sheets first would leave those payments with no sheet for the subquery to find.
            // Only sheets with TransFlag '1' qualify, so sheets not yet sent are not purged.
            string sql = string.Format(@"delete from VipRechargeEntry where SheetId in(select Id from VipRecharge where OperDate < '{0}' and TransFlag ='1');
                                                        DELETE from VipRecharge where OperDate < '{0}' and TransFlag ='1';",
                                                        dateThreeMonthsAgo);
            // Both statements are handed to RunSql together as one SQL string.
            new DorraVik.SaleSQLBLL().RunSql(sql);
        }

        public override string Name
        {
            get { return "会员充值单"; }
        }

        /// <summary>
        /// Recharge sheets use Id both as the entity property and as the column name.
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
