/*
 * Payment record for a retail sheet, made of snake_case string fields alongside SheetId; a
 * RetailEntity carries a list of these in ShoubeiPayList.
 */
namespace CybeLix
{
    /// <summary>
    /// 口碑支付表
    /// </summary>
    public class ShoubeiPayEntity
    {
        public string SheetId { get; set; }

        public string pay_type { get; set; }

        public string mch_name { get; set; }

        public string shop_name { get; set; }

        public string shop_no { get; set; }

        public string mch_no { get; set; }

        public string pay_trace_no { get; set; }

        public string pay_time { get; set; }

        /// <summary>
        /// The amount fields are strings, so callers must parse them before doing any arithmetic;
        /// nothing here converts or checks them.
        /// </summary>
        public string total_amount { get; set; }

        public string end_time { get; set; }

        public string td_trade_no { get; set; }

        public string trade_no { get; set; }

        public string qd_trade_no { get; set; }

        public string attach { get; set; }

        public string receipt_amount { get; set; }

        public string sign { get; set; }

        public string user_id { get; set; }

        public string trade_state { get; set; }

        /// <summary>
        /// The refund fields share the row with the payment fields; which of them get filled is
        /// left to the callers.
        /// </summary>
        public string refund_trace_no { get; set; }

        public string refund_no { get; set; }

        public string qd_refund_no { get; set; }

        public string type { get; set; }
    }
}
