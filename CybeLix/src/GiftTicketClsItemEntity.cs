namespace CybeLix
{
    /// <summary>
    /// 参见GIFT_TICKET_ITEM（卡券适用品牌）。

    ///对应卡客模块的卡类设置中卡券类型下的使用商品标签页。模块功能。
    /// </summary>
    public class GiftTicketClsItemEntity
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
        /// 商品编码
        /// </summary>
        public string ItemId { get; set; }

        /// <summary>
        /// 商品条码
        /// </summary>
        public string Barcode { get; set; }

        #endregion
    }
}
