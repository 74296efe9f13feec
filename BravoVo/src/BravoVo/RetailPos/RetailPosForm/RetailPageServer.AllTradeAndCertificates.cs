/*
 * Works out the promotions the current sale in leftList1 qualifies for. Alltrade adds discounted
 * exchange items to the sale once a spending threshold is met. The other methods append gift
 * certificates to a Retail's PrintCertificateList under item, brand, category, whole-sale and
 * amount rules. Each method filters the sale lines, fetches matching promotion rows from
 * PromotionBLL and compares a total against each row's ShresholdAmt. A certificate count starts at
 * 1, becomes floor(total / threshold) when MultiplicateFlag is "1", and is capped by ProfitAmt.
 * The item, brand and category methods each keep a list of counted lines, so within one call a
 * sale line backs at most one of their promotions.
 */
using DorraVik;
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.UserControls.RetailPos;
using Quanerel.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using PelroTor;

namespace BravoVo.RetailPos.RetailPosForm
{
    public partial class RetailPageServer
    {
        /// <summary>
        /// 成交促销处理：达到设定金额后换购商品
        /// </summary>
        public void Alltrade()
        {
            #region 2022-06-08
            // Sale lines whose ItemPriceStatus is G, D, L or H are left out of the totals.
            // Exchange lines added further down are set to H, so they never raise the totals on a
            // later call.
            List<ItemSellDetailEntry> sellItemList = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>()
         .Where(a => a.ItemPriceStatus != ItemElePriceStatus.G
         && a.ItemPriceStatus != ItemElePriceStatus.D
         && a.ItemPriceStatus != ItemElePriceStatus.L
         && a.ItemPriceStatus != ItemElePriceStatus.H).ToList();
            double itemTotalAmt = BaseUtil.VarToFloat(sellItemList.Sum(a => a.ItemPriceSum), 3);
            // itemTotalAmt sums the amount of every counted line. itemTotalAmt1 sums only lines
            // whose PromotionFlag is "0". Lines added below get PromotionFlag "1", so they also
            // drop out of itemTotalAmt1.
            double itemTotalAmt1 = BaseUtil.VarToFloat(sellItemList.Where(a => a.PromotionFlag == "0").Sum(a => a.ItemPriceSum), 3);
            // Both totals are passed to the query, and each returned row is read for Id,
            // ShresholdAmt, PromotionAmtFlag and MultiplicateFlag.
            DataTable dtSheetId = new PromotionBLL().Alltrade(User.posBranchId, retailPageBase.vipMain, itemTotalAmt, itemTotalAmt1);
            IList<string> PromotionAmt = new List<string>();
            //可以成交促销活动
            foreach (DataRow dr in dtSheetId.Rows)
            {
                string posSheetId = dr["Id"].ToString();
                // The threshold becomes a two-decimal string and is used as a key. For example,
                // 100 and 100.004 both give "100.00", so only the first row in table order with
                // that threshold is processed.
                string posShresholdAmt = BaseUtil.VarToFloat(dr["ShresholdAmt"].ToString()).ToString("f2");
                //确保 相同设定金额的活动只执行一次
                if (!PromotionAmt.Contains(posShresholdAmt))
                {
                    PromotionAmt.Add(posShresholdAmt);
                    string promotionAmtFlag = BaseUtil.VarToStr(dr["PromotionAmtFlag"]);
                    string multiplicateFlag = BaseUtil.VarToStr(dr["MultiplicateFlag"]);
                    double dblNum = 1; //默认倍数1
                    // With MultiplicateFlag "1", the multiplier is floor(total / threshold). The
                    // total is the full amount when PromotionAmtFlag is "1", otherwise only the
                    // PromotionFlag "0" amount. Example: 350 against a threshold of 100 gives
                    // floor(3.5) = 3.
                    if (multiplicateFlag == "1")
                        dblNum = Math.Floor(promotionAmtFlag == "1" ? itemTotalAmt / BaseUtil.VarToFloat(posShresholdAmt) : itemTotalAmt1 / BaseUtil.VarToFloat(posShresholdAmt));
                    //验证库存数量是否满足
                    DataTable dt = ValidatePGItemStock(dr["Id"].ToString(), dblNum);
                    // An empty result means there is no stock for the offer, and no picker is
                    // shown for this promotion.
                    if (dt.Rows.Count > 0)
                    {
                        //强制只能还1个
                        if (dt.Rows[0]["MultiplicateFlag"].ToString() == "0")
                            dt = ValidatePGItemStock(dr["Id"].ToString(), 1);
                        ShowPGPick showPGPick = new ShowPGPick(dt);
                        showPGPick.PromotionNo = dr["Id"].ToString();
                        showPGPick.IsExchange = true;
                        // Items are added only when the dialog returns OK. Cancelling leaves the
                        // sale unchanged, but this threshold still counts as used for the rest of
                        // the loop.
                        if (showPGPick.ShowDialog() == DialogResult.OK)
                        {
                            List<PosReturnTable> posItems = showPGPick.PositemList;
                            ItemBLL bll = new ItemBLL();
                            foreach (PosReturnTable item in posItems)
                            {
                                // The item is reloaded by its Id for the current branch so that
                                // AddItem receives a full Item object.
                                Item item1 = bll.SelectItem(User.posBranchId, item.Id, "", true, "", "", false, false).First();
                                //按促销设置数量
                                if (item.IsItemBarcodeUnit)
                                {
                                    // For rows picked as a barcode unit, item1 is passed by ref to
                                    // ItemPackage together with that barcode before it is added.
                                    bll.ItemPackage(ref item1, item.Barcode, User.posBranchId);
                                }
                                // Both promotion sheet fields take the picked row's
                                // ItemPromotionId.
                                item1.promotionsheet = item.ItemPromotionId;
                                item1.AllPromotionSheet = item.ItemPromotionId;
                                // AddItem sets its own values first. The lines after it then
                                // overwrite status, quantity, price and total, so this order must
                                // be kept.
                                ItemSellDetailEntry itemSellDetailEntry = leftList1.AddItem(item1, "销售", true);
                                itemSellDetailEntry.ItemPriceStatus = ItemElePriceStatus.H;
                                itemSellDetailEntry.ItemQuantity = item.ItemQty;
                                itemSellDetailEntry.ItemSellprice = item.PromotionPrice;
                                // The line total is recomputed from the promotion price. Example:
                                // 2 × 9.90 = 19.80.
                                itemSellDetailEntry.ItemPriceSum = itemSellDetailEntry.ItemQuantity * itemSellDetailEntry.ItemSellprice;
                                itemSellDetailEntry.PromotionFlag = "1";
                                // PromotionHidden keeps the promotion Id that granted this
                                // exchange line.
                                itemSellDetailEntry.PromotionHidden = posSheetId;
                            }
                            // The list total is recalculated once per accepted dialog, after all
                            // picked items are added.
                            leftList1.SumItemListAmt();
                        }
                    }
                }
            }
            #endregion
        }
        /// <summary>
        /// Counts item-based certificates. A promotion's threshold is compared with the summed
        /// quantity, not the amount, of sale lines matching its ItemId and Barcode rows. The guard
        /// on the next line is true when Retail_OpenYs is off or no member is set.
        /// </summary>
        public void CountItemCertificate(Retail PosRetail)
        {
            if (!User.Retail_OpenYs || (User.Retail_OpenYs && retailPageBase.vipMain == null))
            {
                DataTable dtCount = new PromotionBLL().CountItemCertificate(User.posBranchId, retailPageBase.vipMain);
                List<string> sheetIdList = new List<string>();
                foreach (DataRow dr in dtCount.Rows)
                {
                    // Collects the distinct promotion Ids in the order they first appear. The
                    // table holds one row per item of each promotion.
                    if (!sheetIdList.Contains(dr["Id"].ToString()))
                    {
                        sheetIdList.Add(dr["Id"].ToString());
                    }
                }
                //所有参与促销商品清单
                List<ItemSellDetailEntry> deatailList = new List<ItemSellDetailEntry>();
                foreach (string sheetId in sheetIdList)
                {
                    double itemTotalAmt = 0;
                    // Single quotes in the Id are doubled so that the DataTable.Select filter
                    // stays a valid expression.
                    DataRow[] promotionDrs = dtCount.Select(" Id='" + sheetId.Replace("'", "''") + "' ");
                    int posNum = 1;
                    string posSheetId = promotionDrs[0]["Id"].ToString();
                    double posShresholdAmt = BaseUtil.VarToFloat(promotionDrs[0]["ShresholdAmt"]);
                    string pFlag = BaseUtil.VarToStr(promotionDrs[0]["PromotionAmtFlag"]);
                    string multiplicateFlag = BaseUtil.VarToStr(promotionDrs[0]["MultiplicateFlag"]);
                    // ProfitAmt is read as the maximum number of certificates this promotion can
                    // give.
                    int certificateHit = BaseUtil.VarToInt(promotionDrs[0]["ProfitAmt"]);
                    List<ItemSellDetailEntry> thisDetailList = new List<ItemSellDetailEntry>();
                    JalnoVo.PromotionCertificate posCertificate = new PromotionCertificate();
                    foreach (DataRow item in promotionDrs)
                    {
                        // ItemId and Barcode pairs already claimed by an earlier promotion are
                        // skipped. A line therefore counts toward at most one item promotion.
                        if (deatailList.Cast<ItemSellDetailEntry>().Where(a => a.ItemId == item["ItemId"].ToString() && a.ItemBarcode == item["Barcode"].ToString()).ToList().Count <= 0)
                        {
                            #region 新逻辑
                            List<ItemSellDetailEntry> tempList = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>()
                          .Where(
                          a => a.ItemId == item["ItemId"].ToString() &&
                          a.ItemBarcode == item["Barcode"].ToString() &&
                          a.ItemPriceStatus != ItemElePriceStatus.D &&
                          a.ItemPriceStatus != ItemElePriceStatus.L &&
                          a.ItemPriceStatus != ItemElePriceStatus.G &&
                          a.ItemPriceStatus != ItemElePriceStatus.H &&
                          (pFlag == "1" || (pFlag == "0" && a.ItemPriceStatus == ItemElePriceStatus.A))).ToList();
                            // Quantities, not amounts, are summed. Example: lines of quantity 1
                            // and 2 give 3, which meets a threshold of 3.
                            double dblNum = BaseUtil.VarToFloat(tempList.Sum(a => a.ItemQuantity), 3);
                            if (dblNum > 0)
                            {
                                itemTotalAmt += dblNum;
                                thisDetailList.AddRange(tempList);
                            }
                            #endregion
                        }
                    }
                    // Lines are claimed only when the threshold is met. Lines of a promotion that
                    // falls short stay available for later promotions.
                    if (itemTotalAmt >= posShresholdAmt)
                    {
                        deatailList.AddRange(thisDetailList);
                        if (multiplicateFlag == "1")
                            posNum = BaseUtil.VarToInt(Math.Floor(itemTotalAmt / posShresholdAmt));
                        // Example: quantity 7 with threshold 2 and MultiplicateFlag "1" gives
                        // floor(3.5) = 3. A ProfitAmt of 2 cuts this to 2.
                        if (posNum > certificateHit)
                            posNum = certificateHit;
                        posCertificate.GiftCertificateSheetId = posSheetId;
                        posCertificate.GiftCertificateCount = posNum;
                        PosRetail.PrintCertificateList.Add(posCertificate);
                    }
                }
            }
        }
        /// <summary>
        /// Counts brand-based certificates from quantities, claiming lines in the same way as
        /// CountItemCertificate. Here lines are claimed per promotion row and are matched by brand.
        /// </summary>
        public void CountBrandCertificate(Retail PosRetail)
        {
            if (!User.Retail_OpenYs || (User.Retail_OpenYs && retailPageBase.vipMain == null))
            {
                DataTable dtCount = new PromotionBLL().CountBrandCertificate(User.posBranchId, retailPageBase.vipMain);
                List<ItemSellDetailEntry> deatailList = new List<ItemSellDetailEntry>();
                foreach (DataRow promotionDr in dtCount.Rows)
                {
                    JalnoVo.PromotionCertificate posCertificate = new PromotionCertificate();
                    //受政经营商品品牌范围
                    string WayStrList = promotionDr["PromotionWayStr"].ToString();
                    int posNum = 1;
                    string posSheetId = promotionDr["Id"].ToString();
                    double posShresholdAmt = BaseUtil.VarToFloat(promotionDr["ShresholdAmt"]);
                    string pFlag = BaseUtil.VarToStr(promotionDr["PromotionAmtFlag"]);
                    string multiplicateFlag = BaseUtil.VarToStr(promotionDr["MultiplicateFlag"]);
                    int certificateHit = BaseUtil.VarToInt(promotionDr["ProfitAmt"]);

                    List<ItemSellDetailEntry> sellItemList = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>()
                        .Where(a => a.ItemPriceStatus != ItemElePriceStatus.G &&
                        a.ItemPriceStatus != ItemElePriceStatus.D &&
                        a.ItemPriceStatus != ItemElePriceStatus.L &&
                        a.ItemPriceStatus != ItemElePriceStatus.H &&
                        (pFlag == "1" || (pFlag == "0" && a.ItemPriceStatus == ItemElePriceStatus.A)) &&
                        WayStrList.Contains("," + a.ItemBrandId + ",")).ToList();
                    // Lines claimed by an earlier brand promotion are removed by ItemGuid before
                    // totalling.
                    foreach (ItemSellDetailEntry item in deatailList)
                    {
                        sellItemList = sellItemList.Where(a => a.ItemGuid != item.ItemGuid).ToList();
                    }
                    double itemTotalAmt = BaseUtil.VarToFloat(sellItemList.Sum(a => a.ItemQuantity), 3);
                    if (itemTotalAmt >= posShresholdAmt)
                    {
                        // Only lines of a promotion that reaches its threshold are claimed.
                        deatailList.AddRange(sellItemList);
                        if (multiplicateFlag == "1")
                            posNum = BaseUtil.VarToInt(Math.Floor(itemTotalAmt / posShresholdAmt));

                        // Unlike CountItemCertificate, a zero count is dropped here before the
                        // ProfitAmt cap is applied.
                        if (posNum > 0)
                        {
                            if (posNum > certificateHit)
                                posNum = certificateHit;
                            posCertificate.GiftCertificateSheetId = posSheetId;
                            posCertificate.GiftCertificateCount = posNum;
                            PosRetail.PrintCertificateList.Add(posCertificate);
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Counts category-based certificates. It follows the same steps as CountBrandCertificate,
        /// but lines are matched by category code.
        /// </summary>
        public void CountClsCertificate(Retail PosRetail)
        {
            if (!User.Retail_OpenYs || (User.Retail_OpenYs && retailPageBase.vipMain == null))
            {
                DataTable dtCount = new PromotionBLL().CountClsCertificate(User.posBranchId, retailPageBase.vipMain);
                List<ItemSellDetailEntry> deatailList = new List<ItemSellDetailEntry>();
                foreach (DataRow promotionDr in dtCount.Rows)
                {
                    JalnoVo.PromotionCertificate posCertificate = new PromotionCertificate();
                    // Splitting can leave empty entries. These are ignored by the x != "" test in
                    // the filter.
                    string[] WayStrList = promotionDr["PromotionWayStr"].ToString().Split(',');
                    int posNum = 1;
                    string posSheetId = promotionDr["Id"].ToString();
                    double posShresholdAmt = BaseUtil.VarToFloat(promotionDr["ShresholdAmt"]);
                    string pFlag = BaseUtil.VarToStr(promotionDr["PromotionAmtFlag"]);
                    string multiplicateFlag = BaseUtil.VarToStr(promotionDr["MultiplicateFlag"]);
                    int certificateHit = BaseUtil.VarToInt(promotionDr["ProfitAmt"]);

                    List<ItemSellDetailEntry> sellItemList = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>()
                        .Where(a => a.ItemPriceStatus != ItemElePriceStatus.G &&
                        a.ItemPriceStatus != ItemElePriceStatus.D &&
                        a.ItemPriceStatus != ItemElePriceStatus.L &&
                        a.ItemPriceStatus != ItemElePriceStatus.H &&
                        (pFlag == "1" || (pFlag == "0" && a.ItemPriceStatus == ItemElePriceStatus.A)) &&
                        WayStrList.Where(x => ("," + a.ItemClsId).Contains("," + x) && x != "").Count() > 0)
                        .ToList();
                    // Lines claimed by an earlier category promotion are removed by ItemGuid.
                    foreach (ItemSellDetailEntry item in deatailList)
                    {
                        sellItemList = sellItemList.Where(a => a.ItemGuid != item.ItemGuid).ToList();
                    }
                    double itemTotalAmt = BaseUtil.VarToFloat(sellItemList.Sum(a => a.ItemQuantity), 3);
                    if (itemTotalAmt >= posShresholdAmt)
                    {
                        deatailList.AddRange(sellItemList);
                        if (multiplicateFlag == "1")
                            posNum = BaseUtil.VarToInt(Math.Floor(itemTotalAmt / posShresholdAmt));
                        // A zero count adds no certificate. Otherwise the count is capped by
                        // ProfitAmt.
                        if (posNum > 0)
                        {
                            if (posNum > certificateHit)
                                posNum = certificateHit;

                            posCertificate.GiftCertificateSheetId = posSheetId;
                            posCertificate.GiftCertificateCount = posNum;
                            PosRetail.PrintCertificateList.Add(posCertificate);
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Counts whole-sale certificates from summed quantities, using the same threshold and
        /// multiplier rules as Alltrade. Instead of adding exchange items, it adds a certificate
        /// per threshold.
        /// </summary>
        public void CountAllCounttrade(Retail PosRetail)
        {
            if (!User.Retail_OpenYs || (User.Retail_OpenYs && retailPageBase.vipMain == null))
            {
                List<ItemSellDetailEntry> sellItemList = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>()
                    .Where(a => a.ItemPriceStatus != ItemElePriceStatus.G &&
                    a.ItemPriceStatus != ItemElePriceStatus.D &&
                    a.ItemPriceStatus != ItemElePriceStatus.L &&
                    a.ItemPriceStatus != ItemElePriceStatus.H).ToList();
                double itemTotalAmt = BaseUtil.VarToFloat(sellItemList.Sum(a => a.ItemQuantity), 3);
                // itemTotalAmt counts every remaining line. itemTotalAmt1 counts only lines whose
                // PromotionFlag is "0". PromotionAmtFlag picks which one is used.
                double itemTotalAmt1 = BaseUtil.VarToFloat(sellItemList.Where(a => a.PromotionFlag == "0").Sum(a => a.ItemQuantity), 3);
                IList<string> PromotionAmt = new List<string>();
                DataTable dtSheetId = new PromotionBLL().CountAllCounttrade(User.posBranchId, retailPageBase.vipMain, itemTotalAmt, itemTotalAmt1);
                foreach (DataRow dr in dtSheetId.Rows)
                {
                    JalnoVo.PromotionCertificate posCertificate = new PromotionCertificate();
                    string posSheetId = dr["Id"].ToString();
                    // As in Alltrade, promotions with the same two-decimal threshold are handled
                    // only once, with the first row winning.
                    string posShresholdAmt = BaseUtil.VarToFloat(dr["ShresholdAmt"].ToString()).ToString("f2");
                    //确保 相同设定金额的活动只执行一次
                    if (!PromotionAmt.Contains(posShresholdAmt))
                    {
                        PromotionAmt.Add(posShresholdAmt);

                        string promotionAmtFlag = BaseUtil.VarToStr(dr["PromotionAmtFlag"]);
                        string multiplicateFlag = BaseUtil.VarToStr(dr["MultiplicateFlag"]);
                        int certificateHit = BaseUtil.VarToInt(dr["ProfitAmt"]);
                        int posNum = 1;
                        if (multiplicateFlag == "1")
                            posNum = BaseUtil.VarToInt(Math.Floor(promotionAmtFlag == "1" ? itemTotalAmt / BaseUtil.VarToFloat(posShresholdAmt) : itemTotalAmt1 / BaseUtil.VarToFloat(posShresholdAmt)));
                        if (posNum > 0)
                        {
                            if (posNum > certificateHit)
                                posNum = certificateHit;

                            posCertificate.GiftCertificateSheetId = posSheetId;
                            posCertificate.GiftCertificateCount = posNum;
                            PosRetail.PrintCertificateList.Add(posCertificate);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds at most one certificate row for a single amount-based promotion, judged by the
        /// summed ItemPriceSum of saleItemList. It does not check Retail_OpenYs itself. Reassigning
        /// saleItemList only changes the local reference, never the caller's list.
        /// </summary>
        public void AmtAllCertificate(Retail PosRetail, List<ItemSellDetailEntry> saleItemList, PromotionModel promotion)
        {
            //条件
            DataTable dt0 = new PromotionBLL().GetAmtCertificateEntry(promotion.Id);
            //是否可参与
            saleItemList = saleItemList.Where(a =>
            a.ItemPriceStatus != ItemElePriceStatus.L &&
            (promotion.PromotionAmtFlag == "1" || (promotion.PromotionAmtFlag == "0" && a.ItemPriceStatus == ItemElePriceStatus.A))).ToList();
            // PromotionFun picks the filter. Any value other than 48, 49 or 50 leaves every
            // eligible line in.
            switch (promotion.PromotionFun)
            {
                case "48":
                    // Rows with an empty BrandId are dropped, so they cannot match lines that have
                    // no brand.
                    List<string> brandIds = dt0.AsEnumerable().Select(a => a.Field<string>("BrandId")).Where(a => !string.IsNullOrEmpty(a)).ToList();
                    saleItemList = saleItemList.Where(a => brandIds.Contains(a.ItemBrandId)).ToList();
                    break;
                case "49":
                    List<string> clsIds = dt0.AsEnumerable().Select(a => a.Field<string>("ItemClsId")).Where(a => !string.IsNullOrEmpty(a)).ToList();
                    // Category matching is by prefix. For example, condition "01" covers "0102".
                    saleItemList = saleItemList.Where(a => clsIds.Where(x => a.ItemClsId.StartsWith(x)).Count() > 0).ToList();
                    break;
                case "50":
                    // The eligible lines are kept in tempList, and saleItemList is rebuilt from
                    // only the listed items.
                    List<ItemSellDetailEntry> tempList = saleItemList;
                    saleItemList = new List<ItemSellDetailEntry>();
                    foreach (DataRow item in dt0.Rows)
                    {
                        string itemId = item["ItemId"].ToString();
                        string barcode = item["Barcode"].ToString();
                        // Every sold line per ItemId and Barcode is taken, so repeated
                        // lines of the same item each add their amount.
                        List<ItemSellDetailEntry> series = tempList.Where(x => x.ItemId == itemId && x.ItemBarcode == barcode && !saleItemList.Contains(x)).ToList();
                        saleItemList.AddRange(series);
                    }
                    break;
            }
            // Money is summed here, unlike the Count methods, which sum quantities.
            var salesMoney = saleItemList.Select(a => a.ItemPriceSum).Sum();
            double needSpendMoney = promotion.ShresholdAmt;
            // A threshold of zero or less gives no certificate and also avoids dividing by zero.
            if (needSpendMoney <= 0)
            {
                return;
            }
            // Example: a sale of 250 with threshold 100 gives floor(2.5) = 2. Anything below 100
            // gives 0 and returns.
            var posNum = Convert.ToInt32(Math.Floor(salesMoney / needSpendMoney));
            if (posNum <= 0)
            {
                return;
            }
            if (promotion.MultiplicateFlag == "0")
            {
                // A non-multiplying promotion gives exactly one certificate, however far the
                // threshold is exceeded.
                posNum = 1;
            }
            else
            {
                // Example: 2 earned with ProfitAmt 1 gives 1.
                posNum = posNum >= promotion.ProfitAmt ? promotion.ProfitAmt : posNum;
            }
            var certificate = new PromotionCertificate();
            certificate.GiftCertificateSheetId = promotion.Id;
            certificate.GiftCertificateCount = posNum;
            // PromotionFun is recorded on the certificate here. The Count methods do not set it.
            certificate.PromotionFun = promotion.PromotionFun;
            PosRetail.PrintCertificateList.Add(certificate);
        }
    }
}
