/*
 * Moves point-of-sale data between a local SQLite store and a server through three entity agents.
 * RetailEntityAgent gathers each receipt whose TransFlag is null or '0', together with its lines,
 * payments, coupon and member top-up rows, and wraps each receipt as an agent for upload. It then
 * sets TransFlag to '1' once a receipt is sent and deletes sent receipts older than three months.
 * The hotkey and login-device agents write incoming records through SQLite commands that each
 * agent builds on first access, binding the values its Entity holds at that moment. Device
 * deletions need the staging insert to run for each record before the one batch delete.
 */
using Quanerel.Core;
using CybeLix;
using DorraVik;
using System;
using System.Data.SQLite;
using System.Linq;
using System.Collections.Generic;
using System.Data;


namespace PriroVex.Entity
{

    /// <summary>
    /// The class attributes turn details, upload and sync on, leave delete, insert and update off,
    /// and name RetailClient as the API client type. In line with that, this agent defines no
    /// command properties of its own. It only supplies the upload set, the sent flag and the
    /// cleanup.
    /// </summary>
    [ContainDetails(true)]
    [NeedDelete(false)]
    [NeedInsert(false)]
    [NeedUpdate(false)]
    [NeedUpload(true)]
    [NeedSync(true)]
    [IsBasicInfoEntity(false)]
    [NeedResetFlagOnServer(false)]
    [ApiClientType(typeof(RetailClient))]
    public class RetailEntityAgent : EntityAgent<RetailEntity>
    {
        /// <summary>
        /// Each agent built by GetToUploadEntityList wraps one receipt whose child lists are
        /// already filled.
        /// </summary>
        public RetailEntityAgent(RetailEntity entity) : base(entity) { }

        public override string Name
        {
            get { return "零售单"; }
        }

        /// <summary>
        /// Builds the upload set in two phases. Seven queries load the unsent receipts and all
        /// their child rows at once. Then each receipt row becomes a RetailEntity whose children
        /// are filtered out of the loaded tables. For example, take unsent receipts A and B, where
        /// RetailEntry holds three rows for A and none for B. A gets three Details, B keeps Details
        /// as the entity left it, and both get an empty RetailPayDetails if there are no payment
        /// rows.
        /// </summary>
        public override IList<EntityAgent> GetToUploadEntityList()
        {
            // The list is collected with the concrete agent type and cast to EntityAgent only at
            // the return.
            List<RetailEntityAgent> entList = new List<RetailEntityAgent>();

            // All queries run before the loop, so a failing query leaves the list empty. A failure
            // while mapping a later receipt returns the agents already built.
            try
            {
                // One SaleSQLBLL instance runs every read in this method. Each Search call returns
                // a DataTable that the loop below only reads.
                SaleSQLBLL ssb = new SaleSQLBLL();
                // A receipt counts as unsent while TransFlag is null or '0'. Every child query
                // below joins back to Retail with the same condition, so the child tables hold
                // rows only for the receipts in this set.
                string retailSql = "select Id,Type,BranchId,SellWay,VoucherId,Amount,SheetIntegralAmt,EarnedReward\r\n                                    ,CrmReceiptNo,TicketChangedFlag,ShiftId,BusinessDate,VipId,OperId,OperDate\r\n                                    ,OperBranchId,IntegralFlow,Memo,TransFlag,UniquenessStr,DutyTime,PosId,SheetSource,YSshippingType,EvtatixOrderCipher\r\n\t                               from Retail \t   \t\r\n\t                               where ifnull(TransFlag,'0')='0' ";
                // Each row here becomes exactly one agent. The column list must include every name
                // the mapping below reads; otherwise the DataRow indexer throws and the catch ends
                // the build.
                DataTable retailDt = ssb.Search(retailSql);

                // Memo is qualified and aliased because Retail also has a Memo column, so the
                // result keeps a plain Memo column name for the mapping below.
                string retailEntrySql = "select FlowId,SheetId,Sequence,ItemId,Barcode,UnitFactor,ActualQty,OriginalPrice,ActualPrice\r\n                                ,SubAmt,AssistantId,CommissionAmt,PromotionFlag,PromotionSheet,TaxRate,Detail.Memo as Memo,\r\n                                CommisionOper,InvoiceFlag,PickUpType,DeliveryBranchId,AllPromotionSheet\r\n                                ,Detail.YsCashGiftNo as YsCashGiftNo,Detail.YsDiscountAmt as YsDiscountAmt\r\n\t                            from RetailEntry Detail inner join Retail Master on Detail.SheetId = Master.Id\r\n\t                            where ifnull(Master.TransFlag,'0')='0' ";
                DataTable retailEntryDt = ssb.Search(retailEntrySql);

                // SellWay is qualified with the Pay alias because Retail has a SellWay column as
                // well. Without the alias, the name would be ambiguous in the join.
                string retaiPaySql = "select FlowId,SheetId,Sequence,Pay.SellWay as SellWay,PayWay,CardId,CoinId,ExchangeRate,PayAmt,CardBalance,IsOnLineGift,Pay.OrderId as OrderId,Pay.PayPresentAmt as PayPresentAmt,Pay.ShopCouponAmt,Pay.ShopCouponAmtMemo \r\n\t                                  from RetailPay Pay inner join Retail Master on Pay.SheetId = Master.Id\r\n\t                               where ifnull(Master.TransFlag,'0')='0' ";
                DataTable retaiPayDt = ssb.Search(retaiPaySql);

                // Every column of ZFBRetailEntry is returned. The mapping below reads eleven of
                // them by name, including SheetId.
                string evtatixDetailSql = "select ZFBRetailEntry.* from ZFBRetailEntry inner join Retail on ZFBRetailEntry.sheetid=Retail.id where ifnull(Retail.TransFlag,'0')='0'";
                DataTable evtatixDetailDt = ssb.Search(evtatixDetailSql);

                // Every column of the coupon table is returned. The mapping below reads seventeen
                // of them by name, including cBill_C.
                string evtatixPayTgqListSql = "select evtatix_t_pay_ticket_list.* from evtatix_t_pay_ticket_list inner join Retail on evtatix_t_pay_ticket_list.cBill_C=Retail.id where ifnull(Retail.TransFlag,'0')='0'";
                DataTable evtatixPayTgqListDt = ssb.Search(evtatixPayTgqListSql);

                // Columns come back without the a. prefix, so the mapping reads VipId, Memo,
                // RechargeSchemeId and the rest by bare name. No SheetId column is selected, which
                // is why the filter below uses RechargeSchemeId.
                string vipFlowNowsql = "select a.VipId,a.AcqtualAmt,a.PayAmt,a.BalanceAmt,a.Type,a.OperId,a.OperDate,a.BranchId,a.Memo,a.RechargeSchemeId,a.ItemId,a.UseCounter,a.PresentAmt\r\n\t                                  from VipCashFlow a inner join Retail Master on a.RechargeSchemeId = Master.Id\r\n\t                               where ifnull(Master.TransFlag,'0')='0' ";
                DataTable vipFlowNowDt = ssb.Search(vipFlowNowsql);


                // RetailCustomer.Id is qualified because Retail also has an Id column. It is read
                // below as the customer record's own Id.
                string retailCustomerSql = "select RetailCustomer.Id,SheetId,Consignee,ConMobile,ConAddr,Taker,TakerMobile,SendDate,TakeDate,ConMemo,TakeMemo\r\n\t                                  from RetailCustomer inner join Retail Master on RetailCustomer.SheetId = Master.Id\r\n\t                               where ifnull(Master.TransFlag,'0')='0' ";
                DataTable retailCustomerDt = ssb.Search(retailCustomerSql);

                // A null or empty master table adds no agents, and the child tables loaded above
                // go unused.
                if (retailDt != null && retailDt.Rows.Count > 0)
                {
                    // Receipts are wrapped in the order the master query returns them.
                    foreach (DataRow retailDr in retailDt.Rows)
                    {
                        RetailEntity retailEnt = new RetailEntity();
                        // A DBNull column's ToString gives an empty string, so null text columns
                        // arrive as "" rather than null.
                        retailEnt.Id = retailDr["Id"].ToString();
                        retailEnt.Type = retailDr["Type"].ToString();
                        retailEnt.BranchId = retailDr["BranchId"].ToString();
                        retailEnt.SellWay = retailDr["SellWay"].ToString();
                        retailEnt.VoucherId = retailDr["VoucherId"].ToString();
                        // Numeric master columns are converted from their text form by
                        // BaseUtil.VarToFloat.
                        retailEnt.Amount = BaseUtil.VarToFloat(retailDr["Amount"].ToString());

                        retailEnt.SheetIntegralAmt = BaseUtil.VarToFloat(retailDr["SheetIntegralAmt"].ToString());
                        retailEnt.EarnedReward = BaseUtil.VarToFloat(retailDr["EarnedReward"].ToString());



                        retailEnt.CrmReceiptNo = retailDr["CrmReceiptNo"].ToString();
                        retailEnt.TicketChangedFlag = retailDr["TicketChangedFlag"].ToString();
                        retailEnt.ShiftId = retailDr["ShiftId"].ToString();
                        // BusinessDate, OperDate and DutyTime are copied as column text with no
                        // date parsing, unlike the member top-up OperDate further down.
                        retailEnt.BusinessDate = retailDr["BusinessDate"].ToString();
                        retailEnt.VipId = retailDr["VipId"].ToString();
                        retailEnt.OperId = retailDr["OperId"].ToString();
                        retailEnt.OperDate = retailDr["OperDate"].ToString();
                        retailEnt.OperBranchId = retailDr["OperBranchId"].ToString();
                        retailEnt.Memo = retailDr["Memo"].ToString();
                        retailEnt.DutyTime = retailDr["DutyTime"].ToString();

                        // IntegralFlow is assigned only when the column gives a non-empty string.
                        // A null value therefore leaves the entity's default in place instead of
                        // converting an empty string.
                        if(!string.IsNullOrEmpty(BaseUtil.VarToStr(retailDr["IntegralFlow"])))
                        {
                            retailEnt.IntegralFlow = BaseUtil.VarToFloat(retailDr["IntegralFlow"].ToString());
                        }

                        // Given the master query's filter, the value copied here is "0", or ""
                        // when the column was null.
                        retailEnt.TransFlag = retailDr["TransFlag"].ToString();
                        // These later columns go through VarToStr on the raw value instead of
                        // ToString.
                        retailEnt.UniquenessStr = BaseUtil.VarToStr(retailDr["UniquenessStr"]);
                        retailEnt.PosId = BaseUtil.VarToStr(retailDr["PosId"]);
                        retailEnt.SheetSource = BaseUtil.VarToStr(retailDr["SheetSource"]);

                        retailEnt.YSshippingType = BaseUtil.VarToStr(retailDr["YSshippingType"]);

                        retailEnt.EvtatixOrderCipher = BaseUtil.VarToStr(retailDr["EvtatixOrderCipher"]);
                        //零售单的数量明细
                        if (retailEntryDt != null && retailEntryDt.Rows.Count > 0)
                        {
                            // Each receipt's rows are picked out of the preloaded table in memory
                            // by SheetId. The database is queried once per table, not once per
                            // receipt.
                            DataRow[] retailEntryDrs = retailEntryDt.Select(string.Format(" SheetId='{0}' ", retailEnt.Id));
                            if (retailEntryDrs != null && retailEntryDrs.Length > 0)
                            {
                                // Details is created only when the receipt has at least one line.
                                // A receipt with no lines keeps Details as it came from the
                                // entity, while the pay, wallet and coupon lists below are always
                                // set, if only to empty lists.
                                retailEnt.Details = new List<RetailEntryEntity>();
                                // Lines are added in the order Select returns them. Sequence is
                                // copied onto each line, but the list is not sorted by it.
                                foreach (DataRow retailEntryDr in retailEntryDrs)
                                {
                                    // Prices, quantities and amounts are converted to float and
                                    // Sequence to int, while CommissionAmt and TaxRate stay as
                                    // column text. UnitFactor passes the raw value to VarToFloat
                                    // rather than its string.
                                    retailEnt.Details.Add(new RetailEntryEntity()
                                    {
                                        ActualPrice = BaseUtil.VarToFloat(retailEntryDr["ActualPrice"].ToString()),
                                        ActualQty = BaseUtil.VarToFloat(retailEntryDr["ActualQty"].ToString()),
                                        AssistantId = retailEntryDr["AssistantId"].ToString(),
                                        CommissionAmt = retailEntryDr["CommissionAmt"].ToString(),
                                        FlowId = retailEntryDr["FlowId"].ToString(),
                                        ItemId = retailEntryDr["ItemId"].ToString(),
                                        Barcode = retailEntryDr["Barcode"].ToString(),
                                        UnitFactor = BaseUtil.VarToFloat(retailEntryDr["UnitFactor"]),
                                        Memo = retailEntryDr["Memo"].ToString(),
                                        OriginalPrice = BaseUtil.VarToFloat(retailEntryDr["OriginalPrice"].ToString()),
                                        PromotionFlag = retailEntryDr["PromotionFlag"].ToString(),
                                        PromotionSheet = retailEntryDr["PromotionSheet"].ToString(),
                                        AllPromotionSheet = retailEntryDr["AllPromotionSheet"].ToString(),
                                        Sequence = BaseUtil.VarToInt(retailEntryDr["Sequence"].ToString()),
                                        SheetId = retailEntryDr["SheetId"].ToString(),
                                        SubAmt = BaseUtil.VarToFloat(retailEntryDr["SubAmt"].ToString()),
                                        TaxRate = retailEntryDr["TaxRate"].ToString(),
                                        CommisionOper = retailEntryDr["CommisionOper"].ToString(),
                                        InvoiceFlag = retailEntryDr["InvoiceFlag"].ToString(),
                                        PickUpType=retailEntryDr["PickUpType"].ToString(),
                                        DeliveryBranchId=retailEntryDr["DeliveryBranchId"].ToString(),
                                        YsCashGiftNo=retailEntryDr["YsCashGiftNo"].ToString(),
                                        YsDiscountAmt= BaseUtil.VarToFloat(retailEntryDr["YsDiscountAmt"].ToString())
                                    });
                                }
                            }
                        }

                        //零售单的付款明细
                        retailEnt.RetailPayDetails = new List<RetailPayEntity>();
                        if (retaiPayDt != null && retaiPayDt.Rows.Count > 0)
                        {
                            // This uses the same SheetId filter as the line query. A receipt with
                            // payment rows but no lines still gets its payments.
                            DataRow[] retailPayDrs = retaiPayDt.Select(string.Format(" SheetId='{0}' ", retailEnt.Id));
                            if (retailPayDrs != null && retailPayDrs.Length > 0)
                            {
                                foreach (DataRow retailPayDr in retailPayDrs)
                                {
                                    // Most payment fields, including PayAmt, ExchangeRate and
                                    // Sequence, stay as column text. Only PayPresentAmt and
                                    // ShopCouponAmt are converted to float.
                                    retailEnt.RetailPayDetails.Add(new RetailPayEntity()
                                    {
                                        CardId = retailPayDr["CardId"].ToString(),
                                        CoinId = retailPayDr["CoinId"].ToString(),
                                        ExchangeRate = retailPayDr["ExchangeRate"].ToString(),
                                        FlowId = retailPayDr["FlowId"].ToString(),
                                        PayAmt = retailPayDr["PayAmt"].ToString(),
                                        PayWay = retailPayDr["PayWay"].ToString(),
                                        PayPresentAmt =BaseUtil.VarToFloat(retailPayDr["PayPresentAmt"]) ,
                                        SellWay = retailPayDr["SellWay"].ToString(),
                                        Sequence = retailPayDr["Sequence"].ToString(),
                                        SheetId = retailPayDr["SheetId"].ToString(),
                                        CardBalance = retailPayDr["CardBalance"].ToString(),
                                        IsOnLineGift = retailPayDr["IsOnLineGift"].ToString(),
                                        OrderId = retailPayDr["OrderId"].ToString(),
                                        ShopCouponAmt = BaseUtil.VarToFloat(retailPayDr["ShopCouponAmt"]),
                                        ShopCouponAmtMemo = retailPayDr["ShopCouponAmtMemo"].ToString(),
                                    });
                                }
                            }
                        }

                        //支付宝的交易明细
                        retailEnt.evtatixDetails = new List<ZFBRetailEntryEntity>();
                        if (evtatixDetailDt != null && evtatixDetailDt.Rows.Count > 0)
                        {
                            // Rows are matched by SheetId, the same column the query joined on to
                            // Retail.
                            DataRow[] zfbDrs = evtatixDetailDt.Select(string.Format(" SheetId='{0}' ", retailEnt.Id));
                            if (zfbDrs != null && zfbDrs.Length > 0)
                            {
                                foreach (DataRow zfbDr in zfbDrs)
                                {
                                    // PayAmt is the only numeric conversion here. The trade
                                    // numbers and PayTime are copied as text.
                                    retailEnt.evtatixDetails.Add(new ZFBRetailEntryEntity()
                                    {
                                        BuyerLogonID = zfbDr["BuyerLogonID"].ToString(),
                                        FlowId = zfbDr["FlowId"].ToString(),
                                        FundBills = zfbDr["FundBills"].ToString(),
                                        OfflineTradeNo = zfbDr["OfflineTradeNo"].ToString(),
                                        OnlineTradeNo = zfbDr["OnlineTradeNo"].ToString(),
                                        PayAmt = BaseUtil.VarToFloat(zfbDr["PayAmt"]),
                                        PayCompletedType = zfbDr["PayCompletedType"].ToString(),
                                        PayTime = zfbDr["PayTime"].ToString(),
                                        PayType = zfbDr["PayType"].ToString(),
                                        SheetId = zfbDr["SheetId"].ToString(),
                                        TradeNo = zfbDr["TradeNo"].ToString(),
                                    });
                                }

                            }
                        }

                        //支付券明细
                        retailEnt.EvtatixPayTgqList = new List<EvtatixPayTickeEntity>();
                        if (evtatixPayTgqListDt != null && evtatixPayTgqListDt.Rows.Count > 0)
                        {
                            // Coupon rows point to their receipt through cBill_C rather than
                            // SheetId, matching the join used for evtatixPayTgqListDt.
                            DataRow[] gtqDrs = evtatixPayTgqListDt.Select(string.Format(" cBill_C='{0}' ", retailEnt.Id));
                            if (gtqDrs != null && gtqDrs.Length > 0)
                            {
                                foreach (DataRow gtqDr in gtqDrs)
                                {
                                    // The four date columns go through VarToDate, the three price
                                    // and discount columns through VarToDecimal, and couponNum
                                    // through VarToInt. The remaining fields are copied as text.
                                    retailEnt.EvtatixPayTgqList.Add(new EvtatixPayTickeEntity() 
                                    {
                                        cBill_C = gtqDr["cBill_C"].ToString(),
                                        couponCode = gtqDr["couponCode"].ToString(),
                                        dbusiness = BaseUtil.VarToDate(gtqDr["dbusiness"]),
                                        couponDesc = gtqDr["couponDesc"].ToString(),
                                        couponPrice = BaseUtil.VarToDecimal(gtqDr["couponPrice"]),
                                        couponDiscountPrice = BaseUtil.VarToDecimal(gtqDr["couponDiscountPrice"]),
                                        disamount =  BaseUtil.VarToDecimal(gtqDr["disamount"]),
                                        couponState = gtqDr["couponState"].ToString(),
                                        couponName = gtqDr["couponName"].ToString(),
                                        expireDate = BaseUtil.VarToDate(gtqDr["expireDate"]),
                                        buyingDate =BaseUtil.VarToDate(gtqDr["buyingDate"]),
                                        usingDate = BaseUtil.VarToDate(gtqDr["usingDate"]),
                                        couponType = gtqDr["couponType"].ToString(),
                                        operid = gtqDr["operid"].ToString(),
                                        other2 = gtqDr["other2"].ToString(),
                                        couponNum = BaseUtil.VarToInt(gtqDr["couponNum"]),
                                        couponAllCode = gtqDr["couponAllCode"].ToString(),
                                    });
                                }

                            }
                        }

                        //零售单的包含的会员储值和充值的情况
                        if (vipFlowNowDt != null && vipFlowNowDt.Rows.Count > 0)
                        {
                            // Member top-up rows are tied to a receipt through RechargeSchemeId,
                            // which holds the receipt Id. The list is only created when matches
                            // exist, so it may be left unset.
                            DataRow[] drs = vipFlowNowDt.Select(string.Format(" RechargeSchemeId='{0}' ", retailEnt.Id));
                            if (drs != null && drs.Length > 0)
                            {
                                // The list is created once per receipt before the loop, so all
                                // matching rows end up in one list.
                                retailEnt.VipCashFlowDetails = new List<VipCashFlowEntity>();

                                foreach (DataRow dr in drs)
                                {
                                    // OperDate is parsed by VarToDate and written back as
                                    // "yyyy-MM-dd HH:mm:ss" text, giving the upload that 24-hour
                                    // form. SheetId is filled from RechargeSchemeId, which here
                                    // holds the receipt Id.
                                    retailEnt.VipCashFlowDetails.Add(new VipCashFlowEntity()
                                    {
                                        VipId = dr["VipId"].ToString(),
                                        AcqtualAmt = BaseUtil.VarToFloat(dr["AcqtualAmt"].ToString()),
                                        PayAmt = BaseUtil.VarToFloat(dr["PayAmt"].ToString()),
                                        BalanceAmt = BaseUtil.VarToFloat(dr["BalanceAmt"].ToString()),
                                        Type = dr["Type"].ToString(),
                                        OperId = dr["OperId"].ToString(),
                                        OperDate = BaseUtil.VarToDate(dr["OperDate"].ToString()).ToString("yyyy-MM-dd HH:mm:ss"),
                                        BranchId = dr["BranchId"].ToString(),
                                        Memo = dr["Memo"].ToString(),
                                        SheetId = dr["RechargeSchemeId"].ToString(),
                                        ItemId=dr["ItemId"].ToString(),
                                        UseCounter= BaseUtil.VarToInt(dr["UseCounter"].ToString()),
                                        PresentAmt= BaseUtil.VarToFloat(dr["PresentAmt"].ToString())
                                    });
                                }
                            }
                        }

                        //外卖单客户信息
                        if(retailCustomerDt!=null&& retailCustomerDt.Rows.Count>0)
                        {
                            // Customer rows are filtered by SheetId, like the lines and payments.
                            DataRow[] drs = retailCustomerDt.Select(string.Format(" SheetId='{0}' ", retailEnt.Id));
                            if (drs !=null && drs.Length > 0)
                            {
                                // Only one customer record is kept per receipt. If several rows
                                // match, each replaces the previous one and the last row in the
                                // table wins.
                                retailEnt.RetailCustomer = new RetailCustomerEntity();

                                foreach (DataRow dr in drs)
                                {
                                    // Id is converted to int, while every other customer field,
                                    // SendDate and TakeDate included, is copied as column text.
                                    retailEnt.RetailCustomer=new RetailCustomerEntity()
                                    {
                                        Id=BaseUtil.VarToInt(dr["Id"].ToString()),
                                        SheetId = dr["SheetId"].ToString(),
                                        Consignee = dr["Consignee"].ToString(),
                                        ConMobile = dr["ConMobile"].ToString(),
                                        ConAddr = dr["ConAddr"].ToString(),
                                        Taker = dr["Taker"].ToString(),
                                        TakerMobile = dr["TakerMobile"].ToString(),
                                        SendDate = dr["SendDate"].ToString(),
                                        TakeDate = dr["TakeDate"].ToString(),
                                        ConMemo = dr["ConMemo"].ToString(),
                                        TakeMemo = dr["TakeMemo"].ToString(),
                                    };
                                }
                            }
                        }


                        // The agent is added only after every child collection for this receipt
                        // has been attached.
                        entList.Add(new RetailEntityAgent(retailEnt));
                    }
                }
            }
            catch(Exception ex)
            {
                // The exception is logged under this class and method name and is not rethrown.
                // Callers see only a shorter or empty list.
                LogRecorder.AddExceptionRec(GetType().Name, "GetToUploadEntityList", "", "获取待上传零售单集合", ex, "");
            }

            // The typed list is converted to the base agent type the override must return. An
            // empty list comes back when there are no unsent receipts.
            return entList.Cast<EntityAgent>().ToList();
        }

        /// <summary>
        /// Deletes only receipts already marked sent (TransFlag '1') whose OperDate is more than
        /// three months old. Unsent receipts are never removed, however old they are.
        /// </summary>
        public override void ClearExpiredData()
        {
            // Local machine time is used, so the cutoff follows the POS clock.
            DateTime date = DateTime.Now;
            // AddMonths clamps to the end of the month, so running on the 31st of May gives a
            // cutoff on the last day of February.
            date = date.AddMonths(-3);
            // Only the date part is kept. An OperDate on the cutoff day itself that carries a time
            // sorts after this bare date string, so that receipt is kept.
            string d = date.ToString("yyyy-MM-dd");

            // The child tables are cleared first because their sub-selects find the receipts
            // through Retail. If Retail were deleted first, the child rows would no longer match
            // and would be left behind. OperDate is compared as text, so this only works while it
            // is stored in a sortable yyyy-MM-dd… form.
            string sql = string.Format(@"delete from RetailEntry where SheetId in(select Id from Retail where OperDate < '{0}' and TransFlag ='1');
delete from RetailPay where SheetId in(select Id from Retail where OperDate < '{0}' and TransFlag ='1');
delete from ShoubeiPay where SheetId in(select Id from Retail where OperDate < '{0}' and TransFlag ='1');
delete from ZFBRetailEntry where SheetId in(select Id from Retail where OperDate < '{0}' and TransFlag ='1');
DELETE from Retail where OperDate < '{0}' and TransFlag ='1';", d);

            // The five statements are sent in a single RunSql call, in the order written.
            SaleSQLBLL ssb = new SaleSQLBLL();
            ssb.RunSql(sql);
        }

        /// <summary>
        /// Marks this one receipt as sent, which takes it out of the next GetToUploadEntityList run
        /// and makes it eligible for ClearExpiredData. An empty Id does nothing.
        /// </summary>
        public override void ResetUploadTransFlag()
        {
            if (!string.IsNullOrEmpty(Entity.Id))
            {
                // Single quotes in the Id are doubled so the value stays inside the SQL string
                // literal.
                string sqlSale = "update Retail set TransFlag = '1' where Id='" + Entity.Id.Replace("'", "''") + "'";
                // Each agent issues its own update, so marking a batch as sent runs one statement
                // per receipt.
                SaleSQLBLL ssb = new SaleSQLBLL();
                ssb.RunSql(sqlSale);
            }
        }

        /// <summary>
        /// Both the entity property and the table column for the key are named Id.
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

    /// <summary>
    /// Hotkey settings are basic data received from the server and written to SysHotKeyConfig row
    /// by row, keyed by FuncId.
    /// </summary>
    [IsBasicInfoEntity(true)]
    [NeedResetFlagOnServer(false)]
    [ApiClientType(typeof(SysClient))]
    public class SysHotKeyConfigEntityAgent : EntityAgent<SysHotKeyConfigEntity>
    {
        /// <summary>
        /// Each agent wraps one hotkey record whose fields are bound into the commands below.
        /// </summary>
        public SysHotKeyConfigEntityAgent(SysHotKeyConfigEntity entity) : base(entity) { }

        /// <summary>
        /// The command is built once per agent and then reused.
        /// </summary>
        public override IDbCommand DeleteAllCmd
        {
            get
            {
                if (_deleteAllCmd == null)
                {
                    // The getter only builds the command on PosDataConn. It does not open the
                    // connection or execute anything.
                    _deleteAllCmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // There is no WHERE clause, so running this empties SysHotKeyConfig entirely.
                    _deleteAllCmd.CommandText = "delete from SysHotKeyConfig ";
                }
                return _deleteAllCmd;
            }
        }

        /// <summary>
        /// Parameter values are copied from Entity when the command is first built. Changing Entity
        /// after that does not change what this cached command writes.
        /// </summary>
        public override IDbCommand InsertCommand
        {
            get
            {
                if (_insertCommand == null)
                {
                    _insertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Named parameters are matched by name, so the Add calls below do not have to
                    // follow the column order.
                    _insertCommand.CommandText = @"insert into SysHotKeyConfig(FuncId,FuncName,KeyCode,KeyName,FuncDesc) 
                                                values (@FuncId,@FuncName,@KeyCode,@KeyName,@FuncDesc);";
                    // Each value goes through VarToStr, so every column is bound as text.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@FuncId", BaseUtil.VarToStr(Entity.FuncId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@FuncName", BaseUtil.VarToStr(Entity.FuncName)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@KeyCode", BaseUtil.VarToStr(Entity.KeyCode)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@KeyName", BaseUtil.VarToStr(Entity.KeyName)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@FuncDesc", BaseUtil.VarToStr(Entity.FuncDesc)));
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
                    // As with the insert, the values bound below, FuncId included, are fixed at
                    // first access. A later change to Entity does not retarget this update.
                    _updateCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // FuncId is the match key, so an update never changes it. A FuncId with no
                    // local row updates nothing.
                    _updateCommand.CommandText = @"update SysHotKeyConfig set FuncName=@FuncName,KeyCode=@KeyCode,
                                                        KeyName=@KeyName,FuncDesc=@FuncDesc where FuncId=@FuncId;";
                    _updateCommand.Parameters.Add(new SQLiteParameter("@FuncId", BaseUtil.VarToStr(Entity.FuncId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@FuncName", BaseUtil.VarToStr(Entity.FuncName)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@KeyCode", BaseUtil.VarToStr(Entity.KeyCode)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@KeyName", BaseUtil.VarToStr(Entity.KeyName)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@FuncDesc", BaseUtil.VarToStr(Entity.FuncDesc)));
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
                    // Removes only the rows whose FuncId matches the value bound at first access.
                    // Other hotkeys are untouched.
                    _deleteCommand.CommandText = "delete from SysHotKeyConfig where FuncId=@FuncId;";
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@FuncId", BaseUtil.VarToStr(Entity.FuncId)));
                }
                return _deleteCommand;
            }
        }
        /// <summary>
        /// Name is also the key FullfillTransCond passes to TransTypeCache when logging a failed
        /// check.
        /// </summary>
        public override string Name
        {
            get { return "快捷键配置"; }
        }

        /// <summary>
        /// FuncId serves as both the entity key and the column key, matching the WHERE clauses of
        /// the update and delete commands.
        /// </summary>
        public override string PrimaryKeyFieldCode
        {
            get { return "FuncId"; }
        }

        public override string PrimaryKeyDbCode
        {
            get { return "FuncId"; }
        }

        /// <summary>
        /// Hotkeys are taken from the server only while no local row has both KeyCode and KeyName
        /// set. Once one configured row exists, the local settings are kept and transfer is
        /// skipped.
        /// </summary>
        public override bool FullfillTransCond
        {
            get
            {
                //只有当本地快捷键，id存在的情况下不进行传输
                try
                {
                    // The check uses the same PosDataConn as the cached commands.
                    SQLiteConnection conn = PosDataConn as SQLiteConnection;
                    // A fresh command is built on every read, so the answer reflects the table at
                    // that moment and is not cached.
                    SQLiteCommand cmd = new SQLiteCommand();
                    cmd.Connection = conn;
                    // The query returns 1 or nothing. A result of 1 gives false (skip); no result
                    // gives true (transfer).
                    cmd.CommandText = "select 1 from syshotkeyconfig where KeyCode is not null and keyName is not null limit 1";
                    // Open is called for any connection state other than Open.
                    if (conn.State != ConnectionState.Open)
                    {
                        cmd.Connection.Open();
                    }
                    // ExecuteScalar gives the first column of the first row, or null when no row
                    // matches.
                    object obj = cmd.ExecuteScalar();
                    // The connection is closed after the check even if it was already open when
                    // the check began.
                    if (conn.State != ConnectionState.Closed)
                    {
                        cmd.Connection.Close();
                    }
                    // An empty table, or one where every row lacks KeyCode or KeyName, yields null
                    // here and returns true, so the server's hotkeys are taken.
                    if (obj == null || obj.ToString() == "")
                    {
                        return true;
                    }
                    else
                    {
                        // When a configured row exists the scalar is 1, and 1 <= 0 is false, so
                        // transfer is skipped.
                        return Convert.ToInt32(obj) <= 0;
                    }
                }
                catch(Exception ex)
                {
                    // If the check fails, the exception is logged and the base class rule decides
                    // instead.
                    LogRecorder.AddExceptionRec(GetType().Name, "NeedTrans", TransTypeCache.GetTransTypeInfo(Name).Id.ToString(), "判断当前是否已经存储快捷键信息出现异常", ex, "");
                    return base.FullfillTransCond;
                }
            }
        }

        /// <summary>
        /// Hotkey rows never record a transfer flow id.
        /// </summary>
        public override bool NeedMarkTransFlowId
        {
            get
            {
                return false;
            }
        }

    }

    /// <summary>
    /// Approved login devices are kept in SysMacAddr and synced from the server, keyed by Id.
    /// </summary>
    [ApiClientType(typeof(UtilClient))]
    public class SysMacAddrEntityAgent : EntityAgent<SysMacAddrEntity>
    {
        /// <summary>
        /// Each agent wraps one device record. Its Id keys the insert, update, delete and staging
        /// commands.
        /// </summary>
        public SysMacAddrEntityAgent(SysMacAddrEntity entity) : base(entity) { }

        public override string Name
        {
            get { return "安全登录信息"; }
        }

        /// <summary>
        /// Deletion is driven only by the record's Func value, where "D" in either case means
        /// delete. A null Func throws here.
        /// </summary>
        public override bool IsDelete
        {
            // For example, Func "d" or "D" counts as a delete, while "U" or any other value does
            // not.
            get
            {
                //一定要忽略这个标识
                return Entity.Func.ToUpper().Equals("D");
            }
        }

        /// <summary>
        /// The sync keyword is the record Id, passed through VarToStr so a null Id becomes a
        /// string.
        /// </summary>
        public override string KeyWordValue
        {
            //修改全局代理的keyword
            get { return BaseUtil.VarToStr(Entity.Id); }
        }

        /// <summary>
        /// Deletions are staged by writing each Id into Temp_Deleted. TempDeleteCommand then
        /// removes all matching SysMacAddr rows in one statement.
        /// </summary>
        public override IDbCommand TempInsertCommand
        {
            get
            {
                if (_tempInsertCommand == null)
                {
                    // The staging command binds the Entity's Id when first built, like the other
                    // cached commands.
                    _tempInsertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Only the Id is staged. Nothing else about the record is kept in
                    // Temp_Deleted.
                    _tempInsertCommand.CommandText = "insert into Temp_Deleted(Id) values(@Id) ";
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.Id)));
                }
                return _tempInsertCommand;
            }
        }

        /// <summary>
        /// Removes every device row whose Id was staged in Temp_Deleted. It takes no parameters, so
        /// one run covers the whole staged batch.
        /// </summary>
        public override IDbCommand TempDeleteCommand
        {
            get
            {
                if (_tempDeleteCommand == null)
                {
                    _tempDeleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // For example, with Ids 7 and 9 staged and device rows 7, 8 and 9 present, one
                    // run removes 7 and 9 and leaves 8.
                    _tempDeleteCommand.CommandText = @"delete from SysMacAddr 
                                            where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=SysMacAddr.Id limit 1) ";
                }
                return _tempDeleteCommand;
            }
        }

        /// <summary>
        /// Clears every approved device. Logins that check this table will find no approved device
        /// until rows are inserted again.
        /// </summary>
        public override IDbCommand DeleteAllCmd
        {
            get
            {
                if (_deleteAllCmd == null)
                {
                    _deleteAllCmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _deleteAllCmd.CommandText = "delete from SysMacAddr ";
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
                    // All values, including the dates and ApproveFlag, are written as text through
                    // VarToStr.
                    _insertCommand.CommandText = @"insert into SysMacAddr(Id,MacAddr,OperId,OperBranchId,OperDate,ApproveOper,ApproveDate,ApproveFlag) 
                                                values (@Id,@MacAddr,@OperId,@OperBranchId,@OperDate,@ApproveOper,@ApproveDate,@ApproveFlag);";
                    // The row's Id is written explicitly from Entity, so the stored key is the
                    // same value the update and delete commands match on.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.Id)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@MacAddr", BaseUtil.VarToStr(Entity.MacAddr)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@OperId", BaseUtil.VarToStr(Entity.OperId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@OperBranchId", BaseUtil.VarToStr(Entity.OperBranchId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@OperDate", BaseUtil.VarToStr(Entity.OperDate)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ApproveOper", BaseUtil.VarToStr(Entity.ApproveOper)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ApproveDate", BaseUtil.VarToStr(Entity.ApproveDate)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ApproveFlag", BaseUtil.VarToStr(Entity.ApproveFlag)));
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
                    // Id is the match key and is never changed by an update.
                    _updateCommand.CommandText = @"update SysMacAddr set MacAddr=@MacAddr,OperId=@OperId,OperBranchId=@OperBranchId,
                                                            OperDate=@OperDate,ApproveOper=@ApproveOper,ApproveDate=@ApproveDate,
                                                            ApproveFlag=@ApproveFlag where Id=@Id;";
                    // The Id parameter feeds only the WHERE clause. The seven SET columns take the
                    // other seven parameters.
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.Id)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@MacAddr", BaseUtil.VarToStr(Entity.MacAddr)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@OperId", BaseUtil.VarToStr(Entity.OperId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@OperBranchId", BaseUtil.VarToStr(Entity.OperBranchId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@OperDate", BaseUtil.VarToStr(Entity.OperDate)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@ApproveOper", BaseUtil.VarToStr(Entity.ApproveOper)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@ApproveDate", BaseUtil.VarToStr(Entity.ApproveDate)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@ApproveFlag", BaseUtil.VarToStr(Entity.ApproveFlag)));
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
                    // Removes the device row whose Id matches. Unlike TempDeleteCommand, each run
                    // covers one record.
                    _deleteCommand.CommandText = "delete from SysMacAddr where Id=@Id;";
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.Id)));
                }
                return _deleteCommand;
            }
        }

        /// <summary>
        /// Id serves as both the entity key and the column key, matching KeyWordValue and the WHERE
        /// clauses above.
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
