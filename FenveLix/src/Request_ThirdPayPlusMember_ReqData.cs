/*
 * Request payload for paying for a plus membership through a third-party payment. The order,
 * payment, trade and version codes and userId are non-nullable numbers, so each defaults to 0 when
 * unset.
 */
namespace FenveLix
{
    public class Request_ThirdPayPlusMember_ReqData
    {
        public int orderType { get; set; }
        public int payType { get; set; }
        public int plusPriceSettingId { get; set; }
        public int plusTypeId { get; set; }
        public int tradeType { get; set; }
        public string description { get; set; }
        public string entityCardNo { get; set; }
        public int payVersion { get; set; }
        public string scanCode { get; set; }
        public string thirdOrderNo { get; set; }
        public long userId { get; set; }
    }
}
