/*
 * Holds one settlement payment record as plain settable properties, with no logic or validation of
 * its own.
 */
namespace JalnoVo
{
    public class VipSettlePay
    {
        /// <summary>
        /// FlowId is stored as a double, like the amount fields, not as an integer.
        /// </summary>
        public double FlowId { get; set; }
        public string UniquenessStr { get; set; }
        public int Sequence { get; set; }
        public string SellWay { get; set; }
        public string PayWay { get; set; }
        public string CardId { get; set; }
        public string CoinId { get; set; }
        public double ExchangeRate { get; set; }
        public double PayAmt { get; set; }
        public double CardBalance { get; set; }
        public string Memo { get; set; }
    }
}
