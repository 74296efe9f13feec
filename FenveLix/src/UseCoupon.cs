/*
 * Request payload for listing the coupons a member can use. It carries the member id, the shop and
 * shop account as nullable integers, the store-auto-add flag, and one goods line per item with its
 * price and flags in fen. The request has no constructor, so goodsItem starts as null and every
 * nullable field starts as null. The shop ids are typed int? here, while some other coupon
 * requests carry them as strings.
 */
namespace FenveLix
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// 通过优惠券信息获取能用的优惠券列表()
    /// </summary>
    public class Request_ListCanUseCoupon_ReqData
    {

        /// <summary>
        /// 优惠券主键ID（只传入USERID的时候表示查询所有能用的优惠券）
        /// </summary>
        public Nullable<int> couponUserId
        {
            get;
            set;
        }

        /// <summary>
        /// 是否启用存储店铺（取值{0false|1true})
        /// </summary>
        public Nullable<int> enableAutoAddStore
        {
            get;
            set;
        }

        /// <summary>
        ///商品列表
        /// </summary>
        public List<Request_ListCanUseCoupon_GoodsItem_ReqData> goodsItem
        {
            // Null until a caller assigns a list; nothing here creates one.
            get;
            set;
        }

        /// <summary>
        ///门店账号ID
        /// </summary>
        public Nullable<int> shopAdminId
        {
            get;
            set;
        }

        /// <summary>
        /// 门店ID
        /// </summary>
        public Nullable<int> shopId
        {
            get;
            set;
        }

        /// <summary>
        /// 会员ID
        /// </summary>
        public string userId
        {
            get;
            set;
        }
    }

    /// <summary>
    /// One goods line. Unlike the other fields of this line, quantity is a plain double, so an
    /// unset quantity reads as 0 rather than null.
    /// </summary>
    public class Request_ListCanUseCoupon_GoodsItem_ReqData
    {

        /// <summary>
        /// 商品品牌代码
        /// </summary>
        public string productBrandCode
        {
            get;
            set;
        }

        /// <summary>
        /// 商品分类代码
        /// </summary>
        public string productCategoryCode
        {
            get;
            set;
        }

        /// <summary>
        ///行数
        /// </summary>
        public Nullable<int> lineNumber
        {
            get;
            set;
        }

        /// <summary>
        ///数量
        /// </summary>
        public double quantity
        {
            get;
            set;
        }

        /// <summary>
        ///条形码
        /// </summary>
        public string upc
        {
            get;
            set;
        }

        /// <summary>
        ///销售价(分)
        /// </summary>
        public Nullable<int> salePrice
        {
            get;
            set;
        }

        /// <summary>
        /// 总支付金额(分)
        /// </summary>
        public Nullable<int> totalPayMoney
        {
            get;
            set;
        }

        /// <summary>
        ///是否参与特价活动(0false、1true)
        /// </summary>
        public Nullable<int> isSpecProduct
        {
            get;
            set;
        }

        /// <summary>
        ///是否参与优惠活动(0false、1true)
        /// </summary>
        public Nullable<int> isPrefProduct
        {
            // Flag for whether the goods line takes part in a promotion; the goods line in the
            // other coupon calculation request has no such field.
            get;
            set;
        }
    }
}
