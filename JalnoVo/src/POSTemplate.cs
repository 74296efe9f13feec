namespace JalnoVo
{
    /// <summary>
    /// 模板表
    /// </summary>
    public class POSTemplate
    {
        /// <summary>
        /// 模板编号
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 模板名称
        /// </summary>
		public string Name { get; set; }
        /// <summary>
        /// 模板宽度(mm)
        /// </summary>
		public string TemplateWidth { get; set; }
        /// <summary>
        /// XML文件内容
        /// </summary>
		public string XML { get; set; }

        /// <summary>
        /// 系统默认：1 用户：空
        /// </summary>
		public string SysDefaultFlag { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
		public string Memo { get; set; }
        /// <summary>
        /// 模板类型(0：小票    1：标签)
        /// </summary>

        public int TempType { get; set; }
    }
}
