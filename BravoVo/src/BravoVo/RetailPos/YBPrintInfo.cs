namespace BravoVo.RetailPos
{
    /// <summary>
    /// Data for one label print; PrintIndex defaults to 1, the first label type.
    /// </summary>
    public class YBPrintInfo
    {
        public YBPrintInfo()
        {
            this.PrintIndex = 1;
        }

        /// <summary>
        /// 第几种标签
        /// </summary>
        public int PrintIndex { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        public string ItemId { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// 商品条码
        /// </summary>
        public string SxBarcode { get; set; }

        /// <summary>
        /// 计价单位名称
        /// </summary>
        public string UnitName { get; set; }

        /// <summary>
        /// 效期
        /// </summary>
        public string VailidData { get; set; }


        /// <summary>
        /// 购买数量
        /// </summary>
        public string RetailQty { get; set; }

        /// <summary>
        /// 购买金额
        /// </summary>
        public string RetailAmt { get; set; }

        /// <summary>
        /// 单价
        /// </summary>
        public string RetailPrice { get; set; }


        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// 已经打印
        /// </summary>
        public string IsPrint { get; set; }
    }
}
