namespace JalnoVo
{
    /// <summary>
    /// 物流配送选项实体
    /// </summary>
    public class DeliveryWayItemEntry
    {
        /// <summary>
        /// Row key for this option; ID groups several rows that belong to one delivery way.
        /// </summary>
        public double FlowId { get; set; }
        /// <summary>
        /// 物流方式ID
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int Sequence { get; set; }

        /// <summary>
        /// 送货机构
        /// </summary>
        public string BranchId { get; set; }
    }
}
