/*
 * Plain data holders for one payment exchange: requests to start, query and cancel a payment, and
 * the replies to each. The types have no methods, checks or defaults, so every property starts as
 * null until a caller or a deserializer fills it. Amounts, times and codes are all strings, so
 * callers must parse and format them. The lowercase snake_case property names pass through
 * unchanged to any serializer that maps member names directly. The types share keys (mch_no,
 * pay_trace_no, pay_time, trade_no), which lets a later query or cancel point back at an earlier
 * payment.
 */
namespace JalnoVo
{
    /// <summary>
    /// Payment request: merchant and shop keys, the payer's auth_code, total_amount as text, and
    /// appsecreate and url carried on the same object as the outgoing fields.
    /// </summary>
    public class Shoubei
    {
        public string inst_no { get; set; }
        public string mch_no { get; set; }
        public string shop_no { get; set; }
        public string pay_type { get; set; }
        public string pay_trace_no { get; set; }
        public string pay_time { get; set; }
        public string auth_code { get; set; }
        public string total_amount { get; set; }
        public string order_body { get; set; }
        public string attach { get; set; }
        public string notify_url { get; set; }
        public string appsecreate { get; set; }
        public string url { get; set; }
    }

    /// <summary>
    /// Reply to a payment: return_code and result_code hold the outcome, sign comes back with it,
    /// and refund_trace_no sits beside pay_trace_no.
    /// </summary>
    public class ShoubeiPayInfo
    {
        public string return_code { get; set; }
        public string return_msg { get; set; }
        public string result_code { get; set; }
        public string pay_type { get; set; }
        public string mch_name { get; set; }
        public string shop_name { get; set; }
        public string shop_no { get; set; }
        public string mch_no { get; set; }
        public string refund_trace_no { get; set; }
        public string pay_trace_no { get; set; }
        public string pay_time { get; set; }
        public string total_amount { get; set; }
        public string end_time { get; set; }
        public string td_trade_no { get; set; }
        public string trade_no { get; set; }
        public string qd_trade_no { get; set; }
        public string attach { get; set; }
        public string receipt_amount { get; set; }
        public string sign { get; set; }
        public string appsecreate { get; set; }
        public string url { get; set; }
        public string inst_no { get; set; }
    }

    /// <summary>
    /// Query request: names an earlier transaction by trade_no or by pay_trace_no with pay_time,
    /// under a new query_trace_no.
    /// </summary>
    public class ShoubeiQuery
    {
        public string inst_no { get; set; }
        public string mch_no { get; set; }
        public string query_trace_no { get; set; }
        public string trade_no { get; set; }
        public string appsecreate { get; set; }
        public string url { get; set; }
        public string pay_time { get; set; }
        public string pay_trace_no { get; set; }
    }

    /// <summary>
    /// Query reply, and the only type here that Retail holds (its ShoubeiPayList). SheetId ties
    /// each entry to a receipt, and trade_state plus the refund fields tell a payment record from a
    /// refund record.
    /// </summary>
    public class ShoubeiQueryInfo
    {
        public string SheetId { get; set; }
        public string return_code { get; set; }
        public string return_msg { get; set; }
        public string result_code { get; set; }
        public string pay_type { get; set; }
        public string mch_name { get; set; }
        public string shop_name { get; set; }
        public string shop_no { get; set; }
        public string mch_no { get; set; }
        public string query_trace_no { get; set; }
        public string pay_trace_no { get; set; }
        public string pay_time { get; set; }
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
        public string refund_trace_no { get; set; }
        public string refund_no { get; set; }
        public string qd_refund_no { get; set; }
        public string type { get; set; }
    }

    /// <summary>
    /// Same payment fields as ShoubeiQueryInfo with SheetId, but without return codes or refund
    /// keys.
    /// </summary>
    public class ShoubeiPay
    {
        public string SheetId { get; set; }
        public string pay_type { get; set; }
        public string mch_name { get; set; }
        public string shop_name { get; set; }
        public string shop_no { get; set; }
        public string mch_no { get; set; }
        public string pay_trace_no { get; set; }
        public string pay_time { get; set; }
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
    }

    /// <summary>
    /// Cancel request: unlike Shoubei and ShoubeiQuery it carries its own sign and has no
    /// appsecreate or url.
    /// </summary>
    public class ShoubeiCancel
    {
        public string inst_no { get; set; }
        public string mch_no { get; set; }
        public string cancel_trace_no { get; set; }
        public string cancel_time { get; set; }
        public string pay_trace_no { get; set; }
        public string pay_time { get; set; }
        public string trade_no { get; set; }
        public string sign { get; set; }
    }
    /// <summary>
    /// Cancel reply: echoes cancel_trace_no, pay_trace_no and trade_no so the caller can match it
    /// to its request.
    /// </summary>
    public class ShoubeiCancelReturnInfo
    {
        public string return_code { get; set; }
        public string return_msg { get; set; }
        public string result_code { get; set; }
        public string cancel_trace_no { get; set; }
        public string cancel_time { get; set; }
        public string trade_no { get; set; }
        public string pay_trace_no { get; set; }
        public string pay_time { get; set; }
        public string sign { get; set; }
    }
}
