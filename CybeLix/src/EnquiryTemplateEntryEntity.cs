namespace CybeLix
{
    /**
     * 订货模板明细
     */
    public class EnquiryTemplateEntryEntity
    {
        /// <summary>
        /// 流水号
        /// </summary>
        public double FlowId { get; set; }

        /// <summary>
        /// 模板编号
        /// </summary>
        public string TemplateId { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public string Sequence { get; set; }

        /// <summary>
        /// 商品代码
        /// </summary>
        public string ItemId { get; set; }

        /// <summary>
        /// 最小数量
        /// </summary>
        public double MinActualQty { get; set; }
        /// <summary>
        /// 最大数量
        /// </summary>
        public double MaxActualQty { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }

     
    }
}
