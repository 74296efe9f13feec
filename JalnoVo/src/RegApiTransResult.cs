/*
 * Serializable reply from a query by customer id: a string code with msg and errorMsg wraps data
 * holding a channel code, the customer id, a payment proportion, a validity date kept as text and
 * a switch value held as a double.
 */
using System;

namespace JalnoVo
{
    [Serializable]
    public class RegApiTransResult
    {
        public string code { get; set; }
        public string msg { get; set; }
        public string errorMsg { get; set; }
        public ErpQueryByCustIdResult data { get; set; }
    }

    [Serializable]
    public class ErpQueryByCustIdResult
    {
        /// <summary>
        /// ERP渠道代码
        /// </summary>
        public string channelCode { get; set; }
        /// <summary>
        /// 门店ID
        /// </summary>
        public string custId { get; set; }
        /// <summary>
        /// ERP支付比例
        /// </summary>
        public double payProportion { get; set; }
        /// <summary>
        /// ERP有效期
        /// </summary>
        public string validityDate { get; set; }
        /// <summary>
        /// ERP开关
        /// </summary>
        public double strategySwitch { get; set; }

        public string funType { get; set; }
    }
}
