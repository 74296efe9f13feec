namespace JalnoVo
{
    /// <summary>
    /// 商品详细列表
    /// </summary>
    public class GoodsDetail
    {
        /// <summary>
        /// 商品编码
        /// </summary>
        public string goods_id { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string goods_name { get; set; }
        /// <summary>
        /// 单价
        /// </summary>
        public string price { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public string quantity { get; set; }
    }

}
