namespace JalnoVo
{
    /// <summary>
    /// 公告实体
    /// </summary>
    public class BulletinContent
    {

        /// <summary>
        /// POS公告Id
        /// </summary>
        public int FlowId { get; set; }
        /// <summary>
        /// 标题
        /// </summary>
        public string Ttitle { get; set; }
        /// <summary>
        /// 公告内容
        /// </summary>
        public string Content { get; set; }
        /// <summary>
        /// 操作人编号
        /// </summary>
        public string Oper { get; set; }
        /// <summary>
        /// 操作日期
        /// </summary>
        public string OperDate { get; set; }
        /// <summary>
        /// 失效日期
        /// </summary>
        public string ExpiryDate { get; set; }
        /// <summary>
        /// 已读标志
        /// </summary>
        public string ReadFlag { get; set; }
    }
}
