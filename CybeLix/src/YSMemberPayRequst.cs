using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CybeLix
{
    /// <summary>
    /// 会员支付申请
    /// </summary>
    public class YSMemberPayRequst
    {
        /// <summary>
        /// 会员卡号
        /// </summary>
        public string entityCardNo { get; set; }
        /// <summary>
        /// 是否使用积分:1.使用2不使用
        /// </summary>
        public Nullable<int> isUseintegrationMoney { get; set; }
        /// <summary>
        /// 支付金额
        /// </summary>
        public int money { get; set; }
        /// <summary>
        /// 订单编码
        /// </summary>
        public string orderId { get; set; }
        /// <summary>
        /// 工号
        /// </summary>
        public string clerkCode { get; set; }
        /// <summary>
        /// 是否混合支付
        /// </summary>
        public Nullable<int> isPartial { get; set; }

        /// <summary>
        /// 会员支付方式
        /// </summary>
        public Nullable<int> memberPayMethod { get; set; }

        /// <summary>
        /// 订单支付金额
        /// </summary>
        public Nullable<int> orderPayMoney { get; set; }
        /// <summary>
        /// 支付密码
        /// </summary>
        public string password { get; set; }
        /// <summary>
        /// 商家编码
        /// </summary>
        public string storeCode { get; set; }


        /// <summary>
        /// Login
        /// </summary>
        public string LoginCode { get; set; }

    }

    /// <summary>
    ///云ession04-22新增余额支付接口
    /// </summary>
    public class YSMemberNewRePayRequst
    {
        /// <summary>
        /// 会员实体卡号(type=1的时候需要)
        /// </summary>
        public string entityCardNo { get; set; }
        /// <summary>
        /// ERP单据号(不传 第一次是请求预支付接口事务处理生成 第二次是支付时传入预支付接口生成的单据号 ，当type=1或者dispue=1时需要保证当前会员下唯一  ，type=2时需要保证当前门店下唯一)
        /// </summary>
        public string erpOrderId { get; set; }
        /// <summary>
        /// 无意义
        /// </summary>
        public string erpTicketId { get; set; }
        /// <summary>
        /// ERP订单交易单号
        /// </summary>
        public string erpTradeId { get; set; }
        /// <summary>
        /// 是否使用积分:1.使用2不使用
        /// </summary>
        public Nullable<int> isUseintegrationMoney { get; set; }
        /// <summary>
        /// 本次支付订单金额
        /// </summary>
        public Nullable<int> money { get; set; }
        /// <summary>
        /// poshash值(type=2的时候需要)
        /// </summary>
        public string shopCardId { get; set; }
        /// <summary>
        /// 支付模式 1 按会员卡支付 暂时只有1
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 接收实体卡方的ID
        /// </summary>
        public string userId { get; set; }
        /// <summary>
        /// 工号
        /// </summary>
        public string clerkCode { get; set; }
        /// <summary>
        /// erp的版本号(主要为了做支付差异：如一家门店存在升级erp1.0到2.0导致两个版本并行存在)传入形式2018072801
        /// </summary>
        public string erpVersion { get; set; }
        /// <summary>
        /// 是否混合支付
        /// </summary>
        public Nullable<int> isPartial { get; set; }
        /// <summary>
        /// 会员支付方式
        /// </summary>
        public Nullable<int> memberPayMethod { get; set; }
        /// <summary>
        /// 订单支付金额
        /// </summary>
        public Nullable<int> orderPayMoney { get; set; }
        /// <summary>
        /// 支付密码
        /// </summary>
        public string password { get; set; }
        /// <summary>
        /// 商家编码
        /// </summary>
        public string storeCode { get; set; }
        /// <summary>
        /// Nullable version number. YSMemberNewPaymentRequst carries the same field.
        /// </summary>
        public Nullable<int> newVersion { get; set; }
        /// <summary>
        /// 兼容分开处理业务
        /// </summary>
        public Nullable<int> paySplit { get; set; }
        /// <summary>
        /// 赠送金额
        /// </summary>
        public Nullable<int> payGiveMoney { get; set; }
        /// <summary>
        /// Login
        /// </summary>
        public string LoginCode { get; set; }


    }

    /// <summary>
    /// 查询预支付订单请求
    /// </summary>
    public class YSMemberNewPaymentRequst
    {
        /// <summary>
        /// 预支付erp单号
        /// </summary>
        public string erpOrderId { get; set; }
        /// <summary>
        /// 云sessionID
        /// </summary>
        public string newErpOrderId { get; set; }
        /// <summary>
        /// erp的版本号
        /// </summary>
        public Nullable<int> newVersion { get; set; }
        /// <summary>
        /// 兼容分开处理业务
        /// </summary>
        public Nullable<int> paySplit { get; set; }
        /// <summary>
        /// 工号
        /// </summary>
        public string LoginCode { get; set; }
    }

    /// <summary>
    /// 查询支付详情请求
    /// </summary>
    public class YSQueryNewRePayOrderRequst
    {
        /// <summary>
        /// 方的ERP订单编码
        /// </summary>
        public string erpOrderId { get; set; }
        /// <summary>
        /// 订单编码（erpOrderId orderId必须有一个传）
        /// </summary>
        public string orderId { get; set; }
        /// <summary>
        /// Login
        /// </summary>
        public string LoginCode { get; set; }
    }

    /// <summary>
    /// 新版ERP充值余额支付
    /// </summary>
    public class YSIeRechargeRequst
    {
        /// <summary>
        /// 会员卡金额
        /// </summary>
        public Nullable<int> money { get; set; }
        /// <summary>
        /// 员工编码或者订单编码
        /// </summary>
        public string orderId { get; set; }
        /// <summary>
        /// 接收实体卡方的ID
        /// </summary>
        public string userId { get; set; }
        /// <summary>
        /// 工号
        /// </summary>
        public string LoginCode { get; set; }
    }


    /// <summary>
    /// Pre-refund figures for an order. The amounts are nullable ints, and returnIntegral is a
    /// double.
    /// </summary>
    public class  YSOrderPreReturnMoney
    {
        /// <summary>
        /// 云sessionID
        /// </summary>
        public Nullable<int> busId { get; set; }
        /// <summary>
        /// 当前储蓄后金额
        /// </summary>
        public Nullable<int> currentMoney { get; set; }
        /// <summary>
        /// 已退现金金额
        /// </summary>
        public Nullable<int> edMoney { get; set; }
        /// <summary>
        /// 会员卡号
        /// </summary>
        public string entityCardNo { get; set; }
        /// <summary>
        /// 当前储蓄已退赠送金额
        /// </summary>
        public Nullable<int> giveMoney { get; set; }
        /// <summary>
        /// 当前储蓄已退积分金额
        /// </summary>
        public Nullable<int> integralMoney { get; set; }
        /// <summary>
        /// 已退金额
        /// </summary>
        public Nullable<int> money { get; set; }
        /// <summary>
        /// 订单Id
        /// </summary>
        public string orderId { get; set; }
        /// <summary>
        /// 支付时间
        /// </summary>
        public Nullable<System.DateTime> payTime { get; set; }
        /// <summary>
        /// 退的积分
        /// </summary>
        public Nullable<double> returnIntegral { get; set; }
        /// <summary>
        /// 剩余退款
        /// </summary>
        public Nullable<int> returnMoney { get; set; }
    }

    /// <summary>
    /// Pre-refund query. Both returnMoney and returnType are nullable and serialize as null when
    /// unset.
    /// </summary>
    public class YSOrderPreReturnMoneyRequst
    {
        /// <summary>
        /// 会员卡
        /// </summary>
        public string entityCardNo { get; set; }
        /// <summary>
        /// ERP单据号
        /// </summary>
        public string erpOrderId { get; set; }
        /// <summary>
        /// 退款金额
        /// </summary>
        public Nullable<int> returnMoney { get; set; }
        /// <summary>
        /// 退款类型(2现金退款3其它退款5微信退款)
        /// </summary>
        public Nullable<int> returnType { get; set; }
        /// <summary>
        /// 掌上ERP是2  其他businesstype是3
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// ERP会员Id
        /// </summary>
        public string userId { get; set; }
        /// <summary>
        /// Login
        /// </summary>
        public string LoginCode { get; set; }
    }


    /// <summary>
    /// 退款
    /// </summary>
    public class YSOrderReturnMoneyRequst
    {
        /// <summary>
        /// 会员卡
        /// </summary>
        public string entityCardNo { get; set; }
        /// <summary>
        /// 支付订单编码
        /// </summary>
        public string orderId { get; set; }
        /// <summary>
        /// 退款金额
        /// </summary>
        public int returnMoney { get; set; }
        /// <summary>
        /// 退款类型(1 余额，2现金 3其他)
        /// </summary>
        public int returnType { get; set; }
        /// <summary>
        /// 无意义
        /// </summary>
        public string thirdOrderId { get; set; }
        /// <summary>
        /// 掌上ERP是2  其他businesstype是3
        /// </summary>
        public string type { get; set; }

        /// <summary>
        /// ERP会员Id
        /// </summary>
        public string userId { get; set; }
        /// <summary>
        /// Login
        /// </summary>
        public string LoginCode { get; set; }

    }

    /// <summary>
    /// 查询订单预退金额(退积分或者现金请求参数)
    /// </summary>
    public class YSOrderPreReturnIntegralRequest
    {
        /// <summary>
        /// 掌上erp员工工号
        /// </summary>
        public string clerkId { get; set; }
        /// <summary>
        /// ERP单号
        /// </summary>
        public string erpOrderId { get; set; }
        /// <summary>
        /// 传入金额服务器按照支付比例计算出需要退的金额按照优先扣除积分，其次扣除承兑金额，最后扣除赠送金额的方式扣除  退款金额
        /// </summary>
        public Nullable<int> returnMoney { get; set; }
        /// <summary>
        /// 退款类型(1 余额，2现金 3其他)
        /// </summary>
        public Nullable<int> returnType { get; set; }
        /// <summary>
        /// 操作方id
        /// </summary>
        public string shopAdminId { get; set; }
        /// <summary>
        /// 实体卡用户ID
        /// </summary>
        public string userId { get; set; }
        /// <summary>
        /// Login
        /// </summary>
        public string LoginCode { get; set; }

    }




}
