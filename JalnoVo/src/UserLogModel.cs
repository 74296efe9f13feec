namespace JalnoVo
{
    /// <summary>
    /// User action log entry. Sum is the amount and Sole is the receipt number.
    /// </summary>
    public class UserLogModel
    {
        /// <summary>
        /// ID
        /// </summary>
        public string FloweId { get; set; }

        /// <summary>
        /// 功能ID
        /// </summary>
        public string FunId { get; set; }

        /// <summary>
        /// 操作员ID
        /// </summary>
        public string operId { get; set; }

        /// <summary>
        /// 操作时间
        /// </summary>
        public string operDate { get; set; }

        /// <summary>
        /// 日志内容
        /// </summary>
        public string LogInfo { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        public double Sum { get; set; }

        /// <summary>
        /// 流水号（零售单号）
        /// </summary>
        public string Sole { get; set; }

        /// <summary>
        /// 正常结算后
        /// </summary>
        public string DutyTime { get; set; }

        /// <summary>
        /// POS机号
        /// </summary>
        public string PosId { get; set; }
    }
}
