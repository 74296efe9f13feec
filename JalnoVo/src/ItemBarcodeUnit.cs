namespace JalnoVo
{
    /// <summary>
    ///     商品表
    /// </summary>
    public class ItemBarcodeUnit
    {
        /// <summary>
        ///     编号
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        ///     商品条码（计价条）
        /// </summary>
        public string BarCode { get; set; }

        /// <summary>
        ///     商品条码（计价条）名称
        /// </summary>
        public string BarCodeName { get; set; }

        /// <summary>
        ///     配送价
        /// </summary>
        public double BranchPrice { get; set; }

        /// <summary>
        ///     售价
        /// </summary>
        public double RetailPrice { get; set; }

        /// <summary>
        ///     会员价格
        /// </summary>
        public double VipPrice { get; set; }

        /// <summary>
        /// VipPrice2 to VipPrice5 hold the prices for further member tiers.
        /// </summary>
        public double VipPrice2 { get; set; }

        /// <summary>
        /// Member price for tier 3.
        /// </summary>
        public double VipPrice3 { get; set; }

        /// <summary>
        /// Member price for tier 4.
        /// </summary>
        public double VipPrice4 { get; set; }

        /// <summary>
        /// Member price for tier 5.
        /// </summary>
        public double VipPrice5 { get; set; }

        /// <summary>
        ///     积分
        /// </summary>
        public string IntegralFlag { get; set; }

        /// <summary>
        /// Base units in one unit of this barcode.
        /// </summary>
        public double UnitFactor;
        /// <summary>
        /// Unit Id of this barcode.
        /// </summary>
        public string UnitId;
        /// <summary>
        /// Unit name of this barcode.
        /// </summary>
        public string UnitName;

        /// <summary>
        ///     分类状态
        /// </summary>
        public string ItemStatus;

        /// <summary>
        ///     售价
        /// </summary>
        public double ItemSellprice = 0;

        /// <summary>
        ///     数量
        /// </summary>
        public double ItemQty = 0;

        /// <summary>
        ///     金额
        /// </summary>
        public double ItemAmt = 0;

        /// <summary>
        ///     最低售价
        /// </summary>
        public double MinRetailPrice = 0;

        /// <summary>
        ///     进价（成本价）
        /// </summary>
        public double PurchasePrice = 0;

        /// <summary>
        /// Enable flag, stored as a string.
        /// </summary>
        public string Enable { get; set; }

        /// <summary>
        /// Free-text note.
        /// </summary>
        public string Memo;
    }
}
