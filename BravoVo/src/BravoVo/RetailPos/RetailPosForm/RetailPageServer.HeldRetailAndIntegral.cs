/*
 * Filters member promotions, restores a held sale into the item list, holds the current sale,
 * builds the gift item table for a buy-and-get promotion, and computes member points for a sale.
 * The hold and restore methods share SheetIdInfo.HoldList, whose keys are Retail headers and whose
 * values are the line controls taken from leftList1.ItemListPanel. SaveHoldedRetail detaches the
 * click handlers from those controls and then resets the page. LoadHoldedRetail reattaches the
 * handlers, reprices each line for the restored member and sets retailPageBase.HoldedId. A later
 * SaveHoldedRetail reuses that id instead of allocating a new one.
 */
using MiraRen;
using VelleVel;
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.FuctionForm;
using BravoVo.MenuSetting;
using BravoVo.UserControls.RetailPos;
using BravoVo.VipForm;
using Quanerel.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Data.OleDb;
using System.Data.SqlClient;
using CybeLix;
using PelroTor;
using TalleNia_Controls;
using System.Windows.Forms;

namespace BravoVo.RetailPos.RetailPosForm
{
	public partial class RetailPageServer
	{
        /// <summary>
        /// 过滤会员促销
        /// </summary>
        /// <param name="promotionDt">取到的会员相关促销</param>
        /// <param name="vipId">会员Id</param>
        public void FilterPromotionCanNotJoin(DataTable promotionDt, string vipId)
        {
            // Rows are collected here and removed after the loop, because removing rows from a
            // DataTable while a foreach runs over its Rows breaks the enumeration.
            List<DataRow> removePromotionIdLst = new List<DataRow>();
            foreach (DataRow dr in promotionDt.Rows)
            {
                // Only rows whose PromotionFlag is "1" are checked against the join limits; every
                // other row stays in the table.
                if (dr["PromotionFlag"].VarToStr() == "1")//促销
                {
                    var id = dr["Id"].VarToStr();
                    int dayLimit = dr["VipJoinTimesPreDay"].VarToInt();
                    int monthLimit = dr["VipJoinTimesPreMonth"].VarToInt();
                    // The member checked is retailPageBase.vipMain, so vipMain must be set before
                    // this is called. If VipCanJoinPromotion returns false for this promotion's
                    // day and month limits, the row is queued for removal.
                    if (!VipCanJoinPromotion(retailPageBase.vipMain.Id, new PromotionVipLimitEntity { PromotionId = id, DayLimit = dayLimit, MonthLimit = monthLimit }))
                    {
                        removePromotionIdLst.Add(dr);
                    }
                }
            }
            // The caller's DataTable is changed in place and nothing is returned.
            removePromotionIdLst.ForEach(a => promotionDt.Rows.Remove(a));
        }

        /// <summary>
        /// 取挂单信息
        /// </summary>
        public void LoadHoldedRetail()
        {
            // Restoring needs at least one held sale; otherwise the ExceptionInfo goes to the
            // caller and no dialog opens.
            if (SheetIdInfo.HoldList == null || SheetIdInfo.HoldList.Count == 0)
            {
                throw new ExceptionInfo("当前没有挂单信息。");
            }
            HoldedRetail holdedRetail = new HoldedRetail();
            // The dialog supplies retail, the chosen held header, and itemEntryList, its line
            // controls. Nothing changes on the page unless the user confirms with OK.
            if (holdedRetail.ShowDialog() == DialogResult.OK)
            {
                TempRetail.Sellwaystr = holdedRetail.retail.SellWayName;
                // The customer display gets an "InitItem" call only when the panel holds no lines
                // yet, so the restored lines start a fresh display list.
                if (leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Count() == 0)
                {
                    MainMenuForm.vsc.Show(TempRetail.Sellwaystr, "InitItem");
                }
                // Background "0" is used for the sale way "销售"; every other sale way gets "3".
                leftList1.SetRetailBackgroundImage(TempRetail.Sellwaystr.Equals("销售") ? "0" : "3");
                retailPageBase.memoStr = holdedRetail.retail.Memo;
                // The current member is cleared first, so a member from the sale on screen is not
                // carried into a held sale that was saved without one.
                retailPageBase.SetVipMain(null);
                if (!string.IsNullOrEmpty(holdedRetail.retail.VipId))
                {
                    // Offline, the member is read from the local card data; online, it is looked
                    // up by id with the mode "2".
                    if (!MainMenuForm.isInternet)
                    {
                        retailPageBase.SetVipMain(VipHelper.GetLocalCardInfo(holdedRetail.retail.VipId, true));
                    }
                    else
                    {
                        retailPageBase.SetVipMain(VipHelper.GetVipByMobileOrId(holdedRetail.retail.VipId, "2"));
                    }

                    // A held sale whose member cannot be found aborts here. This happens after the
                    // memo and sale way were set, but before any line is added.
                    if (retailPageBase.vipMain == null || string.IsNullOrEmpty(retailPageBase.vipMain.Id))
                    {
                        throw new ExceptionInfo("此会员卡不存在。");
                    }
                }

                string debugLogtips = "重新取价：";
                // Each held control gets its key style and click handlers back, since
                // SaveHoldedRetail removed them. Its width is fitted to the panel. Its price is
                // then recalculated with the restored member, so member prices follow the current
                // rules rather than the prices at hold time.
                foreach (ItemSellDetailEntry er in holdedRetail.itemEntryList)
                {
                    er.SetKeyAndTouchStyle();
                    er.Click += new EventHandler(leftList1.ele_RetailClick);
                    er.ItemManageClick += new EventHandler(leftList1.ele_ItemManageClick);
                    er.Width = leftList1.ItemListPanel.Width;
                    leftList1.ItemListPanel.Controls.Add(er);
                    leftList1.SetElementHeight(er);
                    leftList1.UpdateItemPrice(er.ItemId, er.ItemBarcode, er.ItemQuantity, retailPageBase.vipMain, er.IsItemBarodeUnit, false, true);

                    // The display line is built after UpdateItemPrice, so it shows the repriced
                    // unit price and sum. Fields are joined with '#' in the order name, barcode,
                    // quantity, price, sum.
                    MainMenuForm.vsc.Show(er.ItemName + "#" + er.ItemBarcode + "#" + er.ItemQuantity.ToString() + "#" + er.ItemSellprice.ToString() + "#" + er.ItemPriceSum.ToString(), "Item");

                    // The debug text gathers the repriced values of every line and is written to
                    // the log once, after the restore succeeds.
                    debugLogtips += "商品[" + er.ItemId + "#" + er.ItemBarcode + "] 数量[" + er.ItemQuantity.ToString() + "] 单价[" + er.ItemSellprice.ToString()
                        + "] 金额[" + er.ItemPriceSum.ToString() + "]；";
                }

                if (holdedRetail.itemEntryList.Count() > 0)
                {
                    // The last entry's height is set again once all lines are in the panel.
                    leftList1.SetElementHeight(holdedRetail.itemEntryList.Last());
                }
                // Totals are recalculated once, after every line has been added and repriced.
                leftList1.SumItemListAmt();

                // Keeping the held id makes a later SaveHoldedRetail write back under the same
                // number (see the HoldedId branch there).
                retailPageBase.HoldedId = holdedRetail.retail.Id;
                AssistantSets.AssistantId = holdedRetail.retail.AssistantId;
                // The key is RetailFun.ItemHold plus the id, the same key InsertItemHoldInfo uses
                // when the sale is held.
                new DorraVik.UserLogBll().UpdateByGet(RetailFun.ItemHold.ToString() + holdedRetail.retail.Id);
                Share.Log("取单成功，单号" + holdedRetail.retail.Id + " (LoadHoldedRetail)", true);
                Share.Log(debugLogtips, false);
            }
        }

        /// <summary>
        /// 商品挂单
        /// </summary>
        public void SaveHoldedRetail()
        {

            Share.Log("开始挂单 (SaveHoldedRetail)", true);
            try
            {
                #region 挂单限制
                // The hold is refused once the held count reaches the setting. For example, with
                // the limit at 5 and 5 sales already held, the sixth is refused and nothing
                // changes.
                var count = SheetIdInfo.HoldList.Count();
                var value = BufferList.GetSysSettingById("Retail_Sales_MaxPendingOrderNum").Value;
                if (count >= value.VarToInt())
                {
                    MessageHelper.ShowInfo("超过最大挂单限制，请先处理其他挂单。");
                    return;
                }
                #endregion

                Retail retail = new Retail();
                // The id is taken from the sale being re-held when there is one. Otherwise it is
                // the largest numeric held id plus one, or 1 when nothing is held. For example,
                // held ids "2" and "10" sort numerically to 10, giving "11"; string order would
                // have picked "2".
                int id = 1;
                if (!string.IsNullOrEmpty(retailPageBase.HoldedId)) //如果挂单Id不为空，则表示重挂单
                {
                    id = retailPageBase.HoldedId.VarToInt();
                }
                else if(SheetIdInfo.HoldList.Count > 0)
                {
                    id = SheetIdInfo.HoldList.OrderBy(a => a.Key.Id.VarToInt()).Last().Key.Id.VarToInt() + 1;
                }
                retail.Id = id.ToString();
                // Without a current member, both member fields are saved as empty strings.
                // LoadHoldedRetail then skips the member lookup.
                retail.VipId = retailPageBase.vipMain != null ? retailPageBase.vipMain.Id : string.Empty;
                retail.VipName = retailPageBase.vipMain != null ? retailPageBase.vipMain.VipName : string.Empty;
                retail.OperDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                retail.Memo = retailPageBase.memoStr;
                // The held amount is the promotion-adjusted total shown in the header, not a sum
                // recomputed from the lines.
                retail.Amount = retailPageBase.retailLogo1.headerBalance1.SumPromotionPrice;
                retail.AssistantId = AssistantSets.AssistantId;
                retail.SellWayName = TempRetail.Sellwaystr;
                // RetailEntryList is left empty; the lines are held as the live controls in
                // itemLst instead.
                retail.RetailEntryList = new List<RetailEntry>();

                StringBuilder debugLogtips = new StringBuilder("（未取）挂单：");
                debugLogtips.AppendFormat("金额合计：{0}", retail.Amount.ToString("f2") + "元；");
                List<ItemSellDetailEntry> itemLst = new List<ItemSellDetailEntry>();
                // ToList copies the control collection before iterating. Each handler is removed
                // with a new delegate over the same target and method, which delegate equality
                // matches, so LoadHoldedRetail can attach them again without doubling clicks.
                foreach (ItemSellDetailEntry er in leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().ToList())
                {
                    er.Click -= new EventHandler(leftList1.ele_RetailClick);
                    er.ItemManageClick -= new EventHandler(leftList1.ele_ItemManageClick);
                    itemLst.Add(er);
                    debugLogtips.AppendFormat("【商品：{0}，数量：{1}，售价：{2}，小计：{3}】；", er.ItemName, er.ItemQuantity, er.ItemSellprice.ToString("f2") + "元", er.ItemPriceSum.ToString("f2") + "元");
                }
                // The Retail object is the dictionary key, and the page's own controls become the
                // held lines.
                SheetIdInfo.HoldList.Add(retail, itemLst);

                TempRetail.HoldList(retail, itemLst);
                Share.Log("挂单成功,单号" + retail.Id + "。", true);
                MessageHelper.ShowInfo("挂单成功,单号" + retail.Id + "。");

                // The log record carries the amount, the ItemHold key, operator, duty time, POS
                // and the line details built above.
                new DorraVik.UserLogBll().InsertItemHoldInfo(retail.Amount, RetailFun.ItemHold.ToString() + retail.Id, User.oper.Id, _SysSetting.DutyTime, User.posId, debugLogtips.ToString());
                // The page is reset only after the hold has been stored and logged; then the
                // automatic member setup runs for the next sale.
                LoadRetailPage(null, null, false);
                retailPageBase.RetailAutoSetVip();


            }
            catch (Exception)
            {
                // Any exception in the block lands here, including a failed setting lookup. Only a
                // fixed message is logged and shown, without the exception details, and steps
                // already done before the failure are not undone.
                Share.Log("挂单失败。", true);
                MessageHelper.ShowInfo("挂单失败。");
            }
        }

        /// <summary>
        /// 验证购买赠送商品
        /// </summary>
        /// <param name="ItemPromotionId">活动id</param>
        public DataTable ValidatePGItemStock(string ItemPromotionId,double QtyInt)
        {
            // One row per item of the promotion for this POS branch is returned; each row is
            // adjusted or dropped below.
            DataTable dt = new DorraVik.PromotionBLL().GetList(ItemPromotionId, User.posBranchId, BufferList.OnlySaleReserveItem);
            DorraVik.ItemBLL itemBll = new DorraVik.ItemBLL();
            // After each RemoveAt the index is stepped back, because the next row shifts into
            // position i and would otherwise be skipped.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string ItemId = dt.Rows[i]["ItemId"].ToString();
                string Barcode = dt.Rows[i]["Barcode"].ToString();
                bool isBarodeUnit = false;
                ItemBarcodeUnit itemBarUnit = itemBll.SelectItemBarcodeUnit(Barcode, User.posBranchId);
                // When the barcode is a unit barcode, the row takes the unit's retail price and
                // unit name. The name becomes BarCodeName, or the item name with the unit in
                // brackets when BarCodeName is empty; for example "Cola" with unit "Box" becomes
                // "Cola(Box)".
                if (itemBarUnit != null)//商品是否为规格
                {
                    isBarodeUnit = true;
                    dt.Rows[i]["IsItemBarcodeUnit"] = 1;
                    dt.Rows[i]["ReferReatailPrice"] = itemBarUnit.RetailPrice;
                    if (string.IsNullOrEmpty(itemBarUnit.BarCodeName))
                        dt.Rows[i]["ItemName"] = dt.Rows[i]["ItemName"]?.ToString() + "(" + itemBarUnit.UnitName + ")";
                    else
                        dt.Rows[i]["ItemName"] = itemBarUnit.BarCodeName;
                    dt.Rows[i]["UnitName"] = itemBarUnit.UnitName;
                }
                #region 如果此商品不存在，则从集合中移除
                // The cached item list is copied on every pass. A row whose ItemId is not in the
                // cache is dropped, even after its unit fields were filled above.
                List<Item> cacheItemList = new List<Item>();
                cacheItemList.AddRange(CacheInfo.ItemList.ToArray());
                if (cacheItemList.AsParallel().Where(a => a.Id == ItemId).Count() == 0)
                {
                    dt.Rows.RemoveAt(i);
                    i--;
                    continue;
                }
                #endregion
                #region 单品数量
                // Quantities scale with QtyInt. For example, a threshold of 2 per set with QtyInt
                // 3 gives 6, and UserQty starts at the same 6.
                dt.Rows[i]["ThresholdQty"] = (dt.Rows[i]["ThresholdQty"].VarToFloat() * QtyInt).ToString();
                dt.Rows[i]["UserQty"] = dt.Rows[i]["ThresholdQty"];
                dt.Rows[i]["PresentChooseNum"] = dt.Rows[i]["PresentChooseNum"];
                #endregion
                #region 系统参数
                // The global negative-stock setting applies when the branch's Other2 is empty or
                // "3"; any other branch value replaces it. The branch is loaded again on each row.
                string value = BufferList.GetSysSettingById("System_Stock_NegativeAlert").Value;
                //##如果分店负库存控制参数为3，则使用分店自定义的负库存控制参数，为1或者2则使用分店的
                var branch = new DorraVik.BranchBLL().Load(User.posBranchId);
                var branchValue = branch.Other2;
                if (!string.IsNullOrEmpty(branchValue) && branchValue != "3")
                {
                    value = branchValue;
                }
                //##如果分店负库存控制参数为允许负库存 则限制组合商品数量
                if (value == "2"
                    && dt.Rows[i]["StockFlag"].Equals("1") && MainMenuForm.isInternet)
                {
                    #region 剩余库存判断
                    // The stock cap runs only when the effective setting is "2", StockFlag is "1"
                    // and the POS is online. Available stock is the storage stock minus this
                    // item's quantity already on the page. Only lines with pickup type "0" and a
                    // price above zero count, converted to base units with UnitFactor and rounded
                    // to 3 places.
                    string itemId = dt.Rows[i]["ItemId"].ToString();
                    double stockQty = dt.Rows[i]["ThresholdQty"].ToString().VarToFloat();
                    double sumItemQtyinRetailPage =
                        leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.ItemId == itemId && a.PickUpType == "0" && a.ItemSellprice > 0).Sum(a => a.ItemQuantity * a.UnitFactor).VarToFloat(3);
                    ItemClient client = new ItemClient();
                    double nowBranchQty = client.GetBranchStockNum(itemId, User.posStorageId, "0") - sumItemQtyinRetailPage; //#库中还有多少商品
                    if (isBarodeUnit)
                    {
                        // For unit barcodes, stock is turned into whole units and truncated. For
                        // example, stock 30 minus 1 on the page gives 29; with a unit factor of 12
                        // that is 2.41, so 2.
                        nowBranchQty = nowBranchQty / itemBarUnit.UnitFactor;
                        nowBranchQty = (int)nowBranchQty;  //##乘以箱率后    再取整 
                    }
                    if (nowBranchQty <= 0)
                    {
                        // A gift item with no remaining stock is dropped from the returned table.
                        dt.Rows.RemoveAt(i);
                        i--;
                        continue;
                    }
                    else
                    {
                        // ThresholdQty and UserQty are capped at what is in stock.
                        if (nowBranchQty < stockQty)
                        {
                            // For example, a threshold of 6 with 4 available caps both
                            // ThresholdQty and UserQty at 4.
                            stockQty = nowBranchQty;
                        }
                        dt.Rows[i]["ThresholdQty"] = stockQty;
                        dt.Rows[i]["UserQty"] = stockQty;
                    }
                    #endregion
                }
                #endregion
            }
            // The result holds only the remaining rows, with quantities already scaled and capped.
            return dt;
        }

        /// <summary> 积分计算
        /// 
        /// 单价5元
        /// A有特定积分方式  5/10*10=10
        /// 
        /// 1.先看这个商品有没有积分方式（1：是否叠加  2：是否参加活动）  是则产生
        /// 
        /// </summary>
        /// <param name="RetailMaster"></param>
        /// <param name="Vip"></param>
        /// <returns></returns>
        public double Integral(Retail RetailMaster, Vip Vip)
        {
            #region 根据参数获取板
            //默认参加活动的商品也参与会员积分
            bool Vip_Integral_PromotionItem = BufferList.GetSysSettingById("Vip_Integral_PromotionItem").Value == "1";
            //【按商品类别积分】
            // 是否启用按类别积分
            bool Vip_Intgetral_ItemCls_Flag = BufferList.GetSysSettingById("Vip_Intgetral_ItemCls_Flag").Value == "1";
            //【按商品品牌积分】
            // 是否启用按品牌积分
            bool Vip_Intgetral_ItemBrand_Flag = BufferList.GetSysSettingById("Vip_Intgetral_ItemBrand_Flag").Value == "1";
            // 是否开启积分取整
            bool Vip_Integral_Integer = BufferList.GetSysSettingById("Vip_Integral_Integer").Value == "1";
            //礼券消费累参与积分计算
            bool Vip_Integral_GiftCertificate = BufferList.GetSysSettingById("Vip_Integral_GiftCertificate").Value == "1";
            //除人工调价累参与积分计算
            bool Vip_Integral_Manualprice = BufferList.GetSysSettingById("Vip_Integral_Manualprice").Value == "1";
            #endregion

            #region 一些默认返回值的情况
            // A zero amount earns nothing. A missing VipId is filled from Vip, which changes the
            // caller's RetailMaster.
            if (RetailMaster.Amount == 0)
            {
                return 0;
            }
            if (string.IsNullOrEmpty(RetailMaster.VipId))
            {
                if (Vip != null)
                {
                    RetailMaster.VipId = Vip.Id;
                }
                else
                {
                    return 0;
                }
            }
            // A sale that carries a VipId but no Vip object still earns nothing.
            if (Vip == null) return 0;

            //会员等级
            VipCls VipCls = new DorraVik.VipClsBLL().Load(Vip.VipClsId, User.Retail_OpenYs, Vip);
            // Points need a member level that exists and has IntegralFlag "1".
            if (VipCls == null || string.IsNullOrEmpty(VipCls.Id)) //不存在会员等级
            {
                return 0;
            }
            if (VipCls.IntegralFlag != "1") //此等级不予计算积分
            {
                return 0;
            }
            // For every sell way other than "B", the amount's magnitude must reach the level's
            // Integralcondition. "B" skips this threshold.
            if (RetailMaster.SellWay != "B")//退货可以任意金额退掉积分
            {
                //达到此积分方式指定消费档期 正负积分都可计算 例如 消费档期100  消费-136元 可获得136即149.6积分
                if (Math.Abs(RetailMaster.Amount) < VipCls.Integralcondition) return 0;
            }
            #endregion

            //流水账得到实际积分
            double totalIntegral = 0;
            // Each line goes through a fixed precedence, and the first rule that applies wins
            // through continue. The order is: item score, then vetoes from the unit barcode, class
            // and brand flags, then the exact class rule, a parent class rule, the brand rule, and
            // finally the base rule. Lines with a zero SubAmt are skipped.
            foreach (RetailEntry er in RetailMaster.RetailEntryList)
            {
                if (er.SubAmt == 0) continue;
                //如果【默认参加活动的商品也参与会员积分】为“否”，则跳过所有活动的商品
                if (!(!Vip_Integral_PromotionItem && er.PromotionFlag == "1"))
                {
                    //如果【除人工调价累参与积分计算】为“否”，则跳过促销标识为2的商品
                    if (!(!Vip_Integral_Manualprice && er.PromotionFlag == "2"))
                    {
                        // 判断此商品是否允许积分
                        Item item = new DorraVik.ItemBLL().SelectItem(User.posBranchId, er.ItemId, "", true, "", "", false, false).First();
                        if (item.IntegralFlag == "0") continue;  //此商品不允许积分
                        if (item.IntegralFlag == "1" && item.IntegralScore != 0)  //按商品设置 积分 为自定积分
                        {
                            // The item's own score is per base unit and ignores price. For
                            // example, score 2, ActualQty 3 and UnitFactor 1 give 6 points.
                            double tempC = item.IntegralScore * er.ActualQty * er.UnitFactor;
                            totalIntegral += tempC;

                            Share.Log(string.Format("商品【{0}】,商品积分【{1}】,当前总积分:【{2}】", item.Id, tempC, totalIntegral), true);
                            continue; //商品特定积分 将不再使用商品类别积分和品牌积分
                        }
                        ItemBarcodeUnit ibu = new DorraVik.ItemBLL().SelectItemBarcodeUnit(er.BarCode, User.posBranchId);
                        //如果是规格的
                        if (ibu != null && ibu.IntegralFlag != "1") continue;  //此商品不允许积分
                        ItemCls ic = new DorraVik.ItemClsBLL().GetItemClsById(item.ItemClsId);
                        //如果商品类别不允许
                        if (ic != null && ic.IntegralFlag != "1") continue;  //此商品不允许积分
                        ItemBrand ItemBrand = new DorraVik.ItemBrandBLL().GetItemBrandById(item.ItemBrandId);
                        //商品品牌不允许
                        if (ItemBrand != null && ItemBrand.IntegralFlag != "1") continue;  //此商品不允许积分
                        var vipBaseIntegralBLL = new DorraVik.VipBaseIntegralBLL();
                        if (Vip_Intgetral_ItemCls_Flag)
                        {
                            //产品类别积分
                            var pic = new DorraVik.VipBaseIntegralBLL().GetVipBaseIntegralItemClsList(User.posBranchId, VipCls.Id);
                            if (pic.Count() > 0)
                            {
                                // The exact class rule must match the item's class, this branch
                                // and this level. Points are SubAmt / ConsAmt * IntegralScore; for
                                // example, 45 spent with a rule of 1 point per 10 gives 4.5.
                                var pi = pic.Where(x => x.IntegralRangeCode.Trim() == item.ItemClsId && x.BranchId.Trim() == User.posBranchId && x.VipClsId == VipCls.Id).FirstOrDefault();
                                if (pi != null && pi.ConsAmt != 0 && pi.IntegralScore != 0)
                                {
                                    var lineIntegral = er.SubAmt / pi.ConsAmt * pi.IntegralScore;
                                    totalIntegral += lineIntegral;
                                    Share.Log(string.Format("商品【{0}】,指定类别积分规则积分【{1}】,当前总积分:【{2}】", item.Id, lineIntegral, totalIntegral), true);
                                    continue;//商品类别 将不再使用基础积分设置
                                }
                                //按当前商品类别，取得所属的上级类别的积分规则
                                var topIntegralItemCls = new DorraVik.ItemClsBLL().GetClsListByChild(item.ItemClsId)
                                    .Join(pic, x => x.Id, y => y.IntegralRangeCode, (x, y) => y)
                                    .OrderByDescending(a => a.IntegralRangeCode)
                                    .OrderByDescending(a => a.VipClsId)
                                    .OrderByDescending(a => a.BranchId)
                                    .ToList();
                                //按商品子类积分
                                if (topIntegralItemCls != null && topIntegralItemCls.FirstOrDefault() != null && topIntegralItemCls.FirstOrDefault().ConsAmt != 0 && topIntegralItemCls.FirstOrDefault().IntegralScore != 0)
                                {
                                    var lineIntegral = er.SubAmt / topIntegralItemCls.FirstOrDefault().ConsAmt * topIntegralItemCls.FirstOrDefault().IntegralScore;
                                    totalIntegral += lineIntegral;
                                    Share.Log(string.Format("商品【{0}】,指定子类别积分规则积分【{1}】,当前总积分:【{2}】", item.Id, lineIntegral, totalIntegral), true);
                                    continue;//商品类别 将不再使用基础积分设置
                                }


                            }
                        }
                        if (Vip_Intgetral_ItemBrand_Flag)
                        {
                            //品牌积分
                            var pib = vipBaseIntegralBLL.GetVipBaseIntegralItemBrandList(User.posBranchId, VipCls.Id, item.ItemBrandId);
                            // The brand rule uses the same formula and is checked only when no
                            // class rule applied and brand points are switched on.
                            if (pib != null && pib.FirstOrDefault() != null && pib.FirstOrDefault().ConsAmt != 0 && pib.FirstOrDefault().IntegralScore != 0)
                            {
                                var lineIntegral = er.SubAmt / pib.FirstOrDefault().ConsAmt * pib.FirstOrDefault().IntegralScore;
                                totalIntegral += lineIntegral;
                                Share.Log(string.Format("商品【{0}】,指定商品品牌积分规则积分【{1}】,当前总积分:【{2}】", item.Id, lineIntegral, totalIntegral), true);
                                continue;//品牌积分 将不再使用基础积分设置
                            }
                        }
                        // 按全场积分规则计算
                        var pei = new DorraVik.VipBaseIntegralBLL().GetVipBaseIntegralItemList(User.posBranchId, VipCls.Id);
                        // The base rule is last and needs no continue. When it is missing or has a
                        // zero amount or score, the line adds nothing.
                        if (pei != null && pei.FirstOrDefault() != null && pei.FirstOrDefault().ConsAmt != 0 && pei.FirstOrDefault().IntegralScore != 0)
                        {
                            var lineIntegral = er.SubAmt / pei.FirstOrDefault().ConsAmt * pei.FirstOrDefault().IntegralScore;
                            totalIntegral += lineIntegral;
                            Share.Log(string.Format("商品【{0}】,基础积分规则积分【{1}】,当前总积分:【{2}】", item.Id, lineIntegral, totalIntegral, totalIntegral), true);
                        }
                    }
                }
            }
            //经过以上积分获得的temp为总积分

            if (totalIntegral == 0) return 0;
            // 按使用礼券金额按比例折算积分
            double rateV = RetailMaster.RetailPayList.Where(x => x.PayWay != "N" || Vip_Integral_GiftCertificate).Sum(x => x.PayAmt * x.ExchangeRate * (x.SellWay == "D" ? -1 : 1)) / RetailMaster.Amount;
            // The share is capped at 1, so overpayment such as cash with change cannot raise the
            // points.
            if (rateV > 1)
            {
                rateV = 1;
            }
            totalIntegral = totalIntegral * rateV;
            Share.Log(string.Format("礼券消费允许积分【{0}】,当前总积分:【{1}】", rateV, totalIntegral), true);

            //去除不能用于积分的支付方式
            List<Payment> listPay = new DorraVik.PaymentBLL().LoadPosPayMent().Where(a => a.Integral != "1").ToList();

            //剩下的部分为不允许使用积分的支付方式
            double ratePay = RetailMaster.RetailPayList.Where(x => listPay.Select(i => i.Id).Contains(x.PayWay)).Sum(x => x.PayAmt * x.ExchangeRate * (x.SellWay == "D" ? -1 : 1)) / RetailMaster.Amount;
            // 去除不允许积分的支付方式（例如：使用银行卡消费）
            if (ratePay > 1)
            {
                ratePay = 1;
            }
            totalIntegral = totalIntegral * ratePay;
            Share.Log(string.Format("付款方式不积分【{0}】,当前总积分:【{1}】", ratePay, totalIntegral), true);


            // The multiplier depends on the sale date, branch, member birthday and level. A result
            // of 0 means no multiplier, so the points are left as they are.
            double multNumber = new DorraVik.VipMultipleIntegralBLL().GetMultipleIntegralList(RetailMaster.OperDate, User.posBranchId, Vip.Birthday, VipCls.Id);
            if (multNumber != 0)
            {
                totalIntegral = totalIntegral * multNumber;
            }
            Share.Log(string.Format("多倍积分设置【{0}】,当前总积分:【{1}】", multNumber, totalIntegral), true);

            if (Vip_Integral_Integer)  //整数积分
            {
                // The value is rounded to 2 decimals first and then floored toward zero by
                // magnitude. For example, 12.996 becomes 13.00 and then 13, and -4.7 becomes -4.
                totalIntegral = BaseUtil.VarToFloat(totalIntegral, 2);
                if (totalIntegral < 0)//正负一样 2014.04.30
                {
                    totalIntegral = Math.Floor(Math.Abs(totalIntegral)) * -1;
                }
                else
                {
                    totalIntegral = Math.Floor(totalIntegral);
                }
                Share.Log(string.Format("积分取整,当前总积分:【{0}】", totalIntegral), true);
            }

            // A return ("B") with a VoucherId deducts points, and the amount deducted is capped at
            // the original sale's IntegralFlow. That value is read from
            // ReturnRetail.retailEntrydt, or from searchReturnRetail when it reads 0. For example,
            // 30 computed against an original 20 returns -20, and 12 returns -12.
            if (RetailMaster.SellWay == "B" && !string.IsNullOrEmpty(RetailMaster.VoucherId))//退货单
            {
                if (Vip != null && !string.IsNullOrEmpty(Vip.Id) && ReturnRetail.retailEntrydt != null && ReturnRetail.retailEntrydt.Rows.Count > 0)
                {
                    double originalIntegral = BaseUtil.VarToFloat(ReturnRetail.retailEntrydt.Rows[0]["IntegralFlow"]);
                    if (originalIntegral == 0)
                    {
                        DataTable dr = new DorraVik.RetailBLL().searchReturnRetail(RetailMaster.VoucherId, BravoVo.MenuSetting.MainMenuForm.isInternet);
                        if (dr != null && dr.Rows.Count > 0)
                        {
                            originalIntegral = BaseUtil.VarToFloat(dr.Rows[0]["IntegralFlow"]);
                        }
                    }
                    if (Math.Abs(totalIntegral) > originalIntegral)
                    {
                        totalIntegral = Math.Abs(originalIntegral) * -1;
                        return totalIntegral;
                    }
                    else
                    {
                        return Math.Abs(totalIntegral) * -1;
                    }
                }
                else
                {
                    // A return without a VoucherId, member or loaded return lines yields no
                    // points.
                    return 0;
                }

            }
            else
            {
                // For non-return sales, the points are returned as computed, after the rates, the
                // multiplier and any rounding.
                return totalIntegral;
            }
        }
	}
}
