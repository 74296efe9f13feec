/*
 * Request payload for a pre-return of money on an order, identified by card, ERP order and user;
 * the amount and return type are nullable.
 */
namespace FenveLix
{
    public class Request_OrderPreReturnMoney_ReqData
    {
        public string entityCardNo { get; set; }
        public string erpOrderId { get; set; }
        public int? returnMoney { get; set; }
        public int? returnType { get; set; }
        public string type { get; set; }
        public string userId { get; set; }
    }
}
