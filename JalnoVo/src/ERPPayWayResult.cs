/*
 * Serializable reply for payment-way settings: a code/msg/success envelope wraps switch flags, a
 * switch object and a list of payment-mode controls, where setting a control's paymentCode also
 * fills its erpPaymentCode.
 */
using System;
using System.Collections.Generic;

namespace JalnoVo
{
    [Serializable]
    public class ERPPayWayResult
    {
        public int code { get; set; }
        public ERPPayWayData data { get; set; }
        public string msg { get; set; }
        public string resultCode { get; set; }
        public bool success { get; set; }
    }

    [Serializable]
    public class ERPPayWayData
    {
        public int hitTheTarget { get; set; }
        public int limitOnOff { get; set; }
        public ERPSwitchDtoData erpSwitchDTO { get; set; }
        public List<PaymentModeControlsDTOList> paymentModeControlsDTOList { get; set; }
    }

    [Serializable]
    public class ERPSwitchDtoData
    {
        public int stickFocus { get; set; }
        public int lookRealAmount { get; set; }
        public int amoutDI { get; set; }
        public int payModelLimit { get; set; }
    }

    [Serializable]
    public class PaymentModeControlsDTOList
    {
        public int illegalVisual { get; set; }
        public string paymentCode
        {
            get { return payMentCode; }
            set
            {
                payMentCode = value;
                // Only four codes translate: A and C stay the same, D becomes E, XD becomes 1. Any
                // other value, or null, leaves erpPaymentCode unchanged, and because
                // erpPaymentCode also has a public setter, whichever of the two is assigned last
                // decides it.
                switch (value)
                {
                    case "A":
                        erpPaymentCode = "A";
                        break;
                    case "C":
                        erpPaymentCode = "C";
                        break;
                    case "D":
                        erpPaymentCode = "E";
                        break;
                    case "XD":
                        erpPaymentCode = "1";
                        break;
                }
            }
        }
        /// <summary>
        /// Starts empty, so paymentCode reads as an empty string rather than null until it is set.
        /// </summary>
        private string payMentCode = "";
        public string paymentName { get; set; }
        public string erpPaymentCode { get; set; }
    }
}
