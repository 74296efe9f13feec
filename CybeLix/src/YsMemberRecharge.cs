using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace CybeLix
{
    /// <summary>
    /// vip充值规则实体类
    /// </summary>
    public class YsRechargeRuleEntity
    {
        /// <summary>
        /// 优惠劵
        /// </summary>
        public string coupons { get; set; }
        /// <summary>
        /// 充值首次额外赠送优惠券ID
        /// </summary>
        public string firstGiveCoupons { get; set; }
        /// <summary>
        /// 充值额外赠送积分
        /// </summary>
        public Nullable<int> giveIntegral { get; set; }
        /// <summary>
        /// 充值首次额外赠送金额
        /// </summary>
        public Nullable<double> firstGiveMoney { get; set; }
        /// <summary>
        /// 充值额外赠送金额
        /// </summary>
        public Nullable<double> giveMoney { get; set; }
        /// <summary>
        /// 充值金额
        /// </summary>
        public Nullable<double> money { get; set; }
        /// <summary>
        /// 规则ID
        /// </summary>
        public Nullable<int> ruleId { get; set; }
        /// <summary>
        /// 商家ID
        /// </summary>
        public string shopId { get; set; }
    }


    /// <summary>
    /// Vip充值信息实体类
    /// </summary>
    public class YsMemberRecharge
    {
        /// <summary>
        /// 首次额外赠送储值余额
        /// </summary>
        public Nullable<int> currentFirstGiveRechargeBalance { get; set; }
        /// <summary>
        /// 额外赠送储值余额
        /// </summary>
        public Nullable<int> currentGiveRechargeBalance { get; set; }
        /// <summary>
        /// 当前会员积分
        /// </summary>
        public Nullable<int> currentIntegral { get; set; }
        /// <summary>
        /// 当前会员积分 用这个
        /// </summary>
        public double currentIntegralB { get; set; }
        /// <summary>
        /// 实体卡号
        /// </summary>
        public string entityCardNo { get; set; }
        /// <summary>
        /// 电子储值余额
        /// </summary>
        public Nullable<int> giveElectronRechargeBalance { get; set; }
        /// <summary>
        /// 赠送的储值
        /// </summary>
        public Nullable<int> giveRechargeBalance { get; set; }
        /// <summary>
        /// 充值储值余额
        /// </summary>
        public Nullable<int> rechargeBalance { get; set; }
        /// <summary>
        /// 充值时间
        /// </summary>
        public System.DateTime time { get; set; }
        /// <summary>
        /// 总的赠送金额
        /// </summary>
        public Nullable<int> totalActualBalance { get; set; }
        /// <summary>
        /// 当前会员余额
        /// </summary>
        public Nullable<int> totalBalance { get; set; }
        /// <summary>
        /// 会员ID
        /// </summary>
        public string userId { get; set; }
    }

    /// <summary>
    /// Custom recharge. The amounts are nullable ints, so unset amounts serialize as null.
    /// </summary>
    public class YsMemberRechargeDIYReq
    {
        /// <summary>
        /// Description of the recharge.
        /// </summary>
        public string desc { get; set; }
        /// <summary>
        /// Amount given, nullable.
        /// </summary>
        public Nullable<int> giveAmount { get; set; }
        /// <summary>
        /// Electronic amount, nullable.
        /// </summary>
        public Nullable<int> electronAmount { get; set; }
        /// <summary>
        /// Actual amount, nullable.
        /// </summary>
        public Nullable<int> actualAmount { get; set; }
        /// <summary>
        /// Recharge amount, nullable.
        /// </summary>
        public Nullable<int> amount { get; set; }
        /// <summary>
        /// Type as a string. YsMemberRechargeReq.type is a bool.
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 会员id
        /// </summary>
        public string userId { get; set; }
        /// <summary>
        /// 工牌号（可以不传）
        /// </summary>  
        public string loginKey { get; set; }
        /// <summary>
        /// 操作员
        /// </summary>
        public string operId { get; set; }
        /// <summary>
        /// 门店编号
        /// </summary>
        public string branchId { get; set; }
        /// <summary>
        /// pos号
        /// </summary>
        public string posId { get; set; }

        /// <summary>
        /// 客户端来源：
        /// 1 代表POS是掌上1.0
        /// 2 wise（掌上ERP）
        /// 3 esg-spa（07版本）
        /// 4 esg-beauty
        /// 其他没定义
        /// </summary>
        public string source { get; set; }
    }

    /// <summary>
    /// 充值Request
    /// </summary>
    public class YsMemberRechargeReq
    {
        /// <summary>
        /// 充值活动描述
        /// </summary>
        public string description { get; set; }
        /// <summary>
        /// 赠送金额
        /// </summary>
        public Nullable<int> giveMoney { get; set; }
        /// <summary>
        /// 充值金额
        /// </summary>
        public Nullable<int> money { get; set; }
        /// <summary>
        /// 封装订单ID
        /// </summary>
        public string orderId { get; set; }
        /// <summary>
        /// 支付类型(2现金3银行卡6支票7会员4代金券5线上 buy 20
        /// </summary>
        public Nullable<int> payMethod { get; set; }
        /// <summary>
        /// 充值类型(4实体卡5微信公众号)
        /// </summary>
        public Nullable<int> rechargeType { get; set; }
        /// <summary>
        /// 第三方ID(每次充值要唯一)
        /// </summary>
        public string thirOrderId { get; set; }
        /// <summary>
        /// 会员ID
        /// </summary>
        public string userId { get; set; }
        /// <summary>
        /// 值为null表示erp  充值 不赠送积分 wise 表示wise充值 赠送积分 商城充值为shopApp  赠送积分
        /// </summary>
        public string loginKey { get; set; }
        /// <summary>
        /// 操作员编号
        /// </summary>
        public string operId { get; set; }
        /// <summary>
        /// 门店编号
        /// </summary>
        public string branchId { get; set; }
        /// <summary>
        /// POS号
        /// </summary>
        public string posId { get; set; }
        /// <summary>
        /// 客户端来源：
        /// 1 代表POS是掌上1.0
        /// 2 wise（掌上ERP）
        /// 3 esg-spa（07版本）
        /// 4 esg-beauty
        /// 其他没定义
        /// </summary>
        public string source { get; set; }

        /// <summary>
        /// Unlike YsMemberRechargeDIYReq.type, this is a bool. It is always sent, false when not
        /// set.
        /// </summary>
        public bool type { get; set; }
    }

}
