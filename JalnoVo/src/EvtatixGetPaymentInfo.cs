/*
 * Serializable order payment record whose time, merchant, order, price, customer, goods quantity
 * and goods price all travel as strings.
 */
using System;

namespace JalnoVo
{
    [Serializable]
    public class EvtatixGetPaymentInfo
    {
        public string oTime { get; set; }
        public string oMerchantID { get; set; }
        public string oOrderID { get; set; }
        public string oOrderPrice { get; set; }
        public string oCustID { get; set; }
        public string oGoodsQuantity { get; set; }
        public string oGoodsPrice { get; set; }
    }
}
