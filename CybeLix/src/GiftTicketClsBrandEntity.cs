namespace CybeLix
{
    /// <summary>
    ///  参见 GIFT_TICKET_ITEMBRAND（卡券适用品牌）。

    ///对应卡客模块的卡类设置中卡券类型下的使用品牌标签页。模块功能。
    /// </summary>
    public class GiftTicketClsBrandEntity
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
        /// 商品品牌编码
        /// </summary>
        public string ItemBrandId { get; set; }

        #endregion
    }
}
