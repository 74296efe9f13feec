namespace CybeLix
{
    /// <summary>
    /// 参见 GIFT_TICKET_ITEMCLS（卡券适用品类）。

    ///对应卡客模块的卡类设置中卡券类型下的使用品类标签页。模块功能。
    /// </summary>
    public class GiftTicketClsItemClsEntity
    {
        #region 变量

        /// <summary>
        /// 排序ID
        /// </summary>
        public double FlowId { get; set; }

        /// <summary>
        /// 卡券类型编码
        /// </summary>
        public string GiftTicketClsId { get; set; }

        /// <summary>
        /// 商品类别编码
        /// </summary>
        public string ItemClsId { get; set; }

        #endregion
    }
}
