namespace JalnoVo
{
    /// <summary>
    /// Maps a function to a hot key. KeyCode is nullable, so a function may have no key assigned.
    /// </summary>
    public class SysHotKeyConfig
    {
        /// <summary>
        /// 功能代码
        /// </summary>
        public int FuncId { get; set; }
        /// <summary>
        /// 功能名称
        /// </summary>
        public string FuncName { get; set; }
        /// <summary>
        /// 键值
        /// </summary>
        public int? KeyCode { get; set; }
        /// <summary>
        /// 键名称
        /// </summary>
        public string KeyName { get; set; }
        /// <summary>
        /// 键说明
        /// </summary>
        public string FuncDesc { get; set; }
    }
}
