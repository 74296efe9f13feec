/*
 * Request payload for buying a plus membership through another payment method. userId is a long
 * here, and every numeric field defaults to 0 because none is nullable.
 */
namespace FenveLix
{
    public class Request_OtherPayPlusMember_ReqData
    {
        public int money { get; set; }
        public string orderId { get; set; }
        public int payMethod { get; set; }
        public int plusPriceSettingId { get; set; }
        public int plusTypeId { get; set; }
        public string thirOrderId { get; set; }
        public long userId { get; set; }
        public int customId { get; set; }
        public string description { get; set; }
    }
}
