/*
 * Prices one sale line using member pricing and a chain of promotions, and returns one or two
 * priced records whose quantities together cover the line. GetItemPricebyPromotion first sets a
 * base member price, through GetYsGetVIPPrice when User.Retail_OpenYs is set and through
 * PromotionBLL.GetVIPPrice otherwise. It then asks PromotionBLL for a quantity-threshold
 * promotion, a per-item promotion with a unit cap, and brand, category and supplier promotions;
 * each is taken only when it lowers the price. When MenuSetting.MainMenuForm.isInternet is true,
 * member-restricted promotions are checked against VipClient usage counts. Every record is finally
 * raised to the item's minimum retail price if it falls below it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalnoVo;
using DorraVik;
using BravoVo.Setting;
using BravoVo.App_Code;
using Quanerel.Core;
using CybeLix;
using PelroTor;

namespace BravoVo
{
    public class PromotionManage
    {
        /// <summary>
        /// Returns a list whose first record holds the full absolute quantity, unless the per-item
        /// promotion allows fewer units than are sold; then two records come back, with the
        /// discounted one first. isPay matters only when the per-item promotion gives points. When
        /// VipPriceFlag is false, member pricing is skipped and VIPprices stays at RetailPrice.
        /// </summary>
        public List<ItemrecordModel> GetItemPricebyPromotion(string BranchId, Vip mainVip, Item itemObj, bool isPay = false, bool VipPriceFlag = true)
        {
            List<ItemrecordModel> IrecordsList = new List<ItemrecordModel>();
            PromotionBLL bll = new PromotionBLL();

            // This is the base price that every later promotion is compared against and capped at.
            // It stays at RetailPrice unless the member-price lookup below runs.
            double VIPprices = itemObj.RetailPrice;
            bool isVipPrice = false; // 会员价
            bool isPrefProduct = false;

            if (VipPriceFlag)
            {
                #region 免会员价销售
                // nmember is used only for the member-price lookup, and clearing it prices the
                // item as for a non-member. mainVip is still passed unchanged to all the promotion
                // lookups below.
                Vip nmember = mainVip;
                if (mainVip != null)
                {
                    SysSetting FreeVip = BufferList.GetSysSettingById("Retail_Balance_NoDiscount");
                    SysSetting Stype = BufferList.GetSysSettingById("Retail_Balance_Type");
                    if (!User.Retail_OpenYs)
                    {
                        VipCls entity = new VipClsBLL().Load(mainVip.VipClsId);
                        // This rule applies only when Retail_Balance_NoDiscount is "1",
                        // Retail_Balance_Type is "0" and the member's class has SavingFlag "1".
                        if (FreeVip != null && FreeVip.Value == "1" && Stype.Value == "0" && entity.SavingFlag == "1")
                        {
                            SysSetting FreeBalance = BufferList.GetSysSettingById("Retail_Balance_Min");
                            double B1 = (FreeBalance == null ? 0 : Convert.ToDouble(FreeBalance.Value));
                            // The member price is dropped when the configured minimum exceeds the
                            // usable balance (balance minus the class LimitBalance), or when the
                            // minimum and the balance are both zero. Example: minimum 100, balance
                            // 150 and LimitBalance 80 give 70 usable; 100 > 70, so the item is
                            // priced as for a non-member.
                            if ((B1 > (mainVip.Balance - entity.LimitBalance)) || (B1 == mainVip.Balance && mainVip.Balance == 0))
                            {
                                nmember = null;
                            }
                        }
                    }
                    else
                    {
                        #region 有赞会员
                        // The same balance rule holds on the Retail_OpenYs path, but without the
                        // class lookup. Here the full balance is compared, and SavingFlag is not
                        // checked.
                        if (FreeVip != null && FreeVip.Value == "1" && Stype.Value == "0")
                        {
                            SysSetting FreeBalance = BufferList.GetSysSettingById("Retail_Balance_Min");
                            double B1 = (FreeBalance == null ? 0 : Convert.ToDouble(FreeBalance.Value));
                            if ((B1 > (mainVip.Balance)) || (B1 == mainVip.Balance && mainVip.Balance == 0))
                            {
                                nmember = null;
                            }
                        }
                        #endregion
                    }
                }
                #endregion

                #region 交易时查询会员价
                Share.DebugLog("获取会员价", true);

                if (User.Retail_OpenYs)
                {
                    VIPprices = GetYsGetVIPPrice(BranchId, nmember, itemObj, ref isVipPrice, ref isPrefProduct);
                }
                else
                {
                    VIPprices = bll.GetVIPPrice(BranchId, nmember, itemObj, ref isVipPrice);
                }
                Share.DebugLog("获取会员价完成", true);
                #endregion
            }

            #region 满一定件数后 折扣/特价
            double M1_DiscountPrices1 = 0;
            bool M1_IsVipPrice = false;
            bool M1_IsPrefProduct = false;
            Share.DebugLog("获取满一定件数后 折扣/特价 后的价格", true);
            // This is the quantity-threshold promotion. It returns the sheet id and fills
            // M1_DiscountPrices1, where a price of 0 means no promotion applies.
            string M1_PromotionSheetId = bll.GetItemPC(BranchId, mainVip, itemObj, VIPprices, User.Retail_OpenYs, ref M1_DiscountPrices1, ref M1_IsVipPrice, ref  M1_IsPrefProduct);
            // For member-only promotions when online, the server decides whether the member still
            // has uses left. If not, the price is zeroed so the promotion is ignored below, though
            // its sheet id remains. Offline, the check is skipped and the promotion stands.
            if (!string.IsNullOrEmpty(M1_PromotionSheetId) & M1_IsVipPrice && MenuSetting.MainMenuForm.isInternet)
            {
                Share.DebugLog("校验会员限次(获取后台服务器)", true);
                if (!new VipClient().GetVipDayMonthRetailTimes(mainVip.Id, M1_PromotionSheetId, User.posBranchId))
                {
                    M1_DiscountPrices1 = 0;
                }
            }
            #endregion

            #region 指定商品 折扣 / 特价 赋值
            double M2_DiscountIntegral1 = 0;
            double M2_AllowedDiscountQty1 = 0;
            double M2_DiscountPrices1 = 0;
            double M2_AllowedDiscountQty1Y = 0;
            double M2_AllowedDiscountQty1M = 0;
            bool M2_IsVipPrice = false;
            bool M2_IsPrefProduct = false;
            Share.DebugLog("获取指定商品 折扣 / 特价 后的价格 以及能适应特价的数量", true);
            // This is the per-item promotion. Besides the price, it returns the units allowed at
            // that price, the per-member day limit (Qty1Y) and month limit (Qty1M), and the points
            // given.
            string M2_PromotionSheetId = bll.GetItemPS(BranchId, mainVip, itemObj, VIPprices, User.Retail_OpenYs, ref M2_AllowedDiscountQty1, ref M2_DiscountPrices1,
                ref M2_AllowedDiscountQty1Y, ref M2_AllowedDiscountQty1M, ref M2_DiscountIntegral1, ref M2_IsVipPrice, ref  M2_IsPrefProduct
                );
            if (!string.IsNullOrEmpty(M2_PromotionSheetId) & M2_IsVipPrice && MenuSetting.MainMenuForm.isInternet)
            {
                Share.DebugLog("指定商品 折扣 / 特价 校验会员限次(获取后台服务器)", true);
                if (!new VipClient().GetVipDayMonthRetailTimes(mainVip.Id, M2_PromotionSheetId, User.posBranchId))
                {
                    M2_DiscountPrices1 = 0;
                }
            }
            // Member quantity limits are enforced only online, only for a member with an Id, and
            // only when some limit is set. The server returns the units this member has already
            // bought today and this month under this item and sheet.
            if (MenuSetting.MainMenuForm.isInternet && mainVip != null && !string.IsNullOrEmpty(mainVip.Id) && (M2_AllowedDiscountQty1Y + M2_AllowedDiscountQty1M) > 0)
            {
                Share.DebugLog("商品会员限购(获取后台服务器)", true);
                GetVipDayMonthRetailNumResponse response = new VipClient().GetVipDayMonthRetailNum(itemObj.Id,itemObj.BarCode, mainVip.Id,M2_PromotionSheetId);
                double VipDayNum = response.VipDayLimitNum;
                double VipMonthNum = response.VipMonthLimitNum;
                if (M2_AllowedDiscountQty1M > 0)
                {
                    // The allowed units become the smallest remaining allowance. Example: allowed
                    // 5 with a month limit of 10 and 8 used gives min(5, 2) = 2. A day limit of 3
                    // with 3 used then gives 0, and the promotion is cleared just below.
                    M2_AllowedDiscountQty1 = Math.Min(M2_AllowedDiscountQty1, M2_AllowedDiscountQty1M - VipMonthNum);
                }
                if (M2_AllowedDiscountQty1Y > 0)
                {
                    M2_AllowedDiscountQty1 = Math.Min(M2_AllowedDiscountQty1, M2_AllowedDiscountQty1Y - VipDayNum);
                }
                if (M2_AllowedDiscountQty1 <= 0)
                {
                    M2_PromotionSheetId = string.Empty;
                    M2_AllowedDiscountQty1 = 0;
                    M2_DiscountPrices1 = 0;
                }
            }
            #endregion

            #region 促销结构赋值
            Share.DebugLog("开始构建促销结构", true);
            ItemrecordModel irecords = new ItemrecordModel();
            // The first record starts as the whole line at the member price, or at the retail
            // price when VIPprices is not positive. It carries the member flags from the base
            // lookup and the per-item points.
            IrecordsList.Add(irecords);
            IrecordsList.First().IsVipPrice = isVipPrice;
            IrecordsList.First().IsPrefProduct = isPrefProduct;
            IrecordsList.First().ItemPrice = itemObj.RetailPrice;
            IrecordsList.First().ItemQuantity = Math.Abs(itemObj.ItemQty);
            IrecordsList.First().PromotionIntegral = M2_DiscountIntegral1;
            if (VIPprices > 0)
            {
                IrecordsList.First().ItemPrice = VIPprices;
            }
            bool IsExecute = false;
            // A per-item promotion that gives points is honoured only at payment, only with units
            // left, and only with a price below the member price. Otherwise its points are removed
            // and every promotion step is skipped, leaving only the member price and the
            // minimum-price floor. A promotion with no points always goes ahead.
            if ((M2_DiscountIntegral1 > 0 & isPay && M2_AllowedDiscountQty1 > 0 && VIPprices > M2_DiscountPrices1) || M2_DiscountIntegral1 == 0)
            {
                IsExecute = true;
            }
            else
            {
                IrecordsList.First().PromotionIntegral = 0;
            }
            if (IsExecute)
            {
                #region 设置满一定件数后 折扣/特价 为最低价
                // The threshold price replaces the current price only when it is positive and
                // lower.
                if (IrecordsList.First().ItemPrice > M1_DiscountPrices1 && M1_DiscountPrices1 > 0)
                {
                    IrecordsList.First().ItemPrice = M1_DiscountPrices1;
                    IrecordsList.First().PromotionSheetId = M1_PromotionSheetId;
                    IrecordsList.First().AllPromotionSheetId = M1_PromotionSheetId;
                    IrecordsList.First().IsVipPrice = M1_IsPrefProduct;
                }
                #endregion

                #region 促销数量结果赋值
                Share.DebugLog("促销数量结果赋值", true);
                // The per-item price wins when it is positive and not higher than the current
                // price, so an equal price still attaches its sheet id.
                if (IrecordsList.First().ItemPrice >= M2_DiscountPrices1 && M2_DiscountPrices1 > 0)
                {
                    // When units are limited the line is split. Example: selling 5 with 2 allowed
                    // leaves the first record at 3 units at the current price and adds a record of
                    // 2 units at the promotion price.
                    if (M2_AllowedDiscountQty1 < Math.Abs(itemObj.ItemQty))
                    {
                        ItemrecordModel irecords2 = new ItemrecordModel();
                        irecords2.ItemPrice = M2_DiscountPrices1;
                        irecords2.ItemQuantity = M2_AllowedDiscountQty1;
                        irecords2.PromotionSheetId = M2_PromotionSheetId;
                        irecords2.AllPromotionSheetId = M2_PromotionSheetId;
                        irecords2.IsVipPrice = M2_IsPrefProduct;
                        irecords2.PromotionIntegral = M2_DiscountIntegral1;
                        IrecordsList.Add(irecords2);
                        IrecordsList.First().ItemQuantity = Math.Abs(itemObj.ItemQty) - M2_AllowedDiscountQty1;
                    }
                    else
                    {
                        IrecordsList.First().ItemPrice = M2_DiscountPrices1;
                        IrecordsList.First().PromotionSheetId = M2_PromotionSheetId;
                        IrecordsList.First().AllPromotionSheetId = M2_PromotionSheetId;
                        IrecordsList.First().IsVipPrice = M2_IsPrefProduct;
                    }
                    // This moves the promotion record to the front when the line was split; with a
                    // single record it changes nothing.
                    IrecordsList.Reverse();
                }
                #endregion

                #region 商品品牌促销单价格(一类)
                Share.DebugLog("促销数量结果赋值", true);
                // Each record still without a sheet id tries the brand promotion, then category,
                // then supplier. The first one that lowers the price sets a sheet id, and the
                // later levels are then skipped for that record.
                foreach (ItemrecordModel item in IrecordsList)
                {
                    if (string.IsNullOrEmpty(item.PromotionSheetId))
                    {
                        #region 商品品牌促销单价格(一类)
                        double openSalePrice = 0;
                        bool IsOpenSalePrice = false;
                        bool isVipPrice1 = false;
                        Share.DebugLog("获取商品品牌促销单价格(一类)(本地接口)", true);
                        string openPromotionSheetId = bll.GetItemPLbrandPrice(BranchId, mainVip, itemObj, VIPprices, User.Retail_OpenYs, ref openSalePrice, ref IsOpenSalePrice, ref isVipPrice1);
                        // The same member usage check as above applies here: a refusal zeroes the
                        // price, so the lowering test that follows fails.
                        if (!string.IsNullOrEmpty(openPromotionSheetId) & IsOpenSalePrice && MenuSetting.MainMenuForm.isInternet)
                        {
                            Share.DebugLog("获取商品品牌促销单价格(一类) 获取会员限次(服务器接口)", true);
                            if (!new VipClient().GetVipDayMonthRetailTimes(mainVip.Id, openPromotionSheetId, User.posBranchId))
                            {
                                openSalePrice = 0;
                            }
                        }
                        if (item.ItemPrice > openSalePrice && openSalePrice > 0)
                        {
                            item.ItemPrice = openSalePrice;
                            item.PromotionSheetId = openPromotionSheetId;
                            item.AllPromotionSheetId = openPromotionSheetId;
                            item.IsVipPrice = isVipPrice1;
                        }
                        #endregion
                    }
                    if (string.IsNullOrEmpty(item.PromotionSheetId))
                    {
                        #region 商品类别促销单价格(一类)
                        double openSalePrice = 0;
                        bool IsOpenSalePrice = false;
                        bool isVipPrice1 = false;
                        Share.DebugLog("获取商品类别促销单价格(一类)(本地接口)", true);
                        string openPromotionSheetId = bll.GetItemPLcategory(BranchId, mainVip, itemObj, VIPprices, User.Retail_OpenYs, ref openSalePrice, ref IsOpenSalePrice, ref isVipPrice1);
                        if (!string.IsNullOrEmpty(openPromotionSheetId) & IsOpenSalePrice && MenuSetting.MainMenuForm.isInternet)
                        {
                            Share.DebugLog("获取商品类别促销单价格(一类) 获取会员限次(服务器接口)", true);
                            if (!new VipClient().GetVipDayMonthRetailTimes(mainVip.Id, openPromotionSheetId, User.posBranchId))
                            {
                                openSalePrice = 0;
                            }
                        }
                        if (item.ItemPrice > openSalePrice && openSalePrice > 0)
                        {
                            item.ItemPrice = openSalePrice;
                            item.PromotionSheetId = openPromotionSheetId;
                            item.AllPromotionSheetId = openPromotionSheetId;
                            item.IsVipPrice = isVipPrice1;
                        }
                        #endregion
                    }
                    if (string.IsNullOrEmpty(item.PromotionSheetId))
                    {
                        #region 商品厂家促销单价格(一类)
                        double openSalePrice = 0;
                        bool IsOpenSalePrice = false;
                        bool isVipPrice1 = false;
                        Share.DebugLog("获取商品类别促销单价格(一类)(本地接口)", true);
                        string openPromotionSheetId = bll.GetItemPLsupplier(BranchId, mainVip, itemObj, VIPprices, User.Retail_OpenYs, ref openSalePrice, ref IsOpenSalePrice, ref isVipPrice1);
                        if (!string.IsNullOrEmpty(openPromotionSheetId) & IsOpenSalePrice && MenuSetting.MainMenuForm.isInternet)
                        {
                            Share.DebugLog("获取商品类别促销单价格(一类) 获取会员限次(服务器接口)", true);
                            if (!new VipClient().GetVipDayMonthRetailTimes(mainVip.Id, openPromotionSheetId, User.posBranchId))
                            {
                                openSalePrice = 0;
                            }
                        }
                        if (item.ItemPrice > openSalePrice && openSalePrice > 0)
                        {
                            item.ItemPrice = openSalePrice;
                            item.PromotionSheetId = openPromotionSheetId;
                            item.AllPromotionSheetId = openPromotionSheetId;
                            item.IsVipPrice = isVipPrice1;
                        }
                        #endregion
                    }
                }

                #region 恢复无活动价格
                foreach (var item in IrecordsList)
                {
                    // Any record priced above a positive member price is reset to it. Its
                    // promotion ids are cleared and the base member flag is restored.
                    if (item.ItemPrice > VIPprices && VIPprices > 0)
                    {
                        item.ItemPrice = VIPprices;
                        item.IsVipPrice = isVipPrice;
                        item.PromotionSheetId = string.Empty;
                        item.AllPromotionSheetId = string.Empty;
                    }
                }
                #endregion
                #endregion
            }
            #endregion

            #region 最低价(不判断是否赠送积分)
            // This step runs whether or not the promotions were applied. It raises any record
            // below a positive MinRetailPrice up to that price and keeps its promotion id.
            foreach (ItemrecordModel item in IrecordsList)
            {
                if (itemObj.MinRetailPrice > item.ItemPrice && itemObj.MinRetailPrice > 0)
                {
                    item.ItemPrice = itemObj.MinRetailPrice;
                }
            }
            #endregion
            return IrecordsList;
        }
        /// <summary>
        /// 计算有赞价格
        /// </summary>
        private double GetYsGetVIPPrice(string BranchId, Vip mainVip, Item itemObj, ref bool isVipPrice, ref bool isPrefProduct)
        {
            // Member pricing here applies only for YsVipModel preferentialType 1 or 2. The
            // discount factor is discount/100 only for type 1 on items with POSVipDiscountFlag,
            // and 1 otherwise; for example, a discount of 85 gives 0.85. Type 2 is passed as
            // YsType "0" and type 1 as "1", and isPrefProduct is set in both cases.
            if (mainVip != null && mainVip.YsVipModel != null && (mainVip.YsVipModel.preferentialType == 1 || mainVip.YsVipModel.preferentialType == 2))
            {
                PromotionBLL bll = new PromotionBLL();
                double YsDiscoutn = 1;
                if (mainVip.YsVipModel.preferentialType == 1 && itemObj.POSVipDiscountFlag)
                {
                    YsDiscoutn = mainVip.YsVipModel.discount.Value / 100d;
                }
                string discount = mainVip.YsVipModel.discount.Value.ToString();
                string YsType = mainVip.YsVipModel.preferentialType == 2 ? "0" : "1";
                isPrefProduct = true;
                return bll.GetItemVIPPrice(itemObj, BranchId, "1", YsDiscoutn, discount, YsType, ref isVipPrice);
            }
            else
            if (itemObj.MinRetailPrice > itemObj.RetailPrice && itemObj.MinRetailPrice > 0)
            {
                return itemObj.MinRetailPrice;
            }
            else
            {
                return itemObj.RetailPrice;
            }
        }
    }
}
