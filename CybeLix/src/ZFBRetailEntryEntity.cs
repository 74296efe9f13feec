/*
 * Payment detail row tied to a retail sheet by SheetId; a RetailEntity keeps a list of these in
 * evtatixDetails, and the enquiry save request holds a single one.
 */
namespace CybeLix
{
    /// <summary>
    /// 支付宝零售详细表
    /// </summary>
    public class ZFBRetailEntryEntity
    {
        public string FlowId { get; set; }

        public string SheetId { get; set; }

        public string OfflineTradeNo { get; set; }

        public string OnlineTradeNo { get; set; }

        public string TradeNo { get; set; }

        public string BuyerLogonID { get; set; }

        public string PayTime { get; set; }

        public string FundBills { get; set; }

        public string PayType { get; set; }

        /// <summary>
        /// PayAmt is the only numeric field; every other value, PayTime included, is a string.
        /// </summary>
        public double PayAmt { get; set; }

        public string PayCompletedType { get; set; }

        public string act_xddstore_id { get; set; }

        public string ack_type { get; set; }

        public string pay_scene { get; set; }

        public string brand_code { get; set; }
    }
}
