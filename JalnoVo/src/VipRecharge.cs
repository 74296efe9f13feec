using System;
using System.Collections.Generic;

namespace JalnoVo
{
    /// <summary>
    /// A member top-up document with its payment lines, retail payments and the member it belongs
    /// to.
    /// </summary>
    public class VipRecharge
    {
        /// <summary>
        /// These two public fields carry no get/set, so serializers that read only properties skip
        /// them.
        /// </summary>
        public List<PromotionCertificate> PrintCertificateList;//打印的赠送券
        public List<PrintGiftInfo> PrintGift;//打印的液态储值赠送物品
        public string Id { get; set; }
        /// <summary>
        /// 类型
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// 门店
        /// </summary>
        public string BranchId { get; set; }
        /// <summary>
        /// 会员编号
        /// </summary>
        public string VipId { get; set; }
        /// <summary>
        /// 经手人
        /// </summary>
        public string OperId { get; set; }
        /// <summary>
        /// 经手人姓名
        /// </summary>
        public string OperName { get; set; }
        /// <summary>
        /// 经手日期
        /// </summary>
        public string OperDate { get; set; }
        /// <summary>
        /// 充值门店编号
        /// </summary>
        public string OperBranchId { get; set; }
        /// <summary>
        /// 充值金额
        /// </summary>
        public double Amount { get; set; }
        /// <summary>
        /// Has no doc comment; it sits beside Amount in the same way PresentAmt sits beside
        /// ActualAmt in VipDepositInfo.
        /// </summary>
        public double PresentAmt { get; set; }
        /// <summary>
        /// 营业日期
        /// </summary>
        public DateTime BusinessDate { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }
        /// <summary>
        /// 充值活动编码
        /// </summary>
        public string RechargeSchemeId { get; set; }
        /// <summary>
        /// 线上引用-充值活动编码
        /// </summary>
        public string OnlineRechargeSchemeId { get; set; }
        /// <summary>
        /// 所属导购
        /// </summary>
        public string SalesMan { get; set; }
        /// <summary>
        /// 实际付款
        /// </summary>
        public double PayAmt { get; set; }
        /// <summary>
        /// 交易标志
        /// </summary>
        public string TransFlag { get; set; }
        /// <summary>
        /// 充值支付明细
        /// </summary>
        public List<VipRechargeEntry> VipRechargeEntryList { get; set; }
        /// <summary>
        /// 零售付款
        /// </summary>
        public List<RetailPay> retailPay { get; set; }
        /// <summary>
        /// 会员信息
        /// </summary>
        public Vip vip { get; set; }

        /// <summary>
        /// Held as a string rather than a bool, so callers compare it against text values.
        /// </summary>
        public string ReturnDeposit { get; set; } //线上order是否处理

        ///<summary>
        /// 上班时间
        ///</summary> 
        public string DutyTime { get; set; }

        /// <summary>
        /// POSID
        /// 
        /// </summary>
        public string PosId { get; set; }

        /// <summary>
        /// 图片
        /// </summary>
        public string PicCode64 { set; get; }
        /// <summary>
        /// 入金单号
        /// </summary>
        public string VoucherId { get; set; }
    }
}
