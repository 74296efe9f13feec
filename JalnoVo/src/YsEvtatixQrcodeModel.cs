using System;

namespace JalnoVo
{
    /// <summary>
    /// QR payment reply pairing the order number with its code link.
    /// </summary>
    [Serializable]
    public class YsEvtatixQrcodeModel
    {
        /// <summary>
        /// 订单号
        /// </summary>
        public string orderNo { get; set; }

        /// <summary>
        /// 二维码链接
        /// </summary>
        public string codeUrl { get; set; }
    }
}
