namespace CybeLix
{
    /// <summary>
    /// 零售单打印模版实体类
    /// </summary>
    public class InvoicePrintTemplateEntity
    {
        /// <summary>
        /// Key of the template; BranchGrantFlag decides whether it is group-wide.
        /// </summary>
        public string TemplateId { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Template body text; DefaultValue below holds the template file content.
        /// </summary>
        public string Context { get; set; }

        /// <summary>
        /// 明细商品行高
        /// </summary>
        public decimal DetailItemRowHeight { get; set; }

        /// <summary>
        /// 是否集团统一标志
        /// </summary>
        public string BranchGrantFlag { get; set; }

        /// <summary>
        /// 模板文件
        /// </summary>
        public string DefaultValue { get; set; }
    }
}
