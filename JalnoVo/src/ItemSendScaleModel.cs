namespace JalnoVo
{
  /// <summary>
  /// Item data sent to a scale.
  /// </summary>
  public  class ItemSendScaleModel
    {
        /// <summary>
        /// Item Id.
        /// </summary>
        public string ItemId { get; set; }
        /// <summary>
        /// Barcode.
        /// </summary>
        public string Barcode { get; set; }
        /// <summary>
        /// Code used on the scale.
        /// </summary>
        public string ScaleCode { get; set; }
        /// <summary>
        /// Item name.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Category Id.
        /// </summary>
        public string ClsId { get; set; }
        /// <summary>
        /// Category name.
        /// </summary>
        public string ClsName { get; set; }
        /// <summary>
        /// Retail price.
        /// </summary>
        public double RetailPrice { get; set; }
        /// <summary>
        /// Member price.
        /// </summary>
        public double VipPrice { get; set; }
        /// <summary>
        /// Promotion price.
        /// </summary>
        public double PromotionPrice { get; set; }
        /// <summary>
        /// Pricing mode, for example by weight or by count.
        /// </summary>
        public string ValuationFlag { get; set; }
    }
}
