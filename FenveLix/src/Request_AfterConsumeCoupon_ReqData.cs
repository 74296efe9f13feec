namespace FenveLix
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    ///使用指定优惠券
    /// </summary>
    public class Request_AfterConsumeCoupon_ReqData
    {

        /// <summary>
        /// 是否启用存储店铺（取值{0false|1true})
        /// </summary>
        public Nullable<int> enableAutoAddStore
        {
            get;
            set;
        }
        

        /// <summary>
        /// 订单实付款(金额：分)
        /// </summary>
        public Nullable<int> orderPayMoney
        {
            // Order paid amount in fen.
            get;
            set;
        }

        /// <summary>
        ///门店账号ID
        /// </summary>
        public Nullable<long> shopAdminId
        {
            // Ids are long here, unlike the int or string ids of other coupon requests.
            get;
            set;
        }

        /// <summary>
        /// 门店ID
        /// </summary>
        public Nullable<long> shopId
        {
            get;
            set;
        }

        /// <summary>
        /// 订单状态
        /// </summary>
        public Nullable<int> status
        {
            get;
            set;
        }

        /// <summary>
        /// 第三方坐标流水
        /// </summary>
        public string thirdOrderId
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

        /// <summary>
        /// 收银系统订单流水
        /// </summary>
        public string flowNo { get; set; }

        /// <summary>
        ///优惠券列表
        /// </summary>
        public List<Request_PreConsumeCoupon_Coupon_ReqData> coupon
        {
            // Coupons consumed by this order, identified by couponId.
            get;
            set;
        }
    }
}
