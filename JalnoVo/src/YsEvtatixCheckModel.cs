using System;

namespace JalnoVo
{
    /// <summary>
    /// Check request made of the merchant number and key together with product and version.
    /// </summary>
    [Serializable]
    public class YsEvtatixCheckModel
    {
        /// <summary>
        /// 商户号
        /// </summary>
        public string mid { get; set; }
        /// <summary>
        /// 核对码 对应的keyNo
        /// </summary>
        public string key { get; set; }
        /// <summary>
        /// 产品类型
        /// </summary>
        public string productType { get; set; }
        /// <summary>
        /// 版本号
        /// </summary>
        public string erpVersion { get; set; }
    }
}
