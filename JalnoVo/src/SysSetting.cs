namespace JalnoVo
{
    /// <summary>
    /// Key and value setting. Value is always a string and callers must convert it.
    /// </summary>
    public class SysSetting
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
        /// 是否可修改
        /// </summary>
        public string ModifiableFlag { get; set; }
        /// <summary>
        /// 说明
        /// </summary>
        public string Description { get; set; }
    }
}
