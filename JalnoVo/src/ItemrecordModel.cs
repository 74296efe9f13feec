namespace JalnoVo
{
    /// <summary>
    ///     当前操作商品信息
    /// </summary>
    public class ItemrecordModel
    {
        /// <summary>
        ///     当前操作商品数量
        /// </summary>
        public double ItemQuantity;

        /// <summary>
        ///     当前操作商品价格
        /// </summary>
        public double ItemPrice;

        /// <summary>
        /// Marks whether the scanned item is a preferential product.
        /// </summary>
        public bool IsPrefProduct { get; set; }

        /// <summary>
        /// Starts as empty, not null, so callers can compare it without a null check.
        /// </summary>
        public string PromotionSheetId = string.Empty;

        /// <summary>
        /// Every promotion sheet Id that matches; starts as empty.
        /// </summary>
        public string AllPromotionSheetId = string.Empty;

        /// <summary>
        /// Points given by the promotion for this scan.
        /// </summary>
        public double PromotionIntegral;

        /// <summary>
        ///     获取本次扫描到得商品是否为会员价格
        /// </summary>
        public bool IsVipPrice;

    }
}
