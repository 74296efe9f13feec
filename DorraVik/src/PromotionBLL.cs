using System;
using CybeLix;
using MiraRen;
using JalnoVo;
using System.Data;
using Quanerel.Core;

namespace DorraVik
{
    /// <summary>
    /// Promotion lookups for the POS. Nearly every method forwards to PromotionDao and returns its
    /// result unchanged.
    /// </summary>
    public class PromotionBLL
    {
        /// <summary>
        /// 获取当前机构可用的促销活动
        /// </summary>
        /// <param name="PromotionId"></param>
        /// <param name="BranchId"></param>
        /// <param name="onlySaleReserveItem">只查找可预订商品</param>
        /// <returns></returns>
        public DataTable GetList(string PromotionId, string BranchId, bool onlySaleReserveItem = false)
        {
            return new PromotionDao().GetList(PromotionId, BranchId, onlySaleReserveItem);
        }

        /// <summary>
        /// 获取促销活动商品总限次的最后执行日期
        /// </summary>
        /// <returns></returns>
        public string GetOverAlllimitLastDate()
        {
            return new PromotionDao().GetOverAlllimitLastDate();
        }

        /// <summary>
        /// 获取当前商品是否为会员优惠
        /// </summary>
        /// <param name="BranchId">当前机构ID</param>
        /// <param name="mainVip">Vip 对象</param>
        /// <param name="itemObj">Item对象</param>
        /// <param name="isVipPrice"></param>
        /// <returns></returns>
        public double GetVIPPrice(string BranchId, Vip mainVip, Item itemObj, ref bool isVipPrice)
        {
            // Unlike ItemBLL.GetVIPPrice, this exposes whether a member price applied, through
            // isVipPrice.
            return new ItemDAO().GetVIPPrice(BranchId, mainVip, itemObj, ref isVipPrice);
        }

        /// <summary>
        /// 获取当前商品 会员优惠
        /// </summary>
        /// <param name="itemObj"></param>
        /// <param name="BranchId"></param>
        /// <param name="PreferentialFlag"></param>
        /// <param name="Discount"></param>
        /// <param name="PriceType"></param>
        /// <param name="PreferentialType"></param>
        /// <returns></returns>
        public double GetItemVIPPrice(Item itemObj, string BranchId, string PreferentialFlag, double Discount, string PriceType, string PreferentialType, ref bool isVipPrice)
        {
            return new ItemDAO().GetItemVIPPrice(itemObj, BranchId, PreferentialFlag, Discount, PriceType, PreferentialType, ref isVipPrice);
        }

        #region 获取当前商品价格

        /// <summary>
        /// 获取当前机构商品否为特价
        /// </summary>
        /// <param name="BranchId">当前机构ID</param>
        /// <param name="mainVip">Vip 对象</param>
        /// <param name="itemObj">Item对象</param>
        /// <param name="itemSellPrice">当前商品价格在</param>
        /// <param name="IsYs">是否议价</param>
        /// <param name="isLimit">返回参数 TRUE:当前商品超过活动限次</param>
        /// <param name="isVipDiscount">返回参数 TRUE:当前活动是会员优惠，FALSE:不是会员果活动</param>
        /// <returns></returns>
        public string GetItemPC(string BranchId, Vip mainVip, Item itemObj, double itemSellPrice, bool IsYs, ref double itemPrice, ref bool isLimit, ref bool isVipDiscount)
        {
            // The price result comes back through itemPrice. isLimit and isVipDiscount are also
            // set by the DAO, so callers must pass initialized variables.
            return new PromotionDao().GetItemPC(BranchId, mainVip, itemObj, itemSellPrice, IsYs, ref itemPrice, ref isLimit, ref isVipDiscount);
        }

        /// <summary>
        /// 单件 特价
        /// </summary>
        /// <param name="BranchId">当前机构ID</param>
        /// <param name="mainVip">Vip 对象</param>
        /// <param name="itemObj">Item对象</param>
        /// <param name="itemSellPrice">当前商品价格在</param>
        /// <param name="IsYs">是否议价</param>
        /// <param name="Ps_Count">活动要求数量</param>
        /// <param name="Ps_Price">单件的特价</param>
        /// <param name="isLimit">返回参数 TRUE:当前商品超过活动限次</param>
        /// <param name="VipDayLimitNum">会员单品日限量</param>
        /// <param name="VipMonthLimitNum">会员单品月限量</param>
        /// <param name="PromotionIntegral">单品特价积分</param>
        /// <param name="isVipDiscount">返回参数 TRUE:当前活动是会员优惠，FALSE:不是会员果活动</param>
        /// <returns></returns>
        public string GetItemPS(string BranchId, Vip mainVip, Item itemObj, double itemSellPrice, bool IsYs, ref double Ps_Count, ref double Ps_Price, ref double VipDayLimitNum, ref double VipMonthLimitNum, ref double PromotionIntegral, ref bool isLimitPS, ref bool isVipDiscount)
        {
            // All ref values are outputs of the single-item special: the required quantity, the
            // special price, member day and month limits, and points.
            return new PromotionDao().GetItemPS(BranchId, mainVip, itemObj, itemSellPrice, IsYs, ref Ps_Count, ref Ps_Price, ref VipDayLimitNum, ref VipMonthLimitNum, ref PromotionIntegral, ref isLimitPS, ref isVipDiscount);
        }

        /// <summary>
        /// 单品牌多折扣
        /// </summary>
        /// <param name="BranchId">当前机构ID</param>
        /// <param name="itemSellPrice">当前商品价格</param>
        /// <param name="itemObj">Item对象</param>
        /// <param name="mainVip"></param>
        /// <param name="IsYs">是否议价</param>
        /// <param name="Plprice">结果，折将活动的价格</param> 
        /// <param name="isPlLimit">返回参数 TRUE:当前商品超过活动限次</param>
        /// <param name="isVipDiscount">返回参数 TRUE:当前活动是会员优惠，FALSE:不是会员果活动</param>
        /// <returns></returns>
        public string GetItemPLbrandPrice(string BranchId, Vip mainVip, Item itemObj, double itemSellPrice, bool IsYs, ref double Plprice, ref bool isPlLimit, ref bool isVipDiscount)
        {
            return new PromotionDao().GetItemPLbrandPrice(BranchId, mainVip, itemObj, itemSellPrice, IsYs, ref Plprice, ref isPlLimit, ref isVipDiscount);
        }


        /// <summary>
        /// 单品类多折扣
        /// </summary>
        /// <param name="BranchId">当前机构ID</param>
        /// <param name="itemSellPrice">当前商品价格</param>
        /// <param name="itemObj">Item对象</param>
        /// <param name="mainVip"></param>
        /// <param name="IsYs">是否议价</param>
        /// <param name="plprice">结果，折将活动的价格</param>
        /// <param name="isPXLimit">返回参数 TRUE:当前商品超过活动限次</param>
        /// <param name="isVipDiscount">返回参数 TRUE:当前活动是会员优惠，FALSE:不是会员果活动</param>
        /// <returns></returns>
        public string GetItemPLcategory(string BranchId, Vip mainVip, Item itemObj, double itemSellPrice, bool IsYs, ref double plprice, ref bool isPXLimit, ref bool isVipDiscount)
        {
            return new PromotionDao().GetItemPLcategory(BranchId, mainVip, itemObj, itemSellPrice, IsYs, ref plprice, ref isPXLimit, ref isVipDiscount);
        }

        /// <summary>
        ///  单品供应商多折扣
        /// </summary>
        /// <param name="BranchId">当前机构ID</param>
        /// <param name="itemSellPrice">当前商品价格</param>
        /// <param name="itemObj">Item对象</param>
        /// <param name="mainVip"></param>
        /// <param name="IsYs">是否议价</param>
        /// <param name="plprice">结果，折将活动的价格</param>
        /// <param name="isPXLimit">返回参数 TRUE:当前商品超过活动限次</param>
        /// <param name="isVipDiscount">返回参数 TRUE:当前活动是会员优惠，FALSE:不是会员果活动</param>
        /// <returns></returns>
        public string GetItemPLsupplier(string BranchId, Vip mainVip, Item itemObj, double itemSellPrice, bool IsYs, ref double plprice, ref bool isPXLimit, ref bool isVipDiscount)
        {
            return new PromotionDao().GetItemPLsupplier(BranchId, mainVip, itemObj, itemSellPrice, IsYs, ref plprice, ref isPXLimit, ref isVipDiscount);
        }
        #endregion

        /// <summary>
        /// 组合满折|促销
        /// </summary>
        /// <param name="BranchId">当前机构ID</param>
        /// <param name="VipClsId">会员类型ID</param>
        /// <returns></returns>
        public DataTable CombinationFavorable(string BranchId, string VipClsId)
        {
            return new PromotionDao().CombinationFavorable(BranchId, VipClsId);
        }
        /// <summary>
        /// 全场满折
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="mainVip"></param> 
        /// <param name="money">小于这个金额折扣率</param>
        /// <param name="_money">小于这个金额折扣率</param>
        /// <returns></returns>
        public DataTable FullDiscount(string BranchId, Vip mainVip, double money, double _money)
        {
            return new PromotionDao().FullDiscount(BranchId, mainVip, money, _money);
        }

        /// <summary>
        /// 品牌满折扣
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="mainVip"></param>
        /// <returns></returns>
        public DataTable BrandFullDiscount(string BranchId, Vip mainVip)
        {
            return new PromotionDao().BrandFullDiscount(BranchId, mainVip);
        }

        /// <summary>
        /// 单品类满折
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="mainVip"></param>
        /// <returns></returns>
        public DataTable CategoryFullDiscount(string BranchId, Vip mainVip)
        {
            return new PromotionDao().CategoryFullDiscount(BranchId, mainVip);
        }
        
        /// <summary>
        /// 单品类多件折
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="mainVip"></param>
        /// <returns></returns>
        public DataTable ClsFullCounDiscount(string BranchId, Vip mainVip)
        {
            return new PromotionDao().ClsFullCounDiscount(BranchId, mainVip);
        }

        /// <summary>
        /// 不参加促销优惠的品牌，信息
        /// </summary>
        public DataTable OutSideItems(string PromotionId)
        {
            return new PromotionDao().OutSideItems(PromotionId);
        }

        public bool IsInOutsideItems(string sheetId, string itemId, string barcode)
        {
            return new PromotionDao().IsInOutsideItems(sheetId, itemId, barcode);
        }

        public bool IsInOutsideItemsByBranch(string branchId, string itemId, string barcode)
        {
            return new PromotionDao().IsInOutsideItemsByBranch(branchId, itemId, barcode);
        }

        /// <summary>
        /// 单品满减
        /// </summary>
        /// <param name="BranchId"></param>
        /// <returns></returns>
        public DataTable DestineItemFavorable(string BranchId, Vip mainVip)
        {
            return new PromotionDao().DestineItemFavorable(BranchId, mainVip);
        }

        /// <summary>
        /// 品牌满减
        /// </summary>
        /// <param name="BranchId"></param>
        /// <returns></returns>
        public DataTable BrandFavorable(string BranchId, Vip vipMain)
        {
            return new PromotionDao().BrandFavorable(BranchId, vipMain);
        }

        /// <summary>
        /// 单品类满减
        /// </summary>
        /// <param name="BranchId">机构 Id</param>
        /// <returns></returns>
        public DataTable CategoryFavorable(string BranchId, Vip vipMain)
        {
            return new PromotionDao().CategoryFavorable(BranchId, vipMain);
        }


        /// <summary>
        /// 全场满减
        /// </summary>
        /// <param name="BranchId">机构 Id</param> 
        /// <param name="vipMain">会员</param>
        /// <param name="money">消费总金额</param>
        /// <returns></returns>
        public DataTable AllFavorable(string BranchId, Vip vipMain, double money, double _money)
        {
            return new PromotionDao().AllFavorable(BranchId, vipMain, money, _money);
        }

        /// <summary>
        /// 单品满件减钱
        /// </summary>
        /// <param name="BranchId"></param>
        /// <returns></returns>
        public DataTable ItemCountFavorable(string BranchId, Vip mainVip)
        {
            return new PromotionDao().ItemCountFavorable(BranchId, mainVip);
        }

        /// <summary>
        /// 单品牌满件减钱
        /// </summary>
        /// <param name="BranchId"></param> 
        /// <returns></returns>
        public DataTable BrandCountFavorable(string BranchId, Vip vipMain)
        {
            return new PromotionDao().BrandCountFavorable(BranchId, vipMain);
        }

        /// <summary>
        /// 单品类满件减钱
        /// </summary>
        /// <param name="BranchId"></param>
        /// <returns></returns>
        public DataTable ClsCountFavorable(string BranchId, Vip vipMain)
        {
            return new PromotionDao().ClsCountFavorable(BranchId, vipMain);
        }


        /// <summary>
        /// 全场满件减钱 
        /// </summary>
        /// <param name="BranchId"></param> 
        /// <param name="vipMain"></param>
        /// <returns></returns>
        public DataTable AllCountFavorable(string BranchId, Vip vipMain, double money, double _money)
        {
            return new PromotionDao().AllCountFavorable(BranchId, vipMain, money, _money);
        }
        /// <summary>
        ///满赠 单品
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="vipMain"></param>
        /// <returns></returns>
        public DataTable DestineItemGift(string BranchId, Vip vipMain)
        {
            return new PromotionDao().DestineItemGift(BranchId, vipMain);
        }

        /// <summary>
        /// 满赠 单品牌
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="vipMain"></param>
        /// <returns></returns>
        public DataTable BrandGift(string BranchId, Vip vipMain)
        {
            return new PromotionDao().BrandGift(BranchId, vipMain);
        }

        /// <summary>
        /// 满赠 单品类
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="vipMain"></param>
        /// <returns></returns>
        public DataTable CategoryGift(string BranchId, Vip vipMain)
        {
            return new PromotionDao().CategoryGift(BranchId, vipMain);
        }

        /// <summary>
        /// 满赠 全场
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="vipMain"></param>
        /// <returns></returns>
        public DataTable AllGift(string BranchId, Vip vipMain, double money, double _money)
        {
            return new PromotionDao().AllGift(BranchId, vipMain, money, _money);
        }

        /// <summary>
        /// 单品类多件赠
        /// </summary>
        /// <returns></returns>
        public DataTable ClsFullGift(string BranchId, Vip vipMain)
        {
            return new PromotionDao().ClsFullGift(BranchId, vipMain);
        }

        /// <summary>
        /// 多件赠 单品 
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="vipMain"></param>
        /// <returns></returns>
        public DataTable ItemGift(string BranchId, Vip vipMain)
        {
            return new PromotionDao().ItemGift(BranchId, vipMain);
        }

        /// <summary>
        /// 置换 单品
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="vipMain"></param>
        /// <returns></returns>
        public DataTable DestineItemtrade(string BranchId, Vip vipMain)
        {
            return new PromotionDao().DestineItemtrade(BranchId, vipMain);
        }

        /// <summary>
        /// 置换 单品牌
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="vipMain"></param>
        /// <returns></returns>
        public DataTable Brandtrade(string BranchId, Vip vipMain)
        {
            return new PromotionDao().Brandtrade(BranchId, vipMain);
        }

        /// <summary>
        /// 置换 单品类
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="vipMain"></param>
        /// <returns></returns>
        public DataTable Categorytrade(string BranchId, Vip vipMain)
        {
            return new PromotionDao().Categorytrade(BranchId, vipMain);
        }

        /// <summary>
        /// 置换 全场
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="vipMain"></param>
        /// <returns></returns>
        public DataTable Alltrade(string BranchId, Vip vipMain, double money, double _money)
        {
            return new PromotionDao().Alltrade(BranchId, vipMain, money, _money);
        }

        /// <summary>
        /// 单品类满件换
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="vipMain"></param>
        /// <returns></returns>
        public DataTable ClsFulltrade(string BranchId, Vip vipMain)
        {
            return new PromotionDao().ClsFulltrade(BranchId, vipMain);
        }



        /// <summary>
        /// 获取商品的促销优惠
        /// </summary>
        /// <param name="BranchId">机构ID</param>
        /// <param name="itemID">商品ID</param>
        /// <param name="itemPrice">商品的销售价格</param>
        /// <returns>返回商品的促销后价格</returns>
        public double GetItemPS(string BranchId, string itemID, double itemPrice)
        {
            // Overload that returns only the promoted price and ignores members and limits.
            return new PromotionDao().GetItemPS(BranchId, itemID, itemPrice);
        }

        /// <summary>
        /// 看此商品是否存在商品的促销优惠
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="itemID"></param>
        /// <returns></returns>
        public bool IsExistItemPSDate(string BranchId, string itemID)
        {
            return new PromotionDao().IsExistItemPSDate(BranchId, itemID);
        }

        /// <summary>
        ///  满赠 单品券,满赠 单品替
        /// </summary>
        /// <param name="BranchId"></param>
        /// <returns></returns>
        public DataTable CountItemCertificate(string BranchId, Vip mainVip)
        {
            return new PromotionDao().CountItemCertificate(BranchId, mainVip);
        }

        /// <summary>
        /// 满赠 单品牌券
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="vipMain"></param>
        /// <returns></returns>
        public DataTable CountBrandCertificate(string BranchId, Vip vipMain)
        {
            return new PromotionDao().CountBrandCertificate(BranchId, vipMain);
        }

        /// <summary>
        /// 满赠 单品类券
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="vipMain"></param>
        /// <returns></returns>
        public DataTable CountClsCertificate(string BranchId, Vip vipMain)
        {
            return new PromotionDao().CountClsCertificate(BranchId, vipMain);
        }

        /// <summary>
        /// 满赠 全场券
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="vipMain"></param>
        /// <returns></returns>
        public DataTable CountAllCounttrade(string BranchId, Vip vipMain, double money, double _money)
        {
            // This overload always passes true as the DAO's final flag.
            return new PromotionDao().CountAllCounttrade(BranchId, vipMain, money, _money,true);
        }

        /// <summary>
        /// 满赠 全场券
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="vipMain"></param>
        /// <returns></returns>
        public DataTable CountAllCounttrade(string BranchId, Vip vipMain, double money, double _money,bool isOld)
        {
            // The isOld argument is passed on as the DAO's final flag.
            return new PromotionDao().CountAllCounttrade(BranchId, vipMain, money, _money,isOld);
        }
         

        /// <summary>
        /// 获取消费券赠送活动
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="vipMain"></param>
        /// <returns></returns>
        public DataTable GetAmtCertificate(string BranchId, Vip vipMain)
        {
            return new PromotionDao().GetAmtCertificate(BranchId, vipMain);
        }

        /// <summary>
        /// 获取消费券赠送活动
        /// </summary>
        /// <param name="sheetId">促销活动Id</param>
        /// <returns></returns>
        public DataTable GetAmtCertificateEntry(string sheetId)
        {
            return new PromotionDao().GetAmtCertificateEntry(sheetId);
        }

        /// <summary>
        /// 获取当前机构可用的促销活动
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="money"></param>
        /// <param name="_money"></param>
        /// <param name="mainVip"></param>
        /// <returns></returns>
        public DataTable GetGiftCertificate(string BranchId, Vip mainVip, double money, double _money)
        {
            return new PromotionDao().GetGiftCertificate(BranchId, mainVip, money, _money);
        }
         
        /// <summary>
        /// 获取多次以上的优惠
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="mainVip"></param>
        /// <param name="itemObj"></param>
        /// <returns></returns>
        public DataTable multipleSpecial(string BranchId, Vip mainVip, Item itemObj)
        {
            return new PromotionDao().multipleSpecial(BranchId, mainVip, itemObj);
        }

        /// <summary>
        /// 获取优惠券
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public DataTable GetDiscountCode(string code, string itemid, string itemclsid, string FreshFlag = "1")
        {
            // Served by the remote API client rather than the database DAO. FreshFlag defaults to
            // "1".
            return new FreshDiscountCodeClient().GetDiscountCodeList(code, itemid, itemclsid, FreshFlag);
        }

        /// <summary>
        /// 获取促销活动分组（降价任务）
        /// </summary>
        /// <returns></returns>
        public DataTable ItemByGroup(string BranchId, Vip mainVip)
        {
            return new PromotionDao().ItemByGroup(BranchId, mainVip);
        }


        /// <summary>
        /// 查询单据功能Id
        /// </summary>
        /// <param name="PromotionId"></param>
        /// <returns></returns>
        public string GetPromotionModelById(string PromotionId)
        {
            return new PromotionDao().GetPromotionModelById(PromotionId);
        }
        /// <summary>
        /// 查询单据是否使用优惠券 
        /// </summary>
        /// <param name="promotionId"></param>
        /// <returns></returns>
        public string GetPromotionUseTicketFlag(string promotionId)
        {
            return new PromotionDao().GetPromotionUseTicketFlag(promotionId);
        }

        public string GetPromotionPresentFlag(string sheetId)
        {
            try
            {
                // Single quotes are doubled so the id stays inside the SQL literal. A null id is
                // queried as an empty string.
                string Sql = " select PresentFlag from Promotion WHERE id = '" + (sheetId ?? string.Empty).Replace("'", "''") + "'";
                DataTable dt = new PromotionDao().ExecuteBase(Sql);
                // An absent promotion returns an empty string rather than null.
                if (dt != null && dt.Rows.Count > 0)
                {
                    return dt.Rows[0]["PresentFlag"].ToString();
                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                // Errors are not handled here. They reach the caller as the same exception object.
                throw ex;
            }
        }
    }
}
