namespace JalnoVo
{
    /// <summary>
    /// 营业员实体
    /// </summary>
    public class Assistant
    {
        /// <summary>
        /// 编号
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 姓名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 机构
        /// </summary>
        public string BranchId { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public string Status { get; set; }
    }
}
