namespace CybeLix
{
    /// <summary>
    /// 零售支付对账流水账
    /// </summary>
    public class PayAndCheckAccountFlowEntity
    {
        /// <summary>
        /// FlowID
        /// </summary>
        public int FlowId { get; set; }

        /// <summary>
        /// 机构编号
        /// </summary>
        public string BranchId { get; set; }
        /// <summary>
        /// 经手人
        /// </summary>
        public string PayOperId { get; set; }
        /// <summary>
        /// 日期
        /// </summary>
        public string PayOperDate { get; set; }
        /// <summary>
        /// 付款方式
        /// </summary>
        public string PayWay { get; set; }

        /// <summary>
        /// 币值编号
        /// </summary>
        public string CoinId { get; set; }
        /// <summary>
        /// 卡数量
        /// </summary>
        public int CardCount { get; set; }
        /// <summary>
        /// 金额
        /// </summary>
        public double PayAmt { get; set; }


        /// <summary>
        /// 定金缴款单金额
        /// </summary>
        public double DepositAmt { get; set; }
        /// <summary>
        /// 欠款缴款单金额
        /// </summary>
        public double DuesAmt { get; set; }
        /// <summary>
        /// 实际缴款单金额
        /// </summary>
        public double FactAmt { get; set; }
        /// <summary>
        /// 差异金额
        /// </summary>
        public double DiffAmt { get; set; }

        /// <summary>
        /// 经手人
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 对账标志
        /// </summary>
        public string CheckAccountFlag { get; set; }
        /// <summary>
        /// 对账日期
        /// </summary>
        public string CheckOperDate { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }
        /// <summary>
        /// 更新标志
        /// </summary>
        public string TransFlag { get; set; }

        /// <summary>
        /// 零售同步数据毫秒串
        /// 不取毫秒串的后三位
        /// </summary>
        public string DutyTime { get; set; }
    }
}
