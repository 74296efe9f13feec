/*
 * Scan-code payment types with Chinese labels; 0 is auto-detect, 9 other. Aliases: WeiXin is
 * WeChat; ScanCodePay and ShouBei are 0.
 */
using System.ComponentModel;

namespace VelleVel
{
    public enum ScanCodePayTypeEnum
    {
        [Description("系统自动识别")]
        AutoRecognition = 0,
        [Description("微信")]
        WeChat = 1,
        [Description("支付宝")]
        Alipay = 2,
        [Description("银联扫码")]
        UnionPayScanCode = 3,
        [Description("其他")]
        Other = 9,
        WeiXin = WeChat, ScanCodePay = AutoRecognition, ShouBei = AutoRecognition
    }
}
