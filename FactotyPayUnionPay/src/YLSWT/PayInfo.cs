/*
 * Pairs a merchant code with an integer amount, the element type of the YLSWT request models'
 * SubAccountInfo lists.
 */
namespace Factoty_PayUnionPay.YLSWT
{
    public class PayInfo
    {
        public PayInfo()
        {

        }
        public PayInfo(string merchantCode, int amount)
        {
            MerchantCode = merchantCode;
            Amount = amount;
        }

        public string MerchantCode { get; set; }
        public int Amount { get; set; }
    }
}
