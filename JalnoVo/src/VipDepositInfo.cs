namespace JalnoVo
{
    /// <summary>
    /// One member top-up as recorded for a till shift. Amounts are doubles, so sums of them can
    /// carry binary rounding; OperDate is a string while DutyTime is a DateTime, so the two are
    /// formatted and compared differently.
    /// </summary>
    public class VipDepositInfo
    {
        /// <summary>
        /// 会员卡号
        /// </summary>
        public string VipId { get; set; }
        /// <summary>
        /// 等级标识
        /// </summary>
        public string VipClsId { get; set; }
        /// <summary>
        /// 充值金额
        /// </summary>
        public double ActualAmt { get; set; }
        /// <summary>
        /// 赠送金额
        /// </summary>
        public double PresentAmt { get; set; }
        /// <summary>
        /// 充值手续费
        /// </summary>
        public double SubAmt { get; set; }
        /// <summary>
        /// 实际付款
        /// </summary>
        public double PayAmt { get; set; }
        /// <summary>
        /// 操作员编码
        /// </summary>
        public string OperId { get; set; }
        /// <summary>
        /// 充值门店编号
        /// </summary>
        public string PosBranchId { get; set; }
        /// <summary>
        /// 充值时间
        /// </summary>
        public string OperDate { get; set; }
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
        /// 交易标志
        /// </summary>
        public string TransFlag { get; set; }
        /// <summary>
        /// 对账编码
        /// </summary>
        public string Sysstr { get; set; }
        /// <summary>
        /// 上班时间
        /// </summary>
        public System.DateTime DutyTime { get; set; }
        /// <summary>
        /// 工作机号
        /// </summary>
        public string PosId { get; set; }
    }
}
