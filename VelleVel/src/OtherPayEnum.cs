/*
 * Payment channel codes, 0 meaning none; ShouBei and WXGC_SaoMa carry Descriptions equal to their
 * own names.
 */
using System.ComponentModel;

namespace VelleVel
{
    public enum OtherPayEnum
    {
        /// <summary>
        /// 无
        /// </summary>
        NoOtherPay= 0,

        [Description("ShouBei")]
        ShouBei = 1,

        /// <summary>
        /// 威富通聚合扫码支付
        /// </summary>
        [Description("WXGC_SaoMa")]
        WXGC_SaoMa = 2
    }
}
