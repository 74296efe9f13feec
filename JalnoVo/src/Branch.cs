namespace JalnoVo
{
    /// <summary>
    /// 机构表模型
    /// </summary>
    public class Branch
    {
        // <summary>
        /// 编号
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 上级编号
        /// </summary>
        public string ParentId { get; set; }
        /// <summary>
        /// 属性
        /// </summary>
        public string Property { get; set; }
        /// <summary>
        /// 会员卡信息
        /// </summary>
        public string SavingCardFlag { get; set; }
        /// <summary>
        /// 系统
        /// </summary>
        public string SystemId { get; set; }
        /// <summary>
        /// POS终端标志
        /// </summary>
        public string POSFlag { get; set; }
        /// <summary>
        /// POS默认仓库
        /// </summary>
        public string DefaultPOSStorage { get; set; }
        /// <summary>
        /// 启用
        /// </summary>
        public string UseFlag { get; set; }
        /// <summary>
        /// 是否打印
        /// </summary>
        public string ReceiptPrintFlag { get; set; }
        /// <summary>
        /// 配送门店
        /// </summary>
        public string DeliveryBranchId { get; set; }
        /// <summary>
        /// 备用字符串
        /// </summary>
        public string Other2 { get; set; }
        /// <summary>
        /// 加盟商信用额度
        /// </summary>
        public double LeagueCreditLine { get; set; }
        /// <summary>
        /// 经营范围
        /// </summary>
        public string Managescope { get; set; }
        /// <summary>
        /// 拣货方式
        /// </summary>
        public string PickType { get; set; }
        /// <summary>
        /// 石价比
        /// </summary>
        public double StoneWeightDiff { get; set; }
        /// <summary>
        /// 值班时间标志
        /// </summary>
        public string DutyTimeFlag { get; set; }
        /// <summary>
        /// 值班时间
        /// </summary>
        public string DutyTime { get; set; }
        /// <summary>
        /// 银联
        /// </summary>
        public string UnionPayFlag { get; set; }
        /// <summary>
        /// 电子小票URL
        /// </summary>
        public string EInvoiceUrl { get; set; }
        /// <summary>
        /// 预约开始时间
        /// </summary>
        public string RequestBeginTime { get; set; }
        /// <summary>
        /// 预约结束时间
        /// </summary>
        public string RequestEndTime { get; set; }
        /// <summary>
        /// 配送门店标志
		/// </summary>
        public string DeliveryFlag { get; set; }
    }
}
