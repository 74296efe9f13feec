namespace JalnoVo
{
    /// <summary>
    /// 付款方式
    /// </summary>
    public class Payment
    {
        /// <summary>
        /// Payment way Id.
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// Payment way name.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Flag is a field, not a property, unlike the members around it.
        /// </summary>
        public string Flag;
        /// <summary>
        /// Controls whether the card or document number is shown.
        /// </summary>
        public string IsshowNo { get; set; }
        /// <summary>
        /// Name of the shortcut key.
        /// </summary>
        public string keyName { get; set; }
        /// <summary>
        /// 终端标志
        /// </summary>
        public string PosFlag { get; set; }
        /// <summary>
        /// 序号
        /// </summary>
        public int OrderNum { get; set; }
        /// <summary>
        /// 开钱箱
        /// </summary>
        public string OpenMoneyBox { get; set; }
        /// <summary>
        /// 重复付款标志
        /// </summary>
        public string RepeatFlag { get; set; }
        /// <summary>
        /// 需要找零
        /// </summary>
        public string RoundFlag { get; set; }
        /// <summary>
        /// 积分
        /// </summary>
        public string Integral { get; set; }
        /// <summary>
        /// Memo is a plain field.
        /// </summary>
        public string Memo;
        /// <summary>
        /// Rate used to convert this payment way's amounts.
        /// </summary>
        public double ExchangeRate;
    }
}
