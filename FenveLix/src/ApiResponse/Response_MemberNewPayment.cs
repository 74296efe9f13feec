using System;
using System.Collections.Generic;

namespace FenveLix.ApiResponse
{
    /// <summary>
    /// 14.3 查询会员修改信息
    /// </summary>
    public class Response_MemberNewPayment
    {
        /// <summary>
        /// 第三方的订单ID
        /// </summary>
        public string erpOrderId { get; set; }
        /// <summary>
        /// Payment records for the order, one per trade. Each item repeats erpOrderId and adds its
        /// own erpTradeId and platOrderId.
        /// </summary>
        public List<Response_MemberNewPayment_erpRePayResponseVo> erpRePayResponseVoList { get; set; }
    }

    /// <summary>
    /// Same shape as the refund record, with a few differences. currentIntegrationB is nullable
    /// double and useIntegration is double, so fractional points fit. The remaining amounts are
    /// non-nullable int, so a field missing from the payload reads as 0 rather than null. Code that
    /// compares payment and refund records field by field has to allow for the int/double
    /// difference on useIntegration.
    /// </summary>
    public class Response_MemberNewPayment_erpRePayResponseVo
    {
        /// <summary>
        /// 应付金额
        /// </summary>
        public int actualBalance { get; set; }
        /// <summary>
        /// 用户可用原始积分（考虑兑换比）
        /// </summary>
        public double? currentIntegrationB { get; set; }
        /// <summary>
        /// 抵扣金额（考虑细化比例时使用）
        /// </summary>
        public int currentMoney { get; set; }
        /// <summary>
        /// 储值金额公式
        /// </summary>
        public int edMoney { get; set; }
        /// <summary>
        /// 卡号(联盟标识)
        /// </summary>
        public string entityCardNo { get; set; }

        /// <summary>
        /// 第三方的订单ID
        /// </summary>
        public string erpOrderId { get; set; }
        /// <summary>
        /// 联盟交易id
        /// </summary>
        public string erpTradeId { get; set; }
        /// <summary>
        /// 赠送电子储值金额
        /// </summary>
        public int giveElectronRechargeBalance { get; set; }
        /// <summary>
        /// 赠送金额
        /// </summary>
        public int giveMoney { get; set; }
        /// <summary>
        /// 赠送储值金额
        /// </summary>
        public int giveRechargeBalance { get; set; }
        /// <summary>
        /// 前台统计积分
        /// </summary>
        public int integrationMoney { get; set; }
        /// <summary>
        /// 会员编号（联盟标识）
        /// </summary>
        public string memberCardNo { get; set; }
        /// <summary>
        /// 支付金额
        /// </summary>
        public int payMoney { get; set; }
        /// <summary>
        /// 第三方的退订单号
        /// </summary>
        public string platOrderId { get; set; }
        /// <summary>
        /// 充值金额
        /// </summary>
        public int rechargeMoney { get; set; }
        /// <summary>
        /// 使用积分（考虑细化是细化积分）
        /// </summary>
        public double useIntegration { get; set; }
        /// <summary>
        /// 第三方会员Id（联盟标识）
        /// </summary>
        public string userId { get; set; }
        /// <summary>
        /// 待支付金额
        /// </summary>
        public int waitPayMoney { get; set; }
    }


    /// <summary>
    /// 14.4补登后发起支付
    /// </summary>
    public class Response_MemberNewRePay
    {
        /// <summary>
        /// 应付金额
        /// </summary>
        public int? actualBalance { get; set; }
        /// <summary>
        /// 用户可用原始积分（考虑兑换比）
        /// </summary>
        public double? currentintegrationB { get; set; }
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
        /// 联盟退订单ID
        /// </summary>
        public string erpOrderId { get; set; }
        /// <summary>
        /// 联盟的退订交易ID
        /// </summary>
        public string erpTradeId { get; set; }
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
        /// 会员编号（联盟标识）
        /// </summary>
        public string memberCardNo { get; set; }
        /// <summary>
        /// 实际支付金额
        /// </summary>
        public int? payMoney { get; set; }
        /// <summary>
        /// 订单支付
        /// </summary>
        public string platOrderId { get; set; }
        /// <summary>
        /// 充值金额
        /// </summary>
        public int? rechargeMoney { get; set; }
        /// <summary>
        /// 使用积分（考虑细化是细化积分）
        /// </summary>
        public double? useintegration { get; set; }
        /// <summary>
        /// 第三方id（联盟标识字段）
        /// </summary>
        public string userId { get; set; }
        /// <summary>
        /// 待支付金额
        /// </summary>
        public int? waitPayMoney { get; set; }
    }



    /// <summary>
    /// Both members are nullable, and their comments say the service does not return them yet.
    /// Expect null for both, and treat a value only as present when HasValue is true.
    /// </summary>
    public class Response_BatchRecharge
    {
        /// <summary>
        /// 充值后金额（目前没有）
        /// </summary>
        public int? currentMoney { get; set; }
        /// <summary>
        /// 充值时间（目前没有）
        /// </summary>
        public DateTime? time { get; set; }
    }

    /// <summary>
    /// 根据会员卡主键ID查询，会员卡扩展信息
    /// </summary>
    public class Response_CardExVoByCardId
    {
        /// <summary>
        /// 开启自动登记会员0否1是，0:该字段不生效 1:自动登记并开通告知期，2:自动登记并不开通告知期  (微信支付,支付宝工惠财富中使用)
        /// </summary>
        public int? autoBindStatus { get; set; }

        /// <summary>
        /// 1是 0否 开启后(积分储值支付)免密
        /// </summary>
        public int? avoidPayPwd { get; set; }
        /// <summary>
        /// 1是0否开启后(积分储值支付)前台可输入会员卡密 已优化成0
        /// </summary>
        public int? beforeManualInput { get; set; }
        /// <summary>
        /// 消费交易区域1Id
        /// </summary>
        public string cardCells1Id { get; set; }
        /// <summary>
        /// 消费交易区域1名称
        /// </summary>
        public string cardCells1Name { get; set; }
        /// <summary>
        /// 消费交易区域2Id
        /// </summary>
        public string cardCells2Id { get; set; }
        /// <summary>
        /// 消费交易区域2名称
        /// </summary>
        public string cardCells2Name { get; set; }
        /// <summary>
        /// 消费交易区域3Id
        /// </summary>
        public string cardCells3Id { get; set; }
        /// <summary>
        /// 消费交易区域3名称
        /// </summary>
        public string cardCells3Name { get; set; }
        /// <summary>
        /// 消费交易场地1Id
        /// </summary>
        public string cardFields1Id { get; set; }
        /// <summary>
        /// 消费交易场地1名称
        /// </summary>
        public string cardFields1Name { get; set; }
        /// <summary>
        /// 消费交易场地2Id
        /// </summary>
        public string cardFields2Id { get; set; }
        /// <summary>
        /// 消费交易场地2名称
        /// </summary>
        public string cardFields2Name { get; set; }
        /// <summary>
        /// 消费交易场地3Id
        /// </summary>
        public string cardFields3Id { get; set; }
        /// <summary>
        /// 消费交易场地3名称
        /// </summary>
        public string cardFields3Name { get; set; }
        /// <summary>
        /// 会员卡主键
        /// </summary>
        public int? cardId { get; set; }
        /// <summary>
        /// 是否自动补登
        /// </summary>
        public int? enableAutoAddStore { get; set; }
        /// <summary>
        /// 1是0否开启后(积分储值支付)积分手工输入
        /// </summary>
        public int? integralManualInput { get; set; }
        /// <summary>
        /// 1是0否开启后(积分储值支付)前台手工输入-暂时不用
        /// </summary>
        public int? manualInput { get; set; }
        /// <summary>
        /// 最大储值金额
        /// </summary>
        public int? maxMoney { get; set; }
        /// <summary>
        /// 图文支付跳转提示
        /// </summary>
        public string payTips { get; set; }
        /// <summary>
        /// 支付方式1: 密码支付 2:云码支付  3:单独密码支付
        /// </summary>
        public int? payType { get; set; }
        /// <summary>
        /// 1是0否开启后(积分储值支付)支付中手工输入--暂时不用
        /// </summary>
        public int? payingManualInput { get; set; }
        /// <summary>
        /// 储值司帐门店
        /// </summary>
        public string rechargeAccountStoreId { get; set; }
        /// <summary>
        /// 储值密码，如支付方式是单独密码支付。后台就有返回值，为加密过的密码(和云码支付储值密码字段一致)
        /// </summary>
        public string rechargePwd { get; set; }
        /// <summary>
        /// 储值密码状态1启用，0关闭，2带转发储值密码(老会员中的储值密码,老会员中存在储值密码和支付密码，由于仅使用单密码功能，所以两个密码保持一致)
        /// </summary>
        public int? rechargePwdStatus { get; set; }
        /// <summary>
        /// 注册门店
        /// </summary>
        public string registerStoreId { get; set; }
        /// <summary>
        /// 支付优先级：0储值余额优先，1现金余额优先，2积分优先(积分储值支付)
        /// </summary>
        public int? rightPriority { get; set; }
        /// <summary>
        /// 联盟主账户ID
        /// </summary>
        public string shopAdminId { get; set; }
        /// <summary>
        /// 联盟主门店ID
        /// </summary>
        public string shopId { get; set; }

        /// <summary>
        /// 收银员没密码会员交易开关 # 2.0.10 #
        /// </summary>
        public int? storeCashierAvoidPayPwd { get; set; }
        /// <summary>
        /// 底部提示1
        /// </summary>
        public string tips1 { get; set; }
        /// <summary>
        /// 底部提示2
        /// </summary>
        public string tips2 { get; set; }
        /// <summary>
        /// 底部提示3
        /// </summary>
        public string tips3 { get; set; }
        /// <summary>
        /// 通过微商会员特征值支付,微商会员0关闭  1打开  #2.0.12#
        /// </summary>
        public int? discernMemberByWxPay { get; set; }
    }


    /// <summary>
    /// 获取会员卡等级列表
    /// </summary>
    public class Response_GetCardGrades
    {
        /// <summary>
        /// 已发卡数量
        /// </summary>
        public int? cardNum { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? createTime { get; set; }
        /// <summary>
        /// 创建人id
        /// </summary>
        public string creatorId { get; set; }
        /// <summary>
        /// 创建人姓名
        /// </summary>
        public string creatorName { get; set; }
        /// <summary>
        /// 会员级别名称
        /// </summary>
        public string gradeName { get; set; }
        /// <summary>
        /// 会员等级主键
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 账户id
        /// </summary>
        public string shopAdminId { get; set; }
        /// <summary>
        /// 状态1 正常 ，0 禁用
        /// </summary>
        public int? status { get; set; }
        /// <summary>
        /// 门店ID
        /// </summary>
        public string storeIds { get; set; }
        /// <summary>
        /// 门店名称
        /// </summary>
        public string storeNames { get; set; }
        /// <summary>
        /// 已配置的门店数量
        /// </summary>
        public int? storeNum { get; set; }
        /// <summary>
        /// 更新人id
        /// </summary>
        public string updateId { get; set; }
        /// <summary>
        /// 更新人姓名
        /// </summary>
        public string updateName { get; set; }
        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime? updateTime { get; set; }
    }
}
