namespace FenveLix
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// 通过优惠券信息获取能用的优惠券列表()
    /// </summary>
    public class Request_PreConsumeCoupon_ReqData
    {

        /// <summary>
        /// 会员ID
        /// </summary>
        public string userId
        {
            get;
            set;
        }

        /// <summary>
        /// 优惠券主键ID（只传入USERID的时候表示选择最优顺序使用优惠券）
        /// </summary>
        public Nullable<int> couponUserId
        {
            // Null with only userId lets the service choose coupons in best order.
            get;
            set;
        }

        /// <summary>
        /// 是否启用存储店铺（取值{0false|1true})
        /// </summary>
        public int enableAutoAddStore
        {
            // Non-nullable, so 0 (false) is sent when unset.
            get;
            set;
        }

        /// <summary>
        ///门店账号ID
        /// </summary>
        public string shopAdminId
        {
            get;
            set;
        }

        /// <summary>
        /// 门店ID
        /// </summary>
        public string shopId
        {
            get;
            set;
        }

        /// <summary>
        ///商品列表
        /// </summary>
        public List<Request_PreConsumeCoupon_GoodsItem_ReqData> goodsItem
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Goods line for pre-consumption; quantity is float, unlike the double used elsewhere.
    /// </summary>
    public class Request_PreConsumeCoupon_GoodsItem_ReqData
    {

        /// <summary>
        ///行数
        /// </summary>
        public int lineNumber
        {
            get;
            set;
        }

        /// <summary>
        ///数量
        /// </summary>
        public float quantity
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
        /// 商品品牌代码（流通定义***）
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
        ///总支付金额(分)
        /// </summary>
        public Nullable<int> totalPayMoney
        {
            get;
            set;
        }

        /// <summary>
        /// 是否参与特价活动(0false、1true)
        /// </summary>
        public Nullable<int> isSpecProduct
        {
            get;
            set;
        }
    }

    /// <summary>
    /// 优惠券
    /// </summary>
    public class Request_PreConsumeCoupon_Coupon_ReqData
    {

        /// <summary>
        /// 优惠券ID
        /// </summary>
        public Nullable<int> couponId
        {
            get;
            set;
        }
    }
}
