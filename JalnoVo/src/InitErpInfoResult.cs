using System;

namespace JalnoVo
{
    /// <summary>
    /// ERP identity returned at initialization; custTypeId here is a string, whereas EvtatixGetErpInfo
    /// holds it as an int.
    /// </summary>
    [Serializable]
    public class InitErpInfoResult
    {
        /// <summary>
        /// ERP客户ID——获取自ERP大服务,门店ID
        /// </summary>
        public string custId { get; set; }
        /// <summary>
        /// ERP客户类型ID
        /// </summary>
        public string custTypeId { get; set; }
        /// <summary>
        /// ERP版本号
        /// </summary>
        public string erpVersion { get; set; }
        /// <summary>
        /// 产品类型，取值固定为KM
        /// </summary>
        public string erpProductType { get; set; }
        /// <summary>
        /// 商户ID
        /// </summary>
        public string merchantID { get; set; }
        /// <summary>
        /// 商户描述
        /// </summary>
        public string erpMerchantDesc { get; set; }
        /// <summary>
        /// 门店编号
        /// </summary>
        public string erpShopId { get; set; }
        /// <summary>
        /// 门店描述
        /// </summary>
        public string erpShopDesc { get; set; }
        /// <summary>
        /// POS机号
        /// </summary>
        public string posId { set; get; }
    }
}
