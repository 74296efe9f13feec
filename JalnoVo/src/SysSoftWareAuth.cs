namespace JalnoVo
{
    /// <summary>
    /// Software authorization entry held as Id, Name and Value strings.
    /// </summary>
    public class SysSoftWareAuth
    {
        /// <summary>
        /// ID
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 值
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }
    }
}
