/*
 * Request payload for returning money on an order; returnMoney and returnType are plain ints, so
 * they default to 0 when unset.
 */
namespace FenveLix
{
    public class Request_OrderReturnMoney_ReqData
    {
        public string entityCardNo { get; set; }
        public string orderId { get; set; }
        public int returnMoney { get; set; }
        public int returnType { get; set; }
        public string thirdOrderId { get; set; }
        public string type { get; set; }
        public string userId { get; set; }
    }
}
