using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CybeLix
{
    /// <summary>
    /// One payment line of a recharge. SheetId ties it to the recharge header, and Sequence orders
    /// the lines within that header. Sequence is a string here, while settlement lines use an int.
    /// </summary>
    public class VipRechargeEntryEntity
    {
        /// <summary>
        /// 多媒体流水号
        /// </summary>
        public string FlowId { get; set; }

        /// <summary>
        /// 会员充值流水号
        /// </summary>
        public string SheetId { get; set; }

        /// <summary>
        /// 充值表体序号
        /// </summary>
        public string Sequence { get; set; }

        /// <summary>
        /// 充值方式编码
        /// </summary>
        public string SellWay { get; set; }

        /// <summary>
        /// 付款方式编码
        /// </summary>
        public string PayWay { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public string CardId { get; set; }

        /// <summary>
        /// 币别
        /// </summary>
        public string CoinId { get; set; }

        /// <summary>
        /// 汇率
        /// </summary>
        public double ExchangeRate { get; set; }

        /// <summary>
        /// 支付金额
        /// </summary>
        public double PayAmt { get; set; }

        /// <summary>
        /// 商户备注
        /// </summary>
        public string Memo { get; set; }
    }


    /// <summary>
    /// ESG充值表头
    /// </summary>
    public class VipRechargeEntity
    {

        /// <summary>
        /// 流水号
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 会员实体卡类型
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// 充入门店
        /// </summary>
        public string BranchId { get; set; }

        /// <summary>
        /// 充值金额
        /// </summary>
        public double Amount { get; set; }

        /// <summary>
        /// 赠送金额
        /// </summary>
        public double PresentAmt { get; set; }

        /// <summary>
        /// 营业日期
        /// </summary>
        public string BusinessDate { get; set; }

        /// <summary>
        /// 会员编号
        /// </summary>
        public string VipId { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 操作日期
        /// </summary>
        public string OperDate { get; set; }

        /// <summary>
        /// 操作门店
        /// </summary>
        public string OperBranchId { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// 充值计划编码
        /// </summary>
        public string RechargeSchemeId { get; set; }

        /// <summary>
        /// 线上活动编码
        /// </summary>
        public string OnlineRechargeSchemeId { get; set; }

        /// <summary>
        /// 实收金额
        /// </summary>
        public double PayAmt { get; set; }

        /// <summary>
        /// 是否已传输到数据中台
        /// </summary>
        public string TransFlag { get; set; }


        /// <summary>
        /// 充值方式
        /// </summary>
        public List<VipRechargeEntryEntity> Details { get; set; }

        /// <summary>
        /// 退押金
        /// </summary>
        public string ReturnDeposit { get; set; }

        /// <summary>
        /// 营业员
        /// </summary>
        public string SalesMan { get; set; }

        /// <summary>
        /// 任班时间
        /// </summary>
        public DateTime DutyTime { get; set; }

        /// <summary>
        /// 机号
        /// </summary>
        public string PosId { get; set; }

        /// <summary>
        /// Voucher or card code sent with the recharge header. It is a single string, unlike the
        /// per-line CardId values.
        /// </summary>
        public string VoucherId { get; set; }

        /// <summary>
        /// 小订单特权
        /// </summary>
        public List<ZFBRetailEntryEntity> evtatixDetails { get; set; }
    }

    /// <summary>
    /// 退小数点
    /// </summary>
    public class ReturnSmallChangeByVipIdRequest
    {
        /// <summary>
        /// 会员id
        /// </summary>
        public string VipId { get; set; }

        /// <summary>
        /// 零钱
        /// </summary>
        public double SmallChange { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 退款门店
        /// </summary>
        public string BranchId { get; set; }

        /// <summary>
        /// 任班时间
        /// </summary>
        public string DutyTime { get; set; }

        /// <summary>
        /// 机号
        /// </summary>
        public string PosId { get; set; }
    }
}
