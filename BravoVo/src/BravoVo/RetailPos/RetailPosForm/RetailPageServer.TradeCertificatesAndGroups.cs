/*
 * Applies the register's promotion rules to the sale lines held in leftList1.ItemListPanel:
 * whole-class amount thresholds that offer gift items, amount certificates for a completed trade,
 * whole-class quantity discounts, fixed-price item bundles, and a per-member daily or monthly
 * limit check. Each rule set loads its active rows from PromotionBLL for the POS branch and
 * current member, picks eligible lines by ItemPriceStatus and by class or item codes, then
 * rewrites price, status and promotion tags on those lines or adds new lines. The status a rule
 * writes (H for gifts, M for class discounts, R for bundles) is also a status that some of the
 * filters here exclude, which keeps a line from being picked up again by that kind of rule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using DorraVik;
using JalnoVo;
using CybeLix;
using Quanerel.Core;
using VelleVel;
using BravoVo.UserControls.RetailPos;
using BravoVo.App_Code;
using talmenex;
using ZenveVia;
using PelroTor;
namespace BravoVo.RetailPos.RetailPosForm
{
    public partial class RetailPageServer
    {
        #region "促销"

        #region 全称折扣

        /// <summary>
        /// Runs the whole-class amount promotions: for each promotion row, eligible lines in the
        /// listed classes are totalled, and when the total reaches the row's threshold the user can
        /// pick gift items, which are added as new lines. ItemNewList collects every line already
        /// counted by an earlier row, so a line counts toward at most one row.
        /// </summary>
        public void ClsFulltrade()
        {
            DataTable Dt = new PromotionBLL().ClsFulltrade(User.posBranchId, retailPageBase.vipMain);
            List<UserControls.RetailPos.ItemSellDetailEntry> ItemNewList = new List<UserControls.RetailPos.ItemSellDetailEntry>();
            foreach (DataRow row in Dt.Rows)
            {
                string PromotionNo = row["Id"].ToString();
                // PromotionWayStr is a comma-separated list of class codes; empty entries from
                // doubled or trailing commas are ignored by the x != "" test below.
                string[] WayStrList = row["PromotionWayStr"].ToString().Split(',');
                // Stays 1 unless the row allows multiplication, in which case it becomes the
                // number of whole thresholds reached.
                double Multiply = 1;
                double ShresholdAmt = BaseUtil.VarToFloat(row["ShresholdAmt"]);
                string promotionAmtFlag = BaseUtil.VarToStr(row["PromotionAmtFlag"]);
                string MultiplicateFlag = BaseUtil.VarToStr(row["MultiplicateFlag"]);
                // Statuses G, D, L and H are excluded, and H is the status this method gives its
                // own gift lines. With PromotionAmtFlag "0" only status A lines count, and any
                // value other than "0" or "1" makes no line eligible. A class code x matches when
                // "," + ItemClsId contains "," + x, so for ItemClsId "0102" the codes "01" and
                // "0102" match but "02" does not.
                var ItemList = ((from UserControls.RetailPos.ItemSellDetailEntry a
                                 in leftList1.ItemListPanel.Controls
                                 where (a.ItemPriceStatus != ItemElePriceStatus.G
                                 && a.ItemPriceStatus != ItemElePriceStatus.D
                                 && a.ItemPriceStatus != ItemElePriceStatus.L
                                 && a.ItemPriceStatus != ItemElePriceStatus.H
                                && (promotionAmtFlag == "1"
                                || (promotionAmtFlag == "0" && a.ItemPriceStatus == ItemElePriceStatus.A)))
                                 && (WayStrList.Where(x => ("," + a.ItemClsId).Contains("," + x) && x != "").Count() > 0)
                                 select a).ToList());


                // Drops lines already claimed by an earlier promotion row, compared by ItemGuid.
                foreach (UserControls.RetailPos.ItemSellDetailEntry item in ItemNewList)
                {
                    ItemList = (ItemList.Where(a => a.ItemGuid != item.ItemGuid)).ToList();
                }
                // The threshold is tested against the sum of line totals (ItemPriceSum), not
                // quantities.
                double temp = BaseUtil.VarToFloat((ItemList.Sum(a => a.ItemPriceSum)), 3);

                if (temp >= ShresholdAmt)
                {
                    // Lines are claimed as soon as the threshold is met, whether or not a gift is
                    // chosen afterwards.
                    ItemNewList.AddRange(ItemList);
                    // Example: a total of 250 against a threshold of 100 gives Multiply 2; a total
                    // of 199 gives 1.
                    if (MultiplicateFlag == "1") Multiply = Math.Floor(temp / ShresholdAmt);//向下取整
                    //验证该前缀下的赠送商品
                    DataTable PGDt = ValidatePGItemStock(PromotionNo, Multiply);
                    // With no rows from ValidatePGItemStock no dialog opens and nothing is added
                    // for this promotion.
                    if (PGDt.Rows.Count > 0)
                    {
                        ShowPGPick showPG = new ShowPGPick(PGDt);
                        showPG.PromotionNo = row["Id"].ToString();
                        showPG.IsExchange = true;
                        // Gifts are added only when the dialog returns OK; otherwise the sale
                        // lines are left as they were.
                        if (showPG.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            List<PosReturnTable> list = new List<PosReturnTable>();
                            list = showPG.PositemList;
                            ItemBLL itemBLL = new ItemBLL();
                            foreach (PosReturnTable item in list)
                            {
                                // First throws if SelectItem returns no item for the picked Id.
                                Item singleItem = itemBLL.SelectItem(User.posBranchId, item.Id).ToList().First();
                                // For a barcode-unit pick, ItemPackage rewrites singleItem by ref
                                // for that barcode before the line is added.
                                if (item.IsItemBarcodeUnit)
                                {
                                    itemBLL.ItemPackage(ref singleItem, item.Barcode, User.posBranchId);
                                }
                                singleItem.promotionsheet = item.ItemPromotionId;
                                singleItem.AllPromotionSheet = singleItem.promotionsheet;
                                UserControls.RetailPos.ItemSellDetailEntry itemSell = leftList1.AddItem(singleItem, "销售", true);
                                //赠送的商品原价为0
                                itemSell.ItemPriceStatus = ItemElePriceStatus.H;

                                // Quantity, price and total are overwritten after AddItem with the
                                // picked quantity and promotion price, e.g. 2 × 0.01 gives a total
                                // of 0.02.
                                itemSell.ItemQuantity = item.ItemQty;
                                itemSell.ItemSellprice = item.PromotionPrice;
                                itemSell.ItemPriceSum = itemSell.ItemQuantity * itemSell.ItemSellprice;
                                itemSell.PromotionFlag = "1";
                                // PromotionHidden ties the gift line to this promotion row's Id.
                                itemSell.PromotionHidden = PromotionNo;
                            }
                            // Totals are recalculated once per confirmed dialog, after all picked
                            // gifts are in the list.
                            leftList1.SumItemListAmt();
                        }
                    }
                }
            }
        }

        #endregion


        #region 赠品活动  取得赠品活动(成功交易条件)
        /// <summary>
        /// 得到赠品（只有成功交易生成）
        /// </summary>
        /// <param name="PosRetail"></param>
        /// <param name="GiftPayAmt"></param>
        public void GetGiftCertificate(Retail PosRetail, double GiftPayAmt = 0)
        {
            // Certificate rules run in a fixed order: item, brand, class, whole-store, then
            // amount, each given the same Retail record.
            CountItemCertificate(PosRetail); //商品
            CountBrandCertificate(PosRetail);//品牌
            CountClsCertificate(PosRetail);//分类
            CountAllCounttrade(PosRetail);//全场
            AmtCertificate(PosRetail);//金额
        }

        /// <summary>
        /// 金额达送（只有成功交易生成）
        /// </summary>
        /// <param name="PosRetail"></param>
        public void AmtCertificate(Retail PosRetail)
        {
            // Runs when the retail member option is off, or when it is on but no member is
            // attached; with the option on and a member present, no amount certificate is produced
            // here.
            if (!User.Retail_OpenYs ||
                (User.Retail_OpenYs && retailPageBase.vipMain == null)//一开的会员规则
                )
            {
                // Lines with status G, D, L or H, gift lines included, are left out of the list
                // passed to each amount rule.
                var ItemList = (from UserControls.RetailPos.ItemSellDetailEntry a
                                in leftList1.ItemListPanel.Controls
                                where (a.ItemPriceStatus != ItemElePriceStatus.G
                                    && a.ItemPriceStatus != ItemElePriceStatus.D
                                    && a.ItemPriceStatus != ItemElePriceStatus.L
                                    && (a.ItemPriceStatus != ItemElePriceStatus.H)
                                )
                                select a).ToList();
                DataTable AmtDT = new PromotionBLL().GetAmtCertificate(User.posBranchId, retailPageBase.vipMain);
                List<PromotionModel> promotionEntityList = new List<PromotionModel>();
                // Each DataTable row is copied into a PromotionModel by reflection. Every public
                // property whose name matches a column gets that cell converted with
                // Convert.ChangeType to the property type, and properties without a column keep
                // their defaults.
                AmtDT.AsEnumerable().ToList().ForEach(a =>
                {
                    PromotionModel tempEntity = new PromotionModel();
                    tempEntity.GetType().GetProperties().ToList().ForEach(q =>
                    {
                        if (AmtDT.Columns.Contains(q.Name))
                        {
                            q.SetValue(tempEntity, Convert.ChangeType(a[q.Name], q.PropertyType), null);
                        }
                    });
                    promotionEntityList.Add(tempEntity);
                });
                // Rules are tried from the highest threshold down, with the most recent
                // ApproveDate first when thresholds tie.
                promotionEntityList.OrderByDescending(o => o.ShresholdAmt).ThenByDescending(o => o.ApproveDate).ToList().ForEach(a =>
                {
                    // A PromotionFun "47" rule is skipped when the retail's PrintCertificateList
                    // already holds a "47" entry. The list is read again on each step, so an entry
                    // present before the loop, or added to it during the loop, stops the remaining
                    // "47" rules, and the highest threshold is always tried first.
                    if ("47".Equals(a.PromotionFun) && PosRetail.PrintCertificateList != null)
                    {
                        if (PosRetail.PrintCertificateList.Any(p => "47".Equals(p.PromotionFun)))
                        {
                            // return leaves only this lambda, so ForEach moves on to the next
                            // rule.
                            return;
                        }
                    }
                    AmtAllCertificate(PosRetail, ItemList, a);
                });
            }

        }

        #endregion

        #region 全场满折

        /// <summary>
        /// Whole-class quantity discounts: for each promotion Id, quantities of qualifying lines
        /// across all its class rows are added up. If the total reaches the threshold, every
        /// collected line gets the discount rate, either on its current price or, in the
        /// member-price cases, as a cap taken from the discounted retail price.
        /// </summary>
        public void ClsFullCounDiscount()
        {
            DataTable Dt = new PromotionBLL().ClsFullCounDiscount(User.posBranchId, retailPageBase.vipMain);
            //过滤不参与促销的商品,重新计算金额，规则是商品的零售金额和会员最低可以打折比例
            if (Dt != null && Dt.Rows.Count > 0 && retailPageBase.vipMain != null)
            {
                // Runs only with a member attached; FilterPromotionCanNotJoin receives the same
                // DataTable, and the row count is tested again below after this call.
                FilterPromotionCanNotJoin(Dt, retailPageBase.vipMain.Id);
            }
            if ((Dt != null) && (Dt.Rows.Count > 0))
            {
                // Distinct promotion Ids; one Id can span several rows, one per class.
                var iddis = Dt.Rows.Cast<DataRow>().GroupBy(a => a["Id"]).Select(a => a.Key).ToList();
                foreach (string Id in iddis)
                {
                    List<DataRow> temp = Dt.Rows.Cast<DataRow>().Where(a => a["Id"].ToString() == Id).ToList();
                    // tempList holds lines already taken by an earlier class row of the same Id,
                    // ItemList holds the lines to be repriced, and Count is the running quantity
                    // across the Id's rows.
                    List<UserControls.RetailPos.ItemSellDetailEntry> tempList = new List<UserControls.RetailPos.ItemSellDetailEntry>();
                    List<UserControls.RetailPos.ItemSellDetailEntry> ItemList = new List<UserControls.RetailPos.ItemSellDetailEntry>();
                    bool GoodsFlag = false;
                    double ItemCount = 0;
                    double Count = 0;
                    string vipDiscountFlag = "";
                    foreach (DataRow row in temp)
                    {
                        string ItemClsId = row["ItemClsId"].ToString();
                        string promotionAmtFlag = row["PromotionAmtFlag"].ToString();
                        int ShresholdAmt = BaseUtil.VarToInt(row["ShresholdAmt"]);
                        string FoldedFlag = BaseUtil.VarToStr(row["FoldedFlag"]);
                        // Discount is a price multiplier, e.g. 0.8 turns 10.00 into 8.00; each row
                        // overwrites it and vipDiscountFlag, so the last row's values are the ones
                        // applied.
                        ItemCount = BaseUtil.VarToFloat(row["Discount"]);
                        vipDiscountFlag = row["VipDiscountFlag"].ToString();//取得是不是开通会员价
                        // Only status L is excluded here; class matching uses the same
                        // comma-prefixed Contains test as ClsFulltrade.
                        var ItemCollection = (from UserControls.RetailPos.ItemSellDetailEntry a
                                              in leftList1.ItemListPanel.Controls
                                              where ("," + a.ItemClsId).Contains("," + ItemClsId) && (a.ItemPriceStatus !=
                                                  ItemElePriceStatus.L)
                                              select a).ToList();

                        foreach (UserControls.RetailPos.ItemSellDetailEntry item in tempList)
                        {
                            ItemCollection = ItemCollection.FindAll(a => a.ItemGuid != item.ItemGuid);
                        }
                        //剔除剩余分类下，外部指定商品
                        var tempclslist = new List<UserControls.RetailPos.ItemSellDetailEntry>();
                        // A copy is used so items listed as outside items can be removed while
                        // ItemCollection is enumerated; those items do not add to Count.
                        tempclslist = ItemCollection.ToList();
                        foreach (UserControls.RetailPos.ItemSellDetailEntry item in ItemCollection)
                        {
                            if (new PromotionBLL().IsInOutsideItems(Id, item.ItemId, item.ItemBarcode))
                            {
                                tempclslist.Remove(item);
                            }
                        }
                        // Count accumulates across rows, and only lines allowed by
                        // PromotionAmtFlag ("1" for any status, "0" for status A only) add their
                        // quantity.
                        Count = (BaseUtil.VarToFloat(Count + tempclslist.Where(a =>
                             (promotionAmtFlag == "1" || (promotionAmtFlag == "0" && a.ItemPriceStatus == ItemElePriceStatus.A))
                            ).Sum(a => a.ItemQuantity), 3));

                        // Once Count is positive, the whole ItemCollection, outside items
                        // included, is marked as taken for later rows of this Id.
                        if (Count > 0)
                        {
                            tempList.AddRange(ItemCollection);  //添加所以参加的列表
                        }
                        // With FoldedFlag "1" any line not already M is repriced; with "0" only
                        // status A lines are. Union drops duplicates collected by several rows.
                        ItemList = ItemList.Union(ItemCollection.Where(a =>
                            (FoldedFlag == "1" && a.ItemPriceStatus != ItemElePriceStatus.M) || (FoldedFlag == "0" && a.ItemPriceStatus == ItemElePriceStatus.A)
                            )).ToList();
                        // Recomputed after each row, so the decision rests on the cumulative Count
                        // against the last row's threshold. Example: quantities 1 and 2 in two
                        // classes against a threshold of 3 qualify.
                        GoodsFlag = Count >= ShresholdAmt ? true : false;

                    }
                    if (GoodsFlag)
                    {
                        Vip curvip = retailPageBase.vipMain;
                        // True when an attached member has Balance_Discount_Disabled set; such
                        // lines always take the capped branch below.
                        bool isVipItemDis = (curvip != null && !string.IsNullOrEmpty(curvip.Id) && curvip.Balance_Discount_Disabled);
                        foreach (UserControls.RetailPos.ItemSellDetailEntry item in ItemList)
                        {
                            // Capped branch: the target is RetailPrice times the rate, or
                            // RetailPrice alone for outside items, and a line changes only if its
                            // current price is higher. Example: RetailPrice 10, rate 0.8 gives 8,
                            // so a current price of 9 becomes 8, while a current price of 7 is
                            // kept and the line gets no promotion tags.
                            if (isVipItemDis //余额超过设定额度
                                || (vipDiscountFlag == "0"
                                && retailPageBase.vipMain != null
                                && !string.IsNullOrEmpty(retailPageBase.vipMain.Id)
                                && retailPageBase.vipMain.VipClsMode.PreferentialFlag == "1"
                                && item.RetailPrice > 0))
                            {
                                double retailPrice = item.RetailPrice;
                                if (!new PromotionBLL().IsInOutsideItems(Id, item.ItemId, item.ItemBarcode))
                                {
                                    retailPrice = item.RetailPrice * ItemCount;
                                }
                                //商品价格大于零售价不享受会员价
                                if (item.ItemSellprice > retailPrice)
                                {
                                    item.ItemSellprice = retailPrice;
                                    item.ItemPriceSum = item.ItemSellprice * item.ItemQuantity;
                                    item.ItemPriceStatus = ItemElePriceStatus.M;
                                    item.PromotionFlag = "1";
                                    item.PromotionHidden = Id;
                                    // AllPromotionSheet accumulates every promotion Id applied to
                                    // the line, comma-joined.
                                    item.AllPromotionSheet = item.AllPromotionSheet + "," + Id;
                                }
                            }
                            else
                            {
                                // Outside items keep their price and status but still get the
                                // promotion tags and a recalculated total.
                                if (!new PromotionBLL().IsInOutsideItems(Id, item.ItemId, item.ItemBarcode))
                                {
                                    // Example: price 10, rate 0.9 and quantity 2 give a price of 9
                                    // and a total of 18.
                                    item.ItemSellprice = item.ItemSellprice * ItemCount;
                                    item.ItemPriceStatus = ItemElePriceStatus.M;
                                }
                                item.ItemPriceSum = item.ItemSellprice * item.ItemQuantity;
                                item.PromotionFlag = "1";
                                item.PromotionHidden = Id;
                                item.AllPromotionSheet = item.AllPromotionSheet + "," + Id;
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region 商品捆绑

        /// <summary>
        /// 取得指定分类的商品进行价格排序
        /// 商品行只参加一次活动
        /// </summary>
        public void ItemByGroup()
        {
            // Bundle promotions: each Id's rows name item and barcode pairs, a bundle quantity
            // (ItemCount) and a bundle price (Amt). The highest-priced matching units are repriced
            // so that together they cost the bundle price.
            DataTable Dt = new PromotionBLL().ItemByGroup(User.posBranchId, retailPageBase.vipMain);
            if (Dt == null || Dt.Rows.Count == 0) return;

            // A null key becomes an empty string so the string comparison below still applies.
            List<string> iddis = Dt.Rows.OfType<DataRow>().GroupBy(x => x["Id"]).Select(x => x.Key == null ? "" : x.Key.ToString()).ToList();
            foreach (string id in iddis)
            {
                List<DataRow> temp = Dt.Rows.OfType<DataRow>().Where(x => x["Id"].ToString() == id).ToList();
                // Applies the same bundle repeatedly while enough eligible quantity remains; lines
                // priced in a pass get status R and are not matched again in later passes.
                while (true)
                {
                    List<UserControls.RetailPos.ItemSellDetailEntry> tempList = new List<UserControls.RetailPos.ItemSellDetailEntry>();
                    List<UserControls.RetailPos.ItemSellDetailEntry> ItemList = new List<UserControls.RetailPos.ItemSellDetailEntry>();
                    bool GoodsFlag = false; //检查捆绑商品个数
                    double groupTotalCount = 0;//捆绑数量合计
                    double groupItemCount = 0;//捆绑商品数量
                    double groupPrice = 0;//捆绑价格
                    string VoucherId = "";
                    // groupItemCount, groupPrice and VoucherId are overwritten by each row, so the
                    // last row's values describe the bundle, while groupTotalCount adds up the
                    // matches from every row.
                    foreach (DataRow row in temp)
                    {
                        string itemId = BaseUtil.VarToStr(row["ItemId"]);
                        string barcode = BaseUtil.VarToStr(row["Barcode"]);
                        groupItemCount = BaseUtil.VarToFloat(row["ItemCount"]); //取得捆绑参与数量
                        groupPrice = BaseUtil.VarToFloat(row["Amt"]);
                        VoucherId = BaseUtil.VarToStr(row["VoucherId"]);//取得单据号码
                        // Eligible lines match ItemId and barcode exactly, have positive quantity,
                        // are not G, D, L or R, and have a positive price unless their status is
                        // J.
                        var tempColection = (from UserControls.RetailPos.ItemSellDetailEntry x
                                             in leftList1.ItemListPanel.Controls
                                             where x.ItemId == itemId && x.ItemBarcode == barcode && x.ItemPriceStatus !=
                                                ItemElePriceStatus.G && x.ItemPriceStatus != ItemElePriceStatus.D
                                                && x.ItemPriceStatus != ItemElePriceStatus.L && x.ItemPriceStatus != ItemElePriceStatus.R
                                                && x.ItemQuantity > 0 && (x.ItemSellprice > 0 || x.ItemPriceStatus == ItemElePriceStatus.J)
                                             select x);
                        var temp1 = tempColection.Sum(x => x.ItemQuantity);
                        groupTotalCount += temp1;
                        ItemList.AddRange(tempColection.ToList()); //添加需要参加捆绑的商品 
                        GoodsFlag = groupTotalCount >= groupItemCount ? true : false;
                    }
                    // Too little matching quantity ends the passes for this Id.
                    if (!GoodsFlag) { break; }//如果没有匹配到分类就返回
                    // Sorting by price, highest first, makes the bundle consume the highest-priced
                    // units first.
                    ItemList = (ItemList.OrderByDescending(x => x.ItemSellprice)).ToList(); //参加捆绑的商品 降序 排列
                    double Ammount = 0;//计算起步价
                    // Ammount is the normal price of the first groupItemCount units. Example: a
                    // bundle of 3 with lines A at 5.00 × 1 and B at 5.00 × 2 gives 15.00.
                    double itemCount1 = groupItemCount;
                    foreach (UserControls.RetailPos.ItemSellDetailEntry row in ItemList)
                    {
                        if (itemCount1 > 0)
                        {
                            if (row.ItemQuantity >= itemCount1)
                            {
                                //计算捆绑价
                                Ammount += itemCount1 * row.ItemSellprice;
                                itemCount1 = 0;//跳出
                            }
                            else
                            {
                                Ammount += row.ItemQuantity * row.ItemSellprice;
                                itemCount1 = itemCount1 - row.ItemQuantity;
                            }
                        }
                    }
                    // A bundle price not below that amount gives no saving, so the Id is
                    // abandoned.
                    if (Ammount <= groupPrice) { break; };//只有当捆绑的价格小于商品价格时有效
                    // Ratio applied to each unit price, e.g. a bundle price of 10.00 over 15.00
                    // gives about 0.6667.
                    double disAmount = groupPrice / Ammount;
                    double totalcount = 0;
                    // Clears the IsContinuePromtion field whenever a bundle is about to be
                    // applied.
                    IsContinuePromtion = false;
                    foreach (UserControls.RetailPos.ItemSellDetailEntry row in ItemList)
                    {
                        // groupItemCount now counts the units still to be priced; lines reached
                        // after it hits 0 are left untouched.
                        if (groupItemCount > 0)
                        {
                            // The line holds exactly the remaining units, so it is discounted
                            // whole, cut to 2 decimals by VarToFloat, and any gap against the
                            // bundle price is settled. In the example, A was priced 3.33, leaving
                            // 2 units. B gets 3.33, so totalcount becomes 3.33 + 6.66 = 9.99, and
                            // one unit is split off at 3.34 so the three units sum to 10.00.
                            if (row.ItemQuantity == groupItemCount)
                            {
                                row.PromotionFlag = "1";
                                row.PromotionHidden = VoucherId;
                                row.ItemPriceStatus = ItemElePriceStatus.R;//捆绑状态的价格等于折扣率*捆价价格
                                row.ItemSellprice = BaseUtil.VarToFloat(row.ItemSellprice * disAmount, 2);
                                totalcount += BaseUtil.VarToFloat(row.ItemSellprice * groupItemCount, 2);
                                if (totalcount != groupPrice)
                                {
                                    if (groupItemCount == 1)//捆绑数量为1时把差额加到单价上
                                    {
                                        row.ItemSellprice += (groupPrice - totalcount);
                                    }
                                    else//捆绑数量大于1时则拆分成两个行
                                    {
                                        // The original line keeps one unit fewer, and the new
                                        // single-unit line carries the discounted price plus the
                                        // gap.
                                        row.ItemQuantity -= 1;
                                        ItemBLL itemBLL = new ItemBLL();
                                        // The split line is rebuilt from the item record; when the
                                        // barcode has a barcode unit whose item lookup returns
                                        // exactly one entry without a ParentId, ItemPackage
                                        // applies that unit first.
                                        Item singleItem = itemBLL.SelectItem(User.posBranchId, row.ItemId).ToList().First();
                                        ItemBarcodeUnit IBU = itemBLL.SelectItemBarcodeUnit(row.ItemBarcode, User.posBranchId);
                                        if (IBU != null)
                                        {
                                            if (itemBLL.SelectItem(User.posBranchId, IBU.Id).ToList().Where(a => string.IsNullOrEmpty(a.ParentId)).ToList().Count() == 1)
                                                itemBLL.ItemPackage(ref singleItem, IBU);
                                        }
                                        UserControls.RetailPos.ItemSellDetailEntry itemSell1 = leftList1.AddItem(singleItem, "销售", true);
                                        itemSell1.ItemQuantity = 1;
                                        itemSell1.ItemSellprice = row.ItemSellprice + (groupPrice - totalcount);
                                        itemSell1.ItemPriceSum = itemSell1.ItemSellprice * itemSell1.ItemQuantity;
                                        itemSell1.PromotionFlag = "1";
                                        itemSell1.PromotionHidden = VoucherId;
                                        itemSell1.ItemPriceStatus = ItemElePriceStatus.R;//捆绑状态的价格等于折扣率*捆价价格
                                        itemSell1.PickUpType = row.PickUpType;
                                        // MergeItemByPriceStatus is called on every line this
                                        // method creates or reprices.
                                        MergeItemByPriceStatus(itemSell1);
                                    }
                                }
                                // Setting the remaining count to 0 stops pricing for this pass.
                                groupItemCount = 0;
                                MergeItemByPriceStatus(row);
                            }
                            else if (row.ItemQuantity > groupItemCount)
                            {
                                row.ItemQuantity -= groupItemCount;
                                ItemBLL itemBLL = new ItemBLL();
                                Item singleItem = itemBLL.SelectItem(User.posBranchId, row.ItemId).ToList().First();
                                ItemBarcodeUnit IBU = itemBLL.SelectItemBarcodeUnit(row.ItemBarcode, User.posBranchId);
                                if (IBU != null)
                                {
                                    if (itemBLL.SelectItem(User.posBranchId, IBU.Id).ToList().Where(a => string.IsNullOrEmpty(a.ParentId)).ToList().Count() == 1)
                                        itemBLL.ItemPackage(ref singleItem, IBU);
                                }
                                UserControls.RetailPos.ItemSellDetailEntry itemSell1 = leftList1.AddItem(singleItem, "销售", true);
                                itemSell1.ItemQuantity = groupItemCount;
                                // Priced from row.ItemSellprice, which on this branch is still the
                                // price before the bundle discount.
                                itemSell1.ItemSellprice = BaseUtil.VarToFloat(row.ItemSellprice * disAmount, 2);
                                itemSell1.ItemPriceSum = itemSell1.ItemSellprice * groupItemCount;
                                itemSell1.PromotionFlag = "1";
                                itemSell1.PromotionHidden = VoucherId;
                                itemSell1.ItemPriceStatus = ItemElePriceStatus.R;//捆绑状态的价格等于折扣率*捆价价格
                                itemSell1.PickUpType = row.PickUpType;
                                totalcount += BaseUtil.VarToFloat(itemSell1.ItemSellprice * groupItemCount, 2);
                                if (totalcount != groupPrice)
                                {
                                    if (groupItemCount == 1)//捆绑数量为1时把差额加到单价上
                                    {
                                        itemSell1.ItemSellprice += (groupPrice - totalcount);
                                    }
                                    else//捆绑数量大于1时则拆分成两个行
                                    {
                                        // Same gap handling as above, applied to the newly added
                                        // bundled line instead of the original.
                                        itemSell1.ItemQuantity -= 1;
                                        UserControls.RetailPos.ItemSellDetailEntry itemSellTemp = leftList1.AddItem(singleItem, "销售", true);
                                        itemSellTemp.ItemQuantity = 1;
                                        itemSellTemp.ItemSellprice = itemSell1.ItemSellprice + (groupPrice - totalcount);
                                        itemSellTemp.ItemPriceSum = itemSellTemp.ItemSellprice * itemSellTemp.ItemQuantity;
                                        itemSellTemp.PromotionFlag = "1";
                                        itemSellTemp.PromotionHidden = VoucherId;
                                        itemSellTemp.ItemPriceStatus = ItemElePriceStatus.R;//捆绑状态的价格等于折扣率*捆价价格
                                        itemSellTemp.PickUpType = row.PickUpType;
                                        MergeItemByPriceStatus(itemSellTemp);
                                    }
                                }
                                groupItemCount = 0;
                                MergeItemByPriceStatus(itemSell1);
                            }
                            else
                            {
                                // The line holds fewer units than remain: it is discounted whole,
                                // and the remaining count drops by its quantity.
                                row.PromotionFlag = "1";
                                row.PromotionHidden = VoucherId;
                                row.ItemPriceStatus = ItemElePriceStatus.R;//捆绑状态的价格等于折扣率*捆价价格
                                row.ItemSellprice = BaseUtil.VarToFloat((row.ItemSellprice * disAmount), 2);
                                groupItemCount -= row.ItemQuantity;
                                totalcount += BaseUtil.VarToFloat(row.ItemSellprice * row.ItemQuantity, 2);
                                MergeItemByPriceStatus(row);
                            }
                        }
                    }
                }
            }
        }


        #endregion

        #region 会员限制商品次数
        /// <summary>
        /// 判定会员月限制或日限制
        /// </summary>
        /// <param name="vipId"></param>
        /// <param name="entity"></param>
        /// <returns></returns>
        public bool VipCanJoinPromotion(string vipId, PromotionVipLimitEntity entity)
        {
            // Zero for both limits means the promotion has no per-member limit.
            if (entity.MonthLimit == 0 && entity.DayLimit == 0)
            {
                return true;
            }
            //网络离线 不判断
            if (MenuSetting.MainMenuForm.isInternet == false)
            {
                // Without a network connection the limit is not checked and the member is allowed.
                return true;
            }
            VipClient vipClient = new VipClient();
            // Otherwise the answer comes from VipClient.GetVipDayMonthRetailTimes for this member,
            // promotion and branch, returned unchanged.
            return vipClient.GetVipDayMonthRetailTimes(vipId, entity.PromotionId, User.posBranchId);
        }

        #endregion

        #endregion
    }
}
