using System;
using System.Collections.Generic;

namespace FenveLix.ApiResponse
{
    /// <summary>
    /// 退款接口
    /// </summary>
    public class Response_IeRecharge
    {
        /// <summary>
        /// 非自动补登店（手工录入时传）消费金额退款金额，
        /// </summary>
        public int? electronRrechargeBalance { get; set; }
        /// <summary>
        /// 是否自动补登
        /// </summary>
        public int? enableAutoAddStore { get; set; }
        /// <summary>
        /// 退赠送的金额若小于退款金额则表示 ：退赠金额+消费金额要退的钱
        /// </summary>
        public int? giveRechargeBalance { get; set; }
        /// <summary>
        /// 退款金额，当自动补登（secEleRechargeBalance=0，势必地方就是补登）
        /// </summary>
        public int? rechargeBalance { get; set; }
        /// <summary>
        /// 账户ID
        /// </summary>
        public string shopAdminId { get; set; }
        /// <summary>
        /// 门店ID
        /// </summary>
        public string shopId { get; set; }
    }


    /// <summary>
    /// 会员等级规则
    /// </summary>
    public class Response_QueryMemberGradeRule
    {
        /// <summary>
        /// 生日
        /// </summary>
        public DateTime? birth { get; set; }
        /// <summary>
        /// 当前等级积分
        /// </summary>
        public double currentIntegral { get; set; }
        /// <summary>
        /// 当前级别
        /// </summary>
        public int? gradeId { get; set; }
        /// <summary>
        /// 是否赠送积分0否1是(当前等级)
        /// </summary>
        public int? isGiveScore { get; set; }
        /// <summary>
        /// 1-否2-是(是否升级会员)
        /// </summary>
        public int? isPlusGiveScore { get; set; }
        /// <summary>
        /// 1-否2-是(是否升级等级)
        /// </summary>
        public int? isPlusMember { get; set; }
        /// <summary>
        /// 倍数
        /// </summary>
        public int? plusCalScoreMultiple { get; set; }
    }


    /// <summary>
    /// 会员支付
    /// </summary>
    public class Response_MemberPay
    {
        /// <summary>
        /// 应付金额
        /// </summary>
        public int? actualBalance { get; set; }
        /// <summary>
        /// 抵扣积分（未考虑细化比例时使用）
        /// </summary>
        public int? currentIntegration { get; set; }
        /// <summary>
        /// 用户可用原始积分（考虑兑换比）
        /// </summary>
        public double currentIntegrationB { get; set; }
        /// <summary>
        /// 抵扣金额（考虑细化比例时使用）
        /// </summary>
        public int? currentMoney { get; set; }
        /// <summary>
        /// 储值金额公式
        /// </summary>
        public int? edMoney { get; set; }
        /// <summary>
        /// 卡号
        /// </summary>
        public string entityCardNo { get; set; }
        /// <summary>
        /// 赠送电子储值金额
        /// </summary>
        public int? giveElectronRechargeBalance { get; set; }
        /// <summary>
        /// 赠送金额
        /// </summary>
        public int? giveMoney { get; set; }
        /// <summary>
        /// 赠送储值金额
        /// </summary>
        public int? giveRechargeBalance { get; set; }
        /// <summary>
        /// 前台统计积分
        /// </summary>
        public int? integrationMoney { get; set; }
        /// <summary>
        /// 第三方的订单号
        /// </summary>
        public string orderId { get; set; }
        /// <summary>
        /// 支付金额
        /// </summary>
        public int? payMoney { get; set; }
        /// <summary>
        /// 充值金额
        /// </summary>
        public int? rechargeMoney { get; set; }
        /// <summary>
        /// 使用积分（考虑细化是细化积分）
        /// </summary>
        public double useIntegration { get; set; }
        /// <summary>
        /// 用户id
        /// </summary>
        public string userId { get; set; }
        /// <summary>
        /// 待支付金额
        /// </summary>
        public int? waitPayMoney { get; set; }
    }


    /// <summary>
    /// 查询订单退款信息
    /// </summary>
    public class Response_QueryNewRePayOrder
    {
        /// <summary>
        /// 联盟订单号
        /// </summary>
        public string erpOrderId { get; set; }
        /// <summary>
        /// Refund records for the order, one per refund trade. Each item carries its own erpOrderId
        /// and erpTradeId, so one order can map to several refund entries.
        /// </summary>
        public List<Response_QueryNewRePayOrdert_erpRePayResponseVo> erpRePayResponseVoList { get; set; }
    }

    /// <summary>
    /// Unlike Response_MemberPay, the amounts here are non-nullable int. A field absent from the
    /// payload stays 0 and reads the same as an explicit zero refund. useIntegration is int here
    /// but double in the payment records, so a fractional points value has no place in this type.
    /// </summary>
    public class Response_QueryNewRePayOrdert_erpRePayResponseVo
    {
        /// <summary>
        /// 应退金额
        /// </summary>
        public int actualBalance { get; set; }

        /// <summary>
        /// 用户可用原始积分（考虑兑换比）
        /// </summary>
        public double currentIntegrationB { get; set; }
        /// <summary>
        /// 抵扣金额（考虑细化比例时使用）
        /// </summary>
        public int currentMoney { get; set; }
        /// <summary>
        /// 储值金额公式
        /// </summary>
        public int edMoney { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public string entityCardNo { get; set; }
        /// <summary>
        /// 联盟订单ID
        /// </summary>
        public string erpOrderId { get; set; }
        /// <summary>
        /// 联盟退款交易ID
        /// </summary>
        public string erpTradeId { get; set; }
        /// <summary>
        /// 消费金额退款金额
        /// </summary>
        public int giveElectronRechargeBalance { get; set; }
        /// <summary>
        /// 赠送金额退款金额
        /// </summary>
        public int giveMoney { get; set; }
        /// <summary>
        /// 退赠送的金额若小于退款金额则表示 ：退赠金额+消费金额要退的钱
        /// </summary>
        public int giveRechargeBalance { get; set; }

        /// <summary>
        /// 前台统计积分（需要退还的积分）
        /// </summary>
        public int integrationMoney { get; set; }
        /// <summary>
        /// 会员编号（联盟标识）
        /// </summary>
        public string memberCardNo { get; set; }
        /// <summary>
        /// 实退金额
        /// </summary>
        public int payMoney { get; set; }
        /// <summary>
        /// 第三方的退款订单号
        /// </summary>
        public string platOrderId { get; set; }
        /// <summary>
        /// 储值金额退款金额
        /// </summary>
        public int rechargeMoney { get; set; }
        /// <summary>
        /// 使用积分（考虑细化是细化积分），退款积分
        /// </summary>
        public int useIntegration { get; set; }
        /// <summary>
        /// 第三方会员Id（联盟身份）
        /// </summary>
        public string userId { get; set; }
        /// <summary>
        /// 待退金额 (一般为交易的预算正数-1，付款的预算负数1，和最大退款金额一比较就知道是哪个）
        /// </summary>
        public int waitPayMoney { get; set; }
    }
}
