namespace JalnoVo
{
    /// <summary>
    /// Operation log row. TransFlag is an integer here, while the Retail receipt stores TransFlag
    /// as a string.
    /// </summary>
    public class SysLog
    {
        /// <summary>
        /// 序号
        /// </summary>
        public double FlowId { get; set; }
        /// <summary>
        /// 营业单位
        /// </summary>
        public string BranchId { get; set; }
        /// <summary>
        /// 日志类型 0系统操作 卡交易 1零售
        /// </summary>
        public string LogType { get; set; }
        
        /// <summary>
        /// 操作员
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 操作员名称
        /// </summary>
        public string OperName { get; set; }
        /// <summary>
        /// 操作日期
        /// </summary>
        public string OperDate { get; set; }
        /// <summary>
        /// 功能名称
        /// </summary>
        public string FuncName { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// 单据是否已经传送
        /// </summary>
        public int TransFlag { get; set; }

        /// <summary>
        /// 是否正常结算后的打印
        /// </summary>
        public string DutyTime { get; set; }
    }
}
