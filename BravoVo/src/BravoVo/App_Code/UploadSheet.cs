/*
 * Builds a server-side retail entity from a finished point-of-sale sheet and uploads it in one
 * request, either synchronously through RetailExec or on a new thread through RetailStart.
 * RetailExec copies the header, item lines, discount codes, payments, customer and member cash
 * flows from the in-memory sheet. It then reads the stored payment-channel records for the same
 * sheet id from five local tables, using queries whose id is escaped by SqlValue. For a member
 * sale with payments it also attaches a JSON message summary. The outcome is a RetailUploadInfo
 * whose status starts at Fail and changes only on a non-empty server reply or on an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PelroTor;

namespace BravoVo.App_Code
{
    /// <summary>
    /// Holds only static methods and declares no fields, so calls share no state inside this class.
    /// </summary>
    public class UploadSheet
    {
        /// <summary>
        /// Fire-and-forget entry point: the RetailUploadInfo that RetailExec returns is dropped, so
        /// a caller of this method learns of failures only through the log line RetailExec writes.
        /// </summary>
        public static void RetailStart(JalnoVo.Retail PosRetail, List<JalnoVo.VipCashFlow> VipCashFlowList)
        {
            // The delegate works from the captured PosRetail and VipCashFlowList, so the caller
            // should not change those objects while the upload thread may still be reading them.
            Thread thr = new Thread(delegate(object entry)
            {
                RetailExec(PosRetail, VipCashFlowList);
            });
            // The thread is created with default settings, which makes it a foreground thread: the
            // process stays alive until the upload finishes. The sheet is passed as the thread
            // argument.
            thr.Start(PosRetail);
        }

        /// <summary>
        /// Makes a value fit inside a single-quoted SQL literal by doubling each single quote, and
        /// treats null as an empty string. For example, A'1 becomes A''1, and null becomes an empty
        /// string, which gives the clause sheetid=''.
        /// </summary>
        private static string SqlValue(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// Maps the sheet, gathers its stored payment records and sends them in one request. An
        /// exception at any step, including a null item list, is caught and reported as Err with
        /// the sheet id and exception text. Offline mode or practice mode leaves the default Fail
        /// status with an empty message, and nothing is sent.
        /// </summary>
        public static RetailUploadInfo RetailExec(JalnoVo.Retail PosRetail, List<JalnoVo.VipCashFlow> VipCashFlowList)
        {
            RetailUploadInfo retailUploadInfo = new RetailUploadInfo();
            // Fail is the default result. It stays Fail when the upload is skipped or when the
            // server returns null or an empty list.
            retailUploadInfo.retailUploadStatu = ResultStatus.Fail;
            retailUploadInfo.message = "";
            try
            {
                // Both conditions must hold before any work is done, so a practice sale is never
                // uploaded, even when the machine is online.
                if (MenuSetting.MainMenuForm.isInternet && !_SysSetting.IsPracticeModel)
                {
                    // Numeric header values pass through ToString and VarToFloat. TransFlag is
                    // always sent as "1". An empty or null SheetSource becomes "0". The three
                    // child lists start empty so the loop below can add to them.
                    CybeLix.RetailEntity retailEntity = new CybeLix.RetailEntity()
                    {
                        Id = PosRetail.Id,
                        Type = PosRetail.Type,
                        BranchId = PosRetail.BranchId.ToString(),
                        SellWay = PosRetail.SellWay,
                        Amount = Quanerel.Core.BaseUtil.VarToFloat(PosRetail.Amount.ToString()),
                        SheetIntegralAmt = PosRetail.SheetIntegralAmt,
                        EarnedReward = PosRetail.EarnedReward,
                        VoucherId = PosRetail.VoucherId,
                        CrmReceiptNo = PosRetail.CrmReceiptNo,
                        TicketChangedFlag = PosRetail.TicketChangedFlag,
                        ShiftId = PosRetail.ShiftId,
                        BusinessDate = PosRetail.BusinessDate.ToString(),
                        VipId = PosRetail.VipId,
                        OperId = PosRetail.OperId,
                        OperDate = PosRetail.OperDate,
                        OperBranchId = PosRetail.OperBranchId,
                        Memo = PosRetail.Memo,
                        IntegralFlow = PosRetail.IntegralFlow,
                        UniquenessStr = PosRetail.UniquenessStr,
                        TransFlag = "1",
                        DutyTime = PosRetail.DutyTime,
                        PosId = PosRetail.PosId,
                        SheetSource = string.IsNullOrEmpty(PosRetail.SheetSource) ? "0" : PosRetail.SheetSource,
                        YSshippingType = PosRetail.YSshippingType,
                        EvtatixOrderCipher = PosRetail.EvtatixOrderCipher,
                        YSUserID = PosRetail.YsUserId,
                        WXOpenId = PosRetail.OpenId,
                        FreshDiscountCodeList = new List<CybeLix.FreshDiscountCodeEntryEntity>(),
                        CommonDiscountCodeList = new List<CybeLix.CommonDiscountCodeEntryEntity>(),
                        Details = new List<CybeLix.RetailEntryEntity>()
                    };
                    // Every entry becomes one detail line in the same order. A null
                    // RetailEntryList throws here and ends in the Err branch.
                    foreach (JalnoVo.RetailEntry retailEntry in PosRetail.RetailEntryList)
                    {
                        // Amounts and quantities are sent as floats parsed from their string form.
                        // Commission and tax rate are sent as text, and Sequence is parsed to an
                        // int.
                        CybeLix.RetailEntryEntity retailEntryEntity = new CybeLix.RetailEntryEntity()
                        {
                            ActualPrice = Quanerel.Core.BaseUtil.VarToFloat(retailEntry.ActualPrice.ToString()),
                            ActualQty = Quanerel.Core.BaseUtil.VarToFloat(retailEntry.ActualQty.ToString()),
                            AssistantId = retailEntry.AssistantId,
                            CommissionAmt = retailEntry.CommissionAmt.ToString(),
                            ItemId = retailEntry.ItemId,
                            ItemName = retailEntry.ItemName,
                            Barcode = retailEntry.BarCode,
                            Memo = retailEntry.Memo,
                            OriginalPrice = Quanerel.Core.BaseUtil.VarToFloat(retailEntry.OriginalPrice.ToString()),
                            PromotionFlag = retailEntry.PromotionFlag,
                            PromotionSheet = retailEntry.PromotionSheet,
                            PromotionModel = retailEntry.PromotionModel,
                            AllPromotionSheet = retailEntry.AllPromotionSheet,
                            Sequence = Quanerel.Core.BaseUtil.VarToInt(retailEntry.Sequence.ToString()),
                            SheetId = retailEntry.SheetId,
                            SubAmt = Quanerel.Core.BaseUtil.VarToFloat(retailEntry.SubAmt.ToString()),
                            TaxRate = retailEntry.TaxRate.ToString(),
                            CommisionOper = retailEntry.CommisionOper,
                            InvoiceFlag = retailEntry.InvoiceFlag,
                            PickUpType = retailEntry.PickUpType,
                            DeliveryBranchId = retailEntry.DeliveryBranchId,
                            UnitFactor = retailEntry.UnitFactor,
                            Integral = retailEntry.Integral,
                            VoucherSequence = retailEntry.VoucherSequence,
                            YsCashGiftNo = retailEntry.YsCashGiftNo,
                            YsDiscountAmt = retailEntry.YsDiscountAmt,
                            ItemClsId = retailEntry.ItemClsId,
                            DiscountCode = retailEntry.DiscountCode
                        };
                        // A line's discount code goes to exactly one of two lists, chosen by
                        // IsFreshDiscountCode. Within each list, an entry is unique by the triple
                        // of code, DiscountItemClsId and DiscountItemId, which can differ from the
                        // line's own ItemClsId and ItemId. For example, three lines carrying code
                        // X with the same discount class and item add one entry, while a fourth
                        // line with code X and another discount item adds a second entry. Lines
                        // without a code add nothing.
                        if (retailEntry.IsFreshDiscountCode)
                        {
                            if (!string.IsNullOrEmpty(retailEntry.DiscountCode) && !retailEntity.FreshDiscountCodeList.Any<CybeLix.FreshDiscountCodeEntryEntity>((Func<CybeLix.FreshDiscountCodeEntryEntity, bool>)(e =>
                            {
                                // The match requires all three parts to be equal. A line with the
                                // same code but another discount class is treated as new.
                                if (e.DiscountCode == retailEntry.DiscountCode && e.ItemClsId == retailEntry.DiscountItemClsId)
                                    return e.ItemId == retailEntry.DiscountItemId;
                                else
                                    return false;
                            })))
                                retailEntity.FreshDiscountCodeList.Add(new CybeLix.FreshDiscountCodeEntryEntity()
                                {
                                    DiscountCode = retailEntry.DiscountCode,
                                    ItemClsId = retailEntry.DiscountItemClsId,
                                    ItemId = retailEntry.DiscountItemId,
                                    SheetId = retailEntity.Id
                                });
                        }
                        else if (!string.IsNullOrEmpty(retailEntry.DiscountCode) && !retailEntity.CommonDiscountCodeList.Any<CybeLix.CommonDiscountCodeEntryEntity>((Func<CybeLix.CommonDiscountCodeEntryEntity, bool>)(e =>
                        {
                            // Same three-part duplicate check as for fresh codes, applied to the
                            // common list.
                            if (e.DiscountCode == retailEntry.DiscountCode && e.ItemClsId == retailEntry.DiscountItemClsId)
                                return e.ItemId == retailEntry.DiscountItemId;
                            else
                                return false;
                        })))
                        {
                            // Each discount entry points back to the sheet through the header id.
                            retailEntity.CommonDiscountCodeList.Add(new CybeLix.CommonDiscountCodeEntryEntity()
                            {
                                DiscountCode = retailEntry.DiscountCode,
                                ItemClsId = retailEntry.DiscountItemClsId,
                                ItemId = retailEntry.DiscountItemId,
                                SheetId = retailEntity.Id
                            });
                        }
                        // The detail line is added whatever happened with its discount code.
                        retailEntity.Details.Add(retailEntryEntity);
                    }
                    // The payment list is always non-null, even when the sheet has no payments.
                    // The member message step below relies on this when it checks Count.
                    retailEntity.RetailPayDetails = new List<CybeLix.RetailPayEntity>();
                    // A null payment list is allowed here and leaves RetailPayDetails empty. That
                    // also stops a member message from being built.
                    if (PosRetail.RetailPayList != null)
                    {
                        foreach (JalnoVo.RetailPay retailPay in PosRetail.RetailPayList)
                        {
                            CybeLix.RetailPayEntity retailPayEntity = new CybeLix.RetailPayEntity();


                            retailPayEntity = new CybeLix.RetailPayEntity();
                            // Each payment row takes the sheet id from the header, not from the
                            // payment. Rate, flow id, amount and sequence are sent as text.
                            retailPayEntity.SheetId = PosRetail.Id;
                            retailPayEntity.CardId = retailPay.CardId;
                            retailPayEntity.CoinId = retailPay.CoinId;
                            retailPayEntity.ExchangeRate = retailPay.ExchangeRate.ToString();
                            retailPayEntity.FlowId = retailPay.FlowId.ToString();
                            retailPayEntity.PayAmt = retailPay.PayAmt.ToString();
                            retailPayEntity.PayPresentAmt = retailPay.PayPresentAmt;
                            retailPayEntity.PayWay = retailPay.PayWay;
                            retailPayEntity.PayWayName = retailPay.PayWayName;
                            retailPayEntity.SellWay = retailPay.SellWay;
                            retailPayEntity.Sequence = retailPay.Sequence.ToString();
                            // The card balance after payment is filled only for pay way E or for a
                            // pay-way name containing the given text. It is written with two
                            // decimals, so 12.5 becomes "12.50". The name is read only when the
                            // pay way is not E. A null name at that point throws, and the upload
                            // ends as Err.
                            if (retailPay.PayWay == "E" || retailPay.PayWayName.Contains("享钱"))
                                retailPayEntity.CardBalance = retailPay.AfterBalanceAmt.ToString("f2");
                            retailPayEntity.Memo = retailPay.Memo;
                            retailPayEntity.IsOnLineGift = retailPay.IsOnlineGiftItem;
                            retailPayEntity.OrderId = retailPay.OrderId;
                            retailPayEntity.ShopCouponAmt = retailPay.ShopCouponAmt;
                            retailPayEntity.ShopCouponAmtMemo = retailPay.ShopCouponAmtMemo;
                            retailEntity.RetailPayDetails.Add(retailPayEntity);
                        }
                    }
                    // 获取小店单付款券
                    DorraVik.SaleSQLBLL saleSQLBLL = new DorraVik.SaleSQLBLL();
                    // Four channel record lists, plus one UnionPay line list, come from local
                    // tables keyed by the sheet id, not from the in-memory sheet. This table holds
                    // coupons used to pay; its rows are matched on cBill_C.
                    string sql = String.Format("select evtatix_t_pay_ticket_list.* from evtatix_t_pay_ticket_list " +
                                               " where evtatix_t_pay_ticket_list.cBill_C='{0}' ", SqlValue(retailEntity.Id));
                    // Search may return null. The check below treats null and zero rows alike and
                    // leaves an empty list.
                    System.Data.DataTable dt = saleSQLBLL.Search(sql);
                    // The list is always assigned, so the server gets an empty list rather than
                    // nothing when no coupons exist.
                    retailEntity.EvtatixPayTgqList = new List<CybeLix.EvtatixPayTickeEntity>();
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        foreach (System.Data.DataRow tempRow in dt.Rows)
                        {
                            // Text columns use ToString, so a database null becomes an empty
                            // string. Dates, decimals and the count go through the BaseUtil
                            // converters.
                            retailEntity.EvtatixPayTgqList.Add(new CybeLix.EvtatixPayTickeEntity()
                            {
                                cBill_C = tempRow["cBill_C"].ToString(),
                                couponCode = tempRow["couponCode"].ToString(),
                                dbusiness = Quanerel.Core.BaseUtil.VarToDate(tempRow["dbusiness"]),
                                couponDesc = tempRow["couponDesc"].ToString(),
                                couponPrice = Quanerel.Core.BaseUtil.VarToDecimal(tempRow["couponPrice"]),
                                couponDiscountPrice = Quanerel.Core.BaseUtil.VarToDecimal(tempRow["couponDiscountPrice"]),
                                disamount = Quanerel.Core.BaseUtil.VarToDecimal(tempRow["disamount"]),
                                couponState = tempRow["couponState"].ToString(),
                                couponName = tempRow["couponName"].ToString(),
                                expireDate = Quanerel.Core.BaseUtil.VarToDate(tempRow["expireDate"]),
                                buyingDate = Quanerel.Core.BaseUtil.VarToDate(tempRow["buyingDate"]),
                                usingDate = Quanerel.Core.BaseUtil.VarToDate(tempRow["usingDate"]),
                                couponType = tempRow["couponType"].ToString(),
                                operid = tempRow["operid"].ToString(),
                                other2 = tempRow["other2"].ToString(),
                                couponNum = Quanerel.Core.BaseUtil.VarToInt(tempRow["couponNum"]),
                                couponAllCode = tempRow["couponAllCode"].ToString(),

                            });
                        }
                    }
                    //上传小店单需要的支付宝支付流信息
                    sql = String.Format(
@"select ZFBRetailEntry.* from ZFBRetailEntry where ZFBRetailEntry.sheetid='{0}' ", SqlValue(retailEntity.Id));
                    // The sql and dt variables are reused. Each lookup fully replaces the previous
                    // result before its rows are read.
                    dt = saleSQLBLL.Search(sql);
                    // This second lookup uses the same empty-list rule and copies the stored
                    // payment flow rows for the sheet field by field.
                    retailEntity.evtatixDetails = new List<CybeLix.ZFBRetailEntryEntity>();
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        foreach (System.Data.DataRow tempRow in dt.Rows)
                        {
                            // Only PayAmt is converted to a number. Every other column, including
                            // PayTime, is kept as text.
                            retailEntity.evtatixDetails.Add(new CybeLix.ZFBRetailEntryEntity()
                            {
                                BuyerLogonID = tempRow["BuyerLogonID"].ToString(),
                                FlowId = tempRow["FlowId"].ToString(),
                                FundBills = tempRow["FundBills"].ToString(),
                                OfflineTradeNo = tempRow["OfflineTradeNo"].ToString(),
                                OnlineTradeNo = tempRow["OnlineTradeNo"].ToString(),
                                PayAmt = Quanerel.Core.BaseUtil.VarToFloat(tempRow["PayAmt"]),
                                PayCompletedType = tempRow["PayCompletedType"].ToString(),
                                PayTime = tempRow["PayTime"].ToString(),
                                PayType = tempRow["PayType"].ToString(),
                                SheetId = tempRow["SheetId"].ToString(),
                                TradeNo = tempRow["TradeNo"].ToString(),
                                act_xddstore_id = tempRow["act_xddstore_id"].ToString(),
                                ack_type = tempRow["ack_type"].ToString(),
                                pay_scene = tempRow["pay_scene"].ToString(),
                                brand_code = tempRow["brand_code"].ToString()

                            });
                        }
                    }

                    //上传收呗支付流水
                    sql = String.Format(
@"select ShoubeiPay.* from ShoubeiPay where ShoubeiPay.sheetid='{0}' ", SqlValue(retailEntity.Id));
                    // The third lookup copies every stored row of this payment channel for the
                    // sheet, with all columns kept as text.
                    dt = saleSQLBLL.Search(sql);
                    retailEntity.ShoubeiPayList = new List<CybeLix.ShoubeiPayEntity>();
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        foreach (System.Data.DataRow tempRow in dt.Rows)
                        {
                            retailEntity.ShoubeiPayList.Add(new CybeLix.ShoubeiPayEntity()
                            {
                                SheetId = tempRow["SheetId"].ToString(),
                                pay_type = tempRow["pay_type"].ToString(),
                                mch_name = tempRow["mch_name"].ToString(),
                                shop_name = tempRow["shop_name"].ToString(),
                                shop_no = tempRow["shop_no"].ToString(),
                                mch_no = tempRow["mch_no"].ToString(),
                                pay_trace_no = tempRow["pay_trace_no"].ToString(),
                                pay_time = tempRow["pay_time"].ToString(),
                                total_amount = tempRow["total_amount"].ToString(),
                                end_time = tempRow["end_time"].ToString(),
                                td_trade_no = tempRow["td_trade_no"].ToString(),
                                trade_no = tempRow["trade_no"].ToString(),
                                qd_trade_no = tempRow["qd_trade_no"].ToString(),
                                attach = tempRow["attach"].ToString(),
                                receipt_amount = tempRow["receipt_amount"].ToString(),
                                sign = tempRow["sign"].ToString(),
                                user_id = tempRow["user_id"].ToString(),
                                trade_state = tempRow["trade_state"].ToString(),
                                refund_trace_no = tempRow["refund_trace_no"].ToString(),
                                refund_no = tempRow["refund_no"].ToString(),
                                qd_refund_no = tempRow["qd_refund_no"].ToString(),
                                type = tempRow["type"].ToString()

                            });
                        }
                    }

                    //上传银联支付流
                    sql = String.Format(
@"select UnionPay.* from UnionPay where UnionPay.sheetid='{0}' ", SqlValue(retailEntity.Id));
                    // The fourth lookup reads UnionPay transaction rows. Each column is copied as
                    // text, including amounts and times.
                    dt = saleSQLBLL.Search(sql);
                    retailEntity.UnionPayList = new List<CybeLix.UnionPayEntity>();
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        foreach (System.Data.DataRow tempRow in dt.Rows)
                        {
                            retailEntity.UnionPayList.Add(new CybeLix.UnionPayEntity()
                            {
                                sheetId = tempRow["sheetId"].ToString(),
                                outTradeNo = tempRow["outTradeNo"].ToString(),
                                signType = tempRow["signType"].ToString(),
                                txnType = tempRow["txnType"].ToString(),
                                txnAmt = tempRow["txnAmt"].ToString(),
                                merNo = tempRow["merNo"].ToString(),
                                posNo = tempRow["posNo"].ToString(),
                                payType = tempRow["payType"].ToString(),
                                orgTxnType = tempRow["orgTxnType"].ToString(),
                                invNo = tempRow["invNo"].ToString(),
                                sysTrace = tempRow["sysTrace"].ToString(),
                                txnTime = tempRow["txnTime"].ToString(),
                                authNo = tempRow["authNo"].ToString(),
                                rrn = tempRow["rrn"].ToString(),
                                bankCode = tempRow["bankCode"].ToString(),
                                mid = tempRow["mid"].ToString(),
                                tid = tempRow["tid"].ToString(),
                                tradeNo = tempRow["tradeNo"].ToString(),
                                rspStatus = tempRow["rspStatus"].ToString(),
                                rc = tempRow["rc"].ToString(),
                                rspText = tempRow["rspText"].ToString(),
                                pan = tempRow["pan"].ToString(),
                                promotion_amount = tempRow["promotion_amount"].ToString(),
                                real_amount = tempRow["real_amount"].ToString(),
                                memo = tempRow["memo"].ToString(),
                                orgTxnTime = tempRow["orgTxnTime"].ToString()
                            });
                        }
                    }
                    sql = String.Format(
@"select UnionPayRetailEntry.* from UnionPayRetailEntry where UnionPayRetailEntry.sheetid='{0}' ", SqlValue(retailEntity.Id));
                    // The fifth lookup reads the shorter UnionPay line records. These are kept in
                    // their own list, apart from the transaction rows above.
                    dt = saleSQLBLL.Search(sql);
                    retailEntity.UnionPayRetailList = new List<CybeLix.UnionPayRetailEntryEntity>();
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        foreach (System.Data.DataRow tempRow in dt.Rows)
                        {
                            retailEntity.UnionPayRetailList.Add(new CybeLix.UnionPayRetailEntryEntity()
                            {
                                SheetId = tempRow["SheetId"].ToString(),
                                OutTradeNo = tempRow["OutTradeNo"].ToString(),
                                PayAmt = tempRow["PayAmt"].ToString(),
                                BusinessId = tempRow["BusinessId"].ToString(),
                                ThirdPartyId = tempRow["ThirdPartyId"].ToString()
                            });
                        }
                    }

                    // Delivery and pickup details are copied only when the sheet has a customer
                    // record. Otherwise this method leaves RetailCustomer unassigned.
                    if (PosRetail.RetailCustomer != null)
                    {
                        retailEntity.RetailCustomer = new CybeLix.RetailCustomerEntity();
                        retailEntity.RetailCustomer.SheetId = PosRetail.Id;
                        retailEntity.RetailCustomer.Consignee = PosRetail.RetailCustomer.Consignee;
                        retailEntity.RetailCustomer.ConMobile = PosRetail.RetailCustomer.ConMobile;
                        retailEntity.RetailCustomer.ConAddr = PosRetail.RetailCustomer.ConAddr;
                        retailEntity.RetailCustomer.Taker = PosRetail.RetailCustomer.Taker;
                        retailEntity.RetailCustomer.TakerMobile = PosRetail.RetailCustomer.TakerMobile;
                        retailEntity.RetailCustomer.SendDate = PosRetail.RetailCustomer.SendDate;
                        retailEntity.RetailCustomer.TakeDate = PosRetail.RetailCustomer.TakeDate;
                        retailEntity.RetailCustomer.ConMemo = PosRetail.RetailCustomer.ConMemo;
                        retailEntity.RetailCustomer.TakeMemo = PosRetail.RetailCustomer.TakeMemo;
                    }
                    // Member cash flows are attached only when Retail_OpenYs is off. The same flag
                    // is sent as request.IsYS, so when it is on this list is left unassigned. A
                    // null VipCashFlowList also leaves it unassigned.
                    if (!User.Retail_OpenYs && VipCashFlowList != null)
                    {
                        retailEntity.VipCashFlowDetails = new List<CybeLix.VipCashFlowEntity>();
                        foreach (JalnoVo.VipCashFlow v in VipCashFlowList)
                        {
                            CybeLix.VipCashFlowEntity tempVipCashFlow = new CybeLix.VipCashFlowEntity();
                            tempVipCashFlow.VipId = v.VipId;
                            tempVipCashFlow.AcqtualAmt = v.AcqtualAmt;
                            tempVipCashFlow.PayAmt = v.PayAmt;
                            tempVipCashFlow.BalanceAmt = v.BalanceAmt;
                            tempVipCashFlow.Type = v.Type;
                            tempVipCashFlow.OperId = v.OperId;
                            tempVipCashFlow.OperDate = v.OperDate;
                            tempVipCashFlow.BranchId = v.BranchId;
                            tempVipCashFlow.Memo = v.Memo;
                            // Every cash flow row is tied to this sheet's id, whatever sheet the
                            // source row carried.
                            tempVipCashFlow.SheetId = PosRetail.Id;
                            tempVipCashFlow.ItemId = v.ItemId;
                            tempVipCashFlow.UseCounter = v.UseCounter;
                            retailEntity.VipCashFlowDetails.Add(tempVipCashFlow);
                        }
                    }

                    // A message summary is built only for a sale with a member id. Its own try
                    // block logs a failure and carries on, so the upload still goes ahead without
                    // SendWxMsg.
                    if (!string.IsNullOrEmpty(retailEntity.VipId))
                    {
                        //实时上传交易信息，生成交易的微信信息推送模版
                        try
                        {
                            // A member sale with no payment rows gets no message.
                            if (retailEntity.RetailPayDetails != null && retailEntity.RetailPayDetails.Count > 0)
                            {
                                JalnoVo.SendVipMessage sendVipMessage = new JalnoVo.SendVipMessage()
                                {
                                    branchname = User.posBranchName,
                                    orderid = retailEntity.Id,
                                    operid = retailEntity.OperId,
                                    opertime = Quanerel.Core.BaseUtil.VarToDate(retailEntity.OperDate).ToString("yyyyMMdd"),
                                    item = new List<JalnoVo.SendVipMessageItem>()
                                };
                                // Each detail line becomes one message item. The quantity is
                                // rounded by formatting it to three decimals and parsing it back,
                                // so 1.23456 becomes 1.235.
                                foreach (CybeLix.RetailEntryEntity entity in retailEntity.Details)
                                    sendVipMessage.item.Add(new JalnoVo.SendVipMessageItem()
                                    {
                                        itemno = entity.ItemId,
                                        itemname = entity.ItemName,
                                        qty = Quanerel.Core.BaseUtil.VarToFloat(entity.ActualQty.ToString("f3")),
                                        price = entity.ActualPrice,
                                        amout = entity.SubAmt
                                    });
                                // Sale amount is the paid subtotal plus the total markdown.
                                // Discount is the absolute markdown, and real amount is the paid
                                // subtotal. Each is converted with a precision argument of 2. For
                                // example, one line with original price 10, actual price 8,
                                // quantity 2 and SubAmt 16 gives markdown 4, so saleamount is 20,
                                // discountamt is 4 and realamt is 16.
                                sendVipMessage.saleamount = Quanerel.Core.BaseUtil.VarToFloat(retailEntity.Details.Sum(x => x.SubAmt) + retailEntity.Details.Sum(x => (x.OriginalPrice - x.ActualPrice) * x.ActualQty), 2);
                                sendVipMessage.discountamt = Quanerel.Core.BaseUtil.VarToFloat(Math.Abs(retailEntity.Details.Sum(x => (x.OriginalPrice - x.ActualPrice) * x.ActualQty)), 2);
                                sendVipMessage.realamt = Quanerel.Core.BaseUtil.VarToFloat(retailEntity.Details.Sum(x => x.SubAmt), 2);
                                sendVipMessage.pay = new List<JalnoVo.SendVipMessagePay>();
                                // Payments whose SellWay is D, compared case-insensitively, get
                                // the change suffix on their name and a negated amount. For
                                // example, a D row with PayAmt "5" is listed as -5, and other rows
                                // keep their sign.
                                foreach (CybeLix.RetailPayEntity retailPayEntity in retailEntity.RetailPayDetails)
                                    sendVipMessage.pay.Add(new JalnoVo.SendVipMessagePay()
                                    {
                                        payway = retailPayEntity.PayWay,
                                        payName = "D".Equals(retailPayEntity.SellWay, StringComparison.CurrentCultureIgnoreCase) ? retailPayEntity.PayWayName + "[找零]" : retailPayEntity.PayWayName,
                                        payamout = "D".Equals(retailPayEntity.SellWay, StringComparison.CurrentCultureIgnoreCase) ? -1 * Quanerel.Core.BaseUtil.VarToFloat(retailPayEntity.PayAmt, 2) : Quanerel.Core.BaseUtil.VarToFloat(retailPayEntity.PayAmt, 2)
                                    });
                                // The summary travels inside the uploaded entity as a JSON string,
                                // not as a separate call.
                                retailEntity.SendWxMsg = Newtonsoft.Json.JsonConvert.SerializeObject(sendVipMessage);
                            }
                        }
                        catch (Exception ex)
                        {
                            Share.Log(PosRetail.Id + "实时上传生成消息模版失败。" + ex.Message.ToString(), false);
                        }
                    }

                    // The service takes a list, but each call sends exactly one sheet.
                    List<CybeLix.RetailEntity> list = new List<CybeLix.RetailEntity>();
                    list.Add(retailEntity);
                    CybeLix.RetailClient retailClient = new CybeLix.RetailClient();
                    CybeLix.InsertRetailEntityRequest request = new CybeLix.InsertRetailEntityRequest();

                    request.list = list;
                    request.IsYS = User.Retail_OpenYs;
                    // Only a non-null, non-empty reply counts as success. Any other reply keeps
                    // Fail and leaves the local upload flag unchanged.
                    List<CybeLix.RetailEntity> listResult = retailClient.InsertRetailEntity(request);
                    if (listResult != null && listResult.Count() > 0)
                    {
                        // The local trans flag is reset only after the server accepts the sheet.
                        // It is reset through an agent built on the entity that was sent.
                        new PriroVex.Entity.RetailEntityAgent(list.First()).ResetUploadTransFlag();
                        retailUploadInfo.retailUploadStatu = ResultStatus.Success;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception text goes into the returned message and into the log in the same
                // form: sheet id, fixed text, then the exception message.
                retailUploadInfo.message = PosRetail.Id + "实时上传失败。" + ex.Message.ToString();
                retailUploadInfo.retailUploadStatu = ResultStatus.Err;
                Share.Log(PosRetail.Id + "实时上传失败。" + ex.Message.ToString(), false);
            }
            return retailUploadInfo;
        }
    }
    /// <summary>
    /// Result carrier returned by RetailExec. After a call, message is non-empty only when
    /// retailUploadStatu is Err.
    /// </summary>
    public class RetailUploadInfo
    {
        public ResultStatus retailUploadStatu { get; set; }
        public string message { set; get; }
    }
}
