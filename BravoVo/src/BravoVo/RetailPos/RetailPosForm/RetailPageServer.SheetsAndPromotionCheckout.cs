/*
 * Builds the retail sheets for goods returns, giveaways, exchanges and amount-only returns from
 * the item rows on screen, and runs the promotion passes that change those rows. Each sheet
 * builder stamps a new sheet id, type "RT", its own sell-way code, branch, operator, times and a
 * 32-character lowercase hex uniqueness string, then calls GetRetailEntry to turn every
 * ItemSellDetailEntry control in leftList1's panel into a numbered RetailEntry. CheckOutPromotion
 * runs a fixed sequence of promotion passes that edit those same controls in place, changing
 * prices, status and flags or splitting a row in two. It then raises any price left below its
 * minimum retail price. RetailExchange runs CheckOutPromotion and recomputes the list totals
 * before it reads the header amount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Data;
using DorraVik;
using VelleVel;
using JalnoVo;
using PelroTor;
using BravoVo.App_Code;
using BravoVo.UserControls.RetailPos;
using TalleNia_Controls;
using BravoVo.FuctionForm;
using System.Windows.Forms;
using Quanerel.Core;
using MiraRen;
using ZenveVia;
using BravoVo.Promotion;
namespace BravoVo.RetailPos.RetailPosForm
{
    public partial class RetailPageServer
    {
        #region 退货小票处理
        /// <summary>
        /// 退货单据组装
        /// </summary>
        /// <param name="PosRetail">PosRetail</param>
        public void RetailReturns(JalnoVo.Retail PosRetail)
        {
            // One timestamp feeds both BusinessDate and OperDate, so the two fields cannot fall on
            // different days if the call runs across midnight.
            DateTime time = DateTime.Now;

            //Id
            PosRetail.Id = SheetIdInfo.getNewSheetId();
            //单据类型-零售退单
            PosRetail.Type = "RT";
            //原单据单号
            PosRetail.VoucherId = ReturnRetail.sheetId;
            //销售方式-先销售后开票
            PosRetail.SellWay = "B";
            //单据产生门店  门店退貨
            PosRetail.BranchId = User.posStorageId;
            //实际成交金额-退货的结算简直为负。调整为：退货商品金额
            PosRetail.Amount = -System.Math.Abs(retailPageBase.retailLogo1.headerBalance1.SumPromotionPrice);
            //营业日期
            PosRetail.BusinessDate = time.ToString("yyyy-MM-dd");
            //会员编号
            if (retailPageBase.vipMain != null)
            {
                PosRetail.VipId = retailPageBase.vipMain.Id;
            }
            //收银员
            PosRetail.OperId = User.userId;
            //收银门店
            PosRetail.OperBranchId = User.oper.BranchId;
            //收银时间
            PosRetail.OperDate = time.ToString("yyyy-MM-dd HH:mm:ss");
            //备注
            PosRetail.Memo = retailPageBase.memoStr;
            //线上需要的唯一字符串
            PosRetail.UniquenessStr = Guid.NewGuid().ToString().Replace("-", "").ToLower();
            // Ties the return to the original sale by both its sheet id and its uniqueness string.
            PosRetail.VoucherUniquenessStr = ReturnRetail.UniquenessStr;
            //单据商品列表
            PosRetail.RetailEntryList = GetRetailEntry(PosRetail);
            if (PosRetail.RetailEntryList != null)
            {
                // Adds up the Ys discount still open on each built entry. GetRetailEntry has
                // already capped each entry's YsDiscountAmt at both the open discount and the
                // absolute line amount. For example, entries carrying 5 and 3 give 8.
                double YsDiscountAmt = PosRetail.RetailEntryList.Sum(s => s.YsDiscountAmt - s.YsDiscountReturnAmt);
                if (YsDiscountAmt > 0)
                {
                    // The pay line is booked with the negated amount, so an open discount of 8
                    // becomes a payment of -8 on the return.
                    RetailPay pay = GetYsYYPayWay(PosRetail.Id, PosRetail.SellWay, PosRetail.VipId, -1 * YsDiscountAmt);
                    // The pay list may still be null at this point, so it is created only when
                    // needed and existing pays are kept.
                    if (PosRetail.RetailPayList == null)
                    {
                        PosRetail.RetailPayList = new List<RetailPay>();
                    }
                    PosRetail.RetailPayList.Add(pay);
                }
            }

            RetailBLL rBll = new RetailBLL();
            // Looks up the original sheet only to copy its SheetSource. If that sheet is not
            // found, the source falls back to an empty string.
            JalnoVo.Retail rTail = rBll.GetRetail(ReturnRetail.sheetId);
            PosRetail.SheetSource = rTail != null ? rTail.SheetSource : string.Empty;
        }
        #endregion

        #region 赠品小票处理
        /// <summary>
        /// 赠品单据组装
        /// </summary>
        /// <param name="PosRetail">PosRetail</param>
        public void RetailGive(JalnoVo.Retail PosRetail)
        {
            // Counts rows by PickUpType "1", "2" and "3". Cast requires every control in the panel
            // to be an ItemSellDetailEntry, otherwise it throws.
            int pickupNum = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.PickUpType == "1").Count();//自取
            int curPickupNum = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.PickUpType == "2").Count();//门店自提
            int deliveryNum = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.PickUpType == "3").Count();//配送             
            RetailCustomerForm rCustomerForm = null;
            // Picks the customer form mode. "2" is used when type "1" rows are mixed with "2" or
            // "3" rows, "0" when only type "1" rows exist, and "1" when only "2" or "3" rows
            // exist. When no row has any of these types, no dialog is shown.
            if ((pickupNum > 0) && ((curPickupNum > 0) || (deliveryNum > 0)))
            {
                rCustomerForm = new RetailCustomerForm("2", retailPageBase.vipMain, retailPageBase.rCustomer);
            }
            else
            {
                if (pickupNum > 0)
                {
                    rCustomerForm = new RetailCustomerForm("0", retailPageBase.vipMain, retailPageBase.rCustomer);
                }
                else if (curPickupNum > 0 || deliveryNum > 0)
                {
                    rCustomerForm = new RetailCustomerForm("1", retailPageBase.vipMain, retailPageBase.rCustomer);
                }
            }

            if (rCustomerForm != null)
            {
                // The dialog is modal. Its customer is written back to retailPageBase.rCustomer,
                // so the next form opens prefilled with it. The sheet's RetailCustomer is set only
                // when a dialog was shown.
                rCustomerForm.ShowDialog();
                retailPageBase.rCustomer = rCustomerForm.rCustomer;
                PosRetail.RetailCustomer = retailPageBase.rCustomer;
            }

            DateTime time = DateTime.Now;

            //Id
            PosRetail.Id = SheetIdInfo.getNewSheetId();
            //单据类型-零售退单
            PosRetail.Type = "RT";
            //销售门店
            PosRetail.BranchId = User.posStorageId;
            //销售方式-先销后取
            PosRetail.SellWay = "C";
            //实际成交金额
            PosRetail.Amount = retailPageBase.retailLogo1.headerBalance1.SumPromotionPrice;
            //营业日期
            PosRetail.BusinessDate = time.ToString("yyyy-MM-dd");
            //会员编号
            if (retailPageBase.vipMain != null)
            {
                PosRetail.VipId = retailPageBase.vipMain.Id;
            }
            //收银员
            PosRetail.OperId = User.userId;
            //收银门店
            PosRetail.OperBranchId = User.oper.BranchId;
            //收银时间
            PosRetail.OperDate = time.ToString("yyyy-MM-dd HH:mm:ss");
            //备注
            PosRetail.Memo = retailPageBase.memoStr;
            //线上需要的唯一字符串
            PosRetail.UniquenessStr = Guid.NewGuid().ToString().Replace("-", "").ToLower();
            //单据商品列表
            PosRetail.RetailEntryList = GetRetailEntry(PosRetail, "1");
        }
        #endregion

        #region 换购小票处理
        /// <summary>
        /// 换购单据组装
        /// </summary>
        /// <param name="PosRetail">PosRetail</param>
        public void RetailExchange(JalnoVo.Retail PosRetail)
        {
            // An exchange needs at least one row with positive quantity for the goods taken. The
            // next check needs at least one row with negative quantity for the goods given back.
            if (leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.ItemQuantity > 0).Sum(a => a.ItemQuantity) <= 0)
            {
                throw new ExceptionInfo("请选择需要换购商品。");
            }

            // The sum of the negative quantities is zero only when no negative row exists, so the
            // absolute value is zero exactly in that case.
            if (System.Math.Abs(leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.ItemQuantity < 0).Sum(a => a.ItemQuantity)) <= 0)
            {
                throw new ExceptionInfo("请选择需要退货商品。");
            }
            // Order matters here. The promotion pass changes row prices, and SumItemListAmt runs
            // after it and before Amount is read from the header.
            CheckOutPromotion();
            leftList1.SumItemListAmt();

            DateTime time = DateTime.Now;

            //Id
            PosRetail.Id = SheetIdInfo.getNewSheetId();
            //原单据单号
            PosRetail.VoucherId = ExchangeItems.sheetId;
            //单据类型-零售换单
            PosRetail.Type = "RT";
            //销售门店
            PosRetail.BranchId = User.posStorageId;
            //销售方式-先销售后开票
            PosRetail.SellWay = "A";
            //实际成交金额
            PosRetail.Amount = retailPageBase.retailLogo1.headerBalance1.SumPromotionPrice;
            //营业日期
            PosRetail.BusinessDate = time.ToString("yyyy-MM-dd");
            //会员编号
            if (retailPageBase.vipMain != null)
            {
                PosRetail.VipId = retailPageBase.vipMain.Id;
            }
            //收银员
            PosRetail.OperId = User.userId;
            //收银门店
            PosRetail.OperBranchId = User.oper.BranchId;
            //收银时间
            PosRetail.OperDate = time.ToString("yyyy-MM-dd HH:mm:ss");
            //备注
            PosRetail.Memo = retailPageBase.memoStr;
            //线上需要的唯一字符串
            PosRetail.UniquenessStr = Guid.NewGuid().ToString().Replace("-", "").ToLower();
            //单据商品列表
            PosRetail.RetailEntryList = GetRetailEntry(PosRetail);
        }
        #endregion
        #region 金额退货处理
        /// <summary>
        /// Builds a return of money only, not tied to scanned goods. The original sheet and the
        /// amount come from ReturnAmtForm.
        /// </summary>
        public void RetailReturnOrder(JalnoVo.Retail PosRetail)
        {
            DateTime time = DateTime.Now;

            //Id
            PosRetail.Id = SheetIdInfo.getNewSheetId();
            //单据类型-零售退单
            PosRetail.Type = "RT";
            //原单据单号
            PosRetail.VoucherId = ReturnAmtForm.VoucherId;
            //单据产生门店
            PosRetail.BranchId = User.posStorageId;
            //销售方式-先销售后开票
            PosRetail.SellWay = "F";
            //实际成交金额
            PosRetail.Amount = System.Math.Abs(BaseUtil.VarToFloat(ReturnAmtForm.ReturnOrderAmt)) * -1;
            //营业日期
            PosRetail.BusinessDate = time.ToString("yyyy-MM-dd");
            //会员编号
            if (retailPageBase.vipMain != null)
            {
                PosRetail.VipId = retailPageBase.vipMain.Id;
            }
            //收银员
            PosRetail.OperId = User.userId;
            //收银门店
            PosRetail.OperBranchId = User.oper.BranchId;
            //收银时间
            PosRetail.OperDate = time.ToString("yyyy-MM-dd HH:mm:ss");
            //备注
            PosRetail.Memo = retailPageBase.memoStr;
            //线上需要的唯一字符串
            PosRetail.UniquenessStr = Guid.NewGuid().ToString().Replace("-", "").ToLower();
            //单据商品列表
            PosRetail.RetailEntryList = GetRetailEntry(PosRetail);
        }
        #endregion

        #region 处理单据明细
        /// <summary>
        /// 处理单据明细
        /// </summary>
        /// <returns></returns>
        public List<RetailEntry> GetRetailEntry(JalnoVo.Retail retail, string promotionFlag = "0")
        {
            // Produces one entry per row control in panel order, numbered from 1. An empty panel
            // yields an empty list, never null.
            List<RetailEntry> retailEntryList = new List<RetailEntry>();

            int sequence = 1;
            foreach (ItemSellDetailEntry item in leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>())
            {
                // Only a non-empty flag other than "0" overrides the row's own PromotionFlag. The
                // override is written to the row control itself, not just to the entry.
                if (!string.IsNullOrEmpty(promotionFlag) && promotionFlag != "0")
                {
                    item.PromotionFlag = promotionFlag;
                }

                RetailEntry retailEntry = new RetailEntry();
                retailEntry.SheetId = retail.Id;
                retailEntry.Sequence = sequence;
                retailEntry.ItemId = item.ItemId;
                retailEntry.ItemClsId = item.ItemClsId;
                retailEntry.BarCode = item.ItemBarcode;
                retailEntry.ItemName = item.ItemName;
                retailEntry.ActualQty = item.ItemQuantity;
                retailEntry.PrintActualQty = item.ItemQuantity.ToString();
                retailEntry.OriginalPrice = item.RetailPrice;
                if (item.ItemPriceStatus == ItemElePriceStatus.I)
                {
                    retailEntry.OriginalPrice = item.OriginalPrice;
                }
                retailEntry.ActualPrice = item.ItemSellprice;
                retailEntry.SubAmt = item.ItemPriceSum;
                retailEntry.AssistantId = item.ItemAssisentId;
                retailEntry.AssistantName = item.labAssisent.Text;
                retailEntry.ItemBrandId = item.ItemBrandId;
                retailEntry.PromotionSheet = item.PromotionHidden;
                retailEntry.AllPromotionSheet = item.AllPromotionSheet;
                retailEntry.PromotionModel = item.PromotionModel;
                retailEntry.InvoiceFlag = "0";
                retailEntry.IsFresh = item.IsFresh;
                retailEntry.ValuationFlag = item.ValuationFlag;
                retailEntry.UnitFactor = item.UnitFactor;
                retailEntry.IsItemBarcodeUnit = item.IsItemBarodeUnit;
                retailEntry.UnitName = item.UnitName;
                // Caps the Ys discount at what is still open, YsDiscountAmt minus
                // YsDiscountReturnAmt, and at the absolute line amount. For example, with a
                // discount of 10 and 4 already returned, 6 is open. A line of -5 then carries 5, a
                // line of -20 carries 6, and a row whose returned amount has reached the discount
                // carries 0.
                if (item.YsDiscountReturnAmt < item.YsDiscountAmt)
                {
                    if (System.Math.Abs(retailEntry.SubAmt) < item.YsDiscountAmt - item.YsDiscountReturnAmt)
                    {
                        retailEntry.YsDiscountAmt = System.Math.Abs(retailEntry.SubAmt);
                    }
                    else
                    {
                        retailEntry.YsDiscountAmt = item.YsDiscountAmt - item.YsDiscountReturnAmt;
                    }
                }
                else
                {
                    retailEntry.YsDiscountAmt = 0;
                }
                retailEntry.YsCashGiftNo = item.YsCashGiftNo;
                retailEntry.IsPrefProduct = item.IsPrefProduct;
                string PickUpType = item.PickUpType;
                // When no delivery branch is configured, pickup type "2" is written as "3" on the
                // entry only; the row control keeps "2".
                if (string.IsNullOrEmpty(User.deliveryBranchId) && PickUpType == "2")
                {
                    PickUpType = "3";
                }
                retailEntry.PickUpType = PickUpType;
                retailEntry.ParentId = item.ParentId;
                // Points follow the sign of the quantity, so a row of -2 units with 30 promotion
                // points records -30.
                int integralDirection = 1;
                if (retailEntry.ActualQty < 0)
                {
                    integralDirection = -1;
                }
                retailEntry.Integral = item.PromotionIntegral * integralDirection;
                retailEntry.PromotionFlag = item.PromotionFlag;
                retailEntry.DeliveryBranchId = item.DeliveryBranchId;
                retailEntry.GiftNo = item.GiftNo;
                retailEntry.PosPrintFlag = item.PosPrintFlag;
                // Rows that come from an online gift item get a fixed memo in place of their own.
                if (item.IsOnlineGiftItem == "1")
                {
                    retailEntry.Memo = "线上商品券";
                }
                else
                {
                    retailEntry.Memo = item.Memo;
                }
                retailEntry.CommisionOper = item.CommisionOper;
                retailEntry.VoucherSequence = item.VoucherSequence;
                retailEntry.IsFreshDiscountCode = item.IsFreshDiscountCode;
                retailEntry.DiscountCode = item.DiscountCode;
                retailEntry.DiscountItemId = item.DiscountItemId;
                retailEntry.DiscountItemClsId = item.DiscountItemClsId;
                retailEntry.ItemGuid = item.ItemGuid;
                retailEntryList.Add(retailEntry);
                sequence++;
            }
            return retailEntryList;
        }
        #endregion
        #region 添加促销商品
        /// <summary>
        /// 检验单据是否满足促销条件
        /// </summary>
        protected void CheckOutPromotion()
        {
            // The passes below run in a fixed order, and each one works on the rows as the earlier
            // passes left them. Moving a pass therefore changes which promotions apply.
            Share.DebugLog("开始检查促销", true);
            // When the auto combine/split setting is "1", NoCombine is cleared to "0" before any
            // pass runs.
            if (BufferList.GetSysSettingById("System_Auto_CombineSplit").Value == "1")
            {
                NoCombine = "0";
            }
            // These shared flags are set fresh at the start of every run, before any pass reads
            // them.
            IsGiveawayStock = true;
            // AllowPresenter is true only when the presenter setting is exactly "1".
            AllowPresenter = BufferList.GetSysSettingById("Retail_Presenter_option").Value.Equals("1");
            IsContinuePromtion = true;
            BuyFullAndPresent();            //买n赠送m
            CombinationPromotion(); //组合促销          
            ClsFullCounDiscount();  //一类满折（0）
            BrandFullDiscount();    //品牌满折（1）
            CategoryFullDiscount(); //全部商品满折（2）
            FullDiscount();         //指定商品满折（3）
            ItemCountFavorable();   //指定商品数量优惠（4）
            BrandCountFavorable();  //品牌数量优惠（5）
            ClsCountFavorable();    //一类商品数量优惠（6）
            AllCountFavorable();    //满件优惠（7）
            DestineItemFavorable(); //指定商品折扣（8）
            BrandFavorable();       //品牌折扣（9）
            CategoryFavorable();    //类别折扣（10）
            AllFavorable();         //满额优惠（11）
            ItemByGroup();
            //支付小票没有优惠送赠品，换购
            if (!BufferList.IsPayEvtatixBarcode || string.IsNullOrEmpty(BufferList.PayEvtatixBarcode))
            {
                if (IsContinuePromtion)
                {
                    DestineItemGift(); //指定商品赠送           
                    BrandGift();//品牌赠送           
                    CategoryGift(); //类别赠送           
                    ClsFullGift();          //一类满额赠送          
                    AllGift();              //满额赠送
                    ItemGift();             //指定商品满额赠送减免
                    if (IsHasPresentItemPromtion)
                    {
                        IsGiveawayStock = true;
                    }
                    DestineItemtrade();  //指定商品换购
                    Brandtrade(); //品牌换购
                    Categorytrade(); //类别换购
                    Alltrade(); //满额换购
                    ClsFulltrade(); //一类满额换购
                }
            }

            foreach (ItemSellDetailEntry item in leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().ToList())
            {
                if ((item.MinRetailPrice > item.ItemSellprice) && (item.MinRetailPrice > 0) &&
                    (item.ItemPriceStatus != ItemElePriceStatus.D) &&
                    (item.ItemPriceStatus != ItemElePriceStatus.G) &&
                    (item.ItemPriceStatus != ItemElePriceStatus.H) &&
                    (item.ItemPriceStatus != ItemElePriceStatus.I) &&
                    (item.ItemPriceStatus != ItemElePriceStatus.L))
                {
                    item.ItemSellprice = item.MinRetailPrice;
                }
            }
            Share.DebugLog("检查促销完成", true);
        }
        /// <summary>
        /// 判断单据满足买N赠送M
        /// </summary> 
        private void BuyFullAndPresent()
        {
            Share.DebugLog("买N赠送M促销 开始计算", true);
            string promotionType = string.Empty;
            // The member's class mode id is the key for member-only promotions; without one, the
            // key stays empty.
            Vip vip = retailPageBase.vipMain;
            if ((vip != null) && (vip.VipClsMode != null))
            {
                promotionType = vip.VipClsMode.Id;
            }
            // The cached promotion list is reloaded whenever its load date is not today's date.
            if (PromotionCommon.PromotionDate != DateTime.Today.ToString("yyyy-MM-dd"))
            {
                PromotionCommon.LoadPromotionList();
            }

            if ((PromotionCommon.PromotionList != null) && (PromotionCommon.PromotionList.Count > 0))
            {
                // The time window is checked by comparing "HHmm" strings, with both ends included.
                // A 0900 to 1800 promotion applies at 1230. This works only for zero-padded
                // four-digit times.
                string nowTime = DateTime.Now.ToString("HHmm");

                List<PromotionM> promotions = new List<PromotionM>();
                // Promotions are handled grouped by PromotionFun and, within a group, with the
                // most recently approved first.
                promotions.AddRange((from o in PromotionCommon.PromotionList
                                     where (String.Compare(o.BeginTime, nowTime, true) <= 0) && (!(String.Compare(o.EndTime, nowTime, true) < 0))
                                     orderby (o.PromotionFun) ascending, o.ApproveDate descending
                                     select o).ToArray());

                for (int i = 0; i < promotions.Count; i++)
                {
                    PromotionM pro = promotions[i];
                    //filter
                    if (((BaseUtil.IsEmpty(promotionType)) && (pro.PromotionFlag != 1)) ||
                         ((!BaseUtil.IsEmpty(promotionType)) &&
                          ((pro.PromotionFlag == 0) || ((pro.PromotionFlag == 1) && (pro.VipClsId.Contains("," + promotionType + ",")))))
                        )
                    {
                        List<ItemSellDetailEntry> ItemList = null;
                        // Every case takes only rows with positive quantity whose status is not L
                        // or J. J marks rows already given free, so they are never counted twice.
                        // A row also needs PromotionAmtFlag set on the promotion or status M.
                        // Unknown PromotionFun values give an empty list, which the calculation
                        // ignores.
                        switch (pro.PromotionFun)
                        {
                            //用商品Id+条码匹配
                            case 57:
                                ItemList = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(t => ((t.ItemQuantity > 0) &&
                                    ((pro.PromotionAmtFlag) || (t.ItemPriceStatus == ItemElePriceStatus.M)) &&
                                    (t.ItemPriceStatus != ItemElePriceStatus.L) &&
                                    (t.ItemPriceStatus != ItemElePriceStatus.J) &&
                                    (pro.Details.Exists(p => p.Id.Equals(t.ItemId) && p.BarCode.Equals(t.ItemBarcode))))).ToList();
                                break;
                            //用商品品牌+是否指定商品匹配
                            case 58:
                                ItemList = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(t => ((t.ItemQuantity > 0) &&
                                   ((pro.PromotionAmtFlag) || (t.ItemPriceStatus == ItemElePriceStatus.M)) &&
                                   (t.ItemPriceStatus != ItemElePriceStatus.L) &&
                                   (t.ItemPriceStatus != ItemElePriceStatus.J) &&
                                   (pro.Details.Exists(p => p.ItemBrandId.Equals(t.ItemBrandId))) &&
                                   (!(pro.PromotionOutsideItem.Exists(o => o.Id.Equals(t.ItemId) && o.BarCode.Equals(t.ItemBarcode)))))).ToList();
                                break;
                            //用商品二级类别+是否指定商品匹配
                            case 59:
                                ItemList = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(t => ((t.ItemQuantity > 0) &&
                                   ((pro.PromotionAmtFlag) || (t.ItemPriceStatus == ItemElePriceStatus.M)) &&
                                   (t.ItemPriceStatus != ItemElePriceStatus.L) &&
                                   (t.ItemPriceStatus != ItemElePriceStatus.J) &&
                                   (pro.Details.Exists(p => ("," + p.ItemClsId).Contains("," + t.ItemClsId))) &&
                                   (!(pro.PromotionOutsideItem.Exists(o => o.Id.Equals(t.ItemId) && o.BarCode.Equals(t.ItemBarcode)))))).ToList();
                                break;
                            //只匹配是否指定商品，不需要匹配类别品牌
                            case 60:
                                ItemList = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(t => ((t.ItemQuantity > 0) &&
                                   ((pro.PromotionAmtFlag) || (t.ItemPriceStatus == ItemElePriceStatus.M)) &&
                                   (t.ItemPriceStatus != ItemElePriceStatus.L) &&
                                   (t.ItemPriceStatus != ItemElePriceStatus.J) &&
                                   (!(pro.PromotionOutsideItem.Exists(o => o.Id.Equals(t.ItemId) && o.BarCode.Equals(t.ItemBarcode)))))).ToList();
                                break;
                            default:
                                ItemList = new List<ItemSellDetailEntry>();
                                break;
                        }
                        BuyFullAndPresentCalc(ItemList, pro);
                    }
                }
            }
            Share.DebugLog("买N赠送M促销 结束计算", true);
        }

        /// <summary>
        /// 计算买N赠送M
        /// </summary>
        /// <param name="ItemList"></param>
        /// <param name="pro"></param>
        private void BuyFullAndPresentCalc(List<ItemSellDetailEntry> ItemList, PromotionM pro)
        {
            // Nothing is given free without a positive buy threshold, a positive free count and at
            // least one candidate row.
            if ((pro.BuyFullNum <= 0) || (pro.PresentChooseNum <= 0) || (ItemList == null) || (ItemList.Count == 0))
            {
                return;
            }
            decimal SumQty = 0;
            foreach (ItemSellDetailEntry e in ItemList)
            {
                // A weighed row (ValuationFlag "1") counts as one unit and is ranked by its line
                // total. Other rows count by quantity and are ranked by unit price.
                e.PresentQty = "1" == e.ValuationFlag ? 1 : BaseUtil.VarToDecimal(e.ItemQuantity);
                e.PresentSort = "1" == e.ValuationFlag ? e.ItemPriceSum : e.ItemSellprice;
                SumQty += e.PresentQty;
            }

            if (SumQty >= pro.BuyFullNum)
            {
                decimal PersentQty = pro.PresentChooseNum;
                // With MultiplicateFlag set, the free count repeats once per full threshold.
                // Buying 7 units of a "buy 3, get 1" promotion gives floor(7/3) * 1 = 2 free
                // units; without the flag it gives 1.
                if (pro.MultiplicateFlag)
                {
                    PersentQty = System.Math.Floor(SumQty / pro.BuyFullNum) * PersentQty;
                }
                // The cheapest rows are made free first. On equal rank, a row whose quantity
                // exactly equals the remaining free count comes first, then smaller rows.
                foreach (ItemSellDetailEntry e in ItemList.OrderBy(o => o.PresentSort).ThenBy(o => (PersentQty == o.PresentQty) ? 0 : 1).ThenBy(o => o.PresentQty))
                {
                    // A row that fits within the remaining free count becomes free as a whole. Its
                    // price and total are set to zero, its status to J and it is tagged with the
                    // promotion id.
                    if (PersentQty >= e.PresentQty)
                    {
                        //赠送数量小于商品数量，将商品赠送金额设为0
                        e.ItemSellprice = 0;
                        e.ItemPriceSum = 0;
                        e.ItemPriceStatus = ItemElePriceStatus.J;
                        e.PromotionFlag = "1";
                        e.PromotionHidden = pro.Id;
                        e.AllPromotionSheet = pro.Id;
                        PersentQty = PersentQty - e.PresentQty;
                        Share.DebugLog(string.Format("计算赠送商品 {0}#{1}， 赠送数量：{2}， 赠送份数：{3}", e.ItemId, e.ItemBarcode, e.ItemQuantity, e.PresentQty), true);
                    }
                    else
                    {
                        //赠送份数小于商品份数，将商品拆分                        
                        e.ItemQuantity = System.Math.Round((e.ItemQuantity - (double)PersentQty), 3);
                        e.ItemPriceSum = e.ItemSellprice * e.ItemQuantity;
                        // 拆分商品
                        Item item = e.GetItemInfo();
                        ItemSellDetailEntry select = leftList1.AddItem(item, "销售", true);
                        select.ItemQuantity = (double)PersentQty;
                        select.ItemSellprice = 0;
                        select.ItemPriceSum = 0;
                        select.ItemPriceStatus = ItemElePriceStatus.J;
                        select.PromotionFlag = "1";
                        select.PromotionHidden = pro.Id;
                        select.AllPromotionSheet = pro.Id;
                        Share.DebugLog(string.Format("拆分赠送商品 {0}#{1}， 赠送份数：{2}", item.Id, item.BarCode, PersentQty), true);
                        PersentQty = 0;
                    }
                    // The loop stops as soon as the free count is used up.
                    if (PersentQty == 0)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 组合促销
        /// </summary>
        public void CombinationPromotion()
        {
            //Filter
            string promotionType = retailPageBase.vipMain == null ? "" : retailPageBase.vipMain.VipClsId;
            // A member's class mode id takes the place of the member's class id as the promotion
            // key.
            if (retailPageBase.vipMain != null && (retailPageBase.vipMain.VipClsMode != null))
            {
                promotionType = retailPageBase.vipMain.VipClsMode.Id;
            }
            // Fetches the combination promotion rows for this branch and member key. When a member
            // is present, the rows are first filtered for that member.
            DataTable dtPromotion = new PromotionBLL().CombinationFavorable(User.posBranchId, promotionType);

            if (dtPromotion != null && dtPromotion.Rows.Count > 0 && retailPageBase.vipMain != null)
            {
                FilterPromotionCanNotJoin(dtPromotion, retailPageBase.vipMain.Id);
            }
            // Stops when no rows are left, either before or after the member filter.
            if (dtPromotion == null || dtPromotion.Rows.Count == 0)
            {
                return;
            }

            // Builds one CombinationModel per distinct promotion Id, each starting with num set to
            // double.MaxValue, and hands them with the rows to GetCombinationSheet.
            List<CombinationModel> combinations = dtPromotion.AsEnumerable().GroupBy(t => t["Id"].ToString()).Select(m => new { sheetId = m.Key, num = int.MaxValue }).Select(n => new CombinationModel() { SheetId = n.sheetId, num = double.MaxValue }).ToList();
            GetCombinationSheet(combinations, dtPromotion);
        }
        #endregion
    }
}
