namespace JalnoVo
{
    /// <summary>
    /// 预留商品实体
    /// </summary>
    public class ReserveItemSettingM
    {
        /// <summary>
        /// 商品编号
        /// </summary>
        public string ItemId { get; set; }
        /// <summary>
        /// 机构编号
        /// &lt;see cref="Branch"/>
        /// </summary>
        public string BranchId { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 商品条码
        /// </summary>
        public string BarCode { get; set; }
        /// <summary>
        /// 商品简码
        /// </summary>
        public string MnemonicCode { get; set; }
        /// <summary>
        /// 商品简称
        /// </summary>
        public string SubName { get; set; }
        /// <summary>
        /// 零售价
        /// </summary>
        public double RetailPrice { get; set; }
    }
}
