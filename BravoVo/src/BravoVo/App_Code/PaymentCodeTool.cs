using System.Text.RegularExpressions;

namespace BravoVo.App_Code
{
    /// <summary>
    /// 付款码识别：顾客出示的微信（18 位，10–15 开头）、支付宝（16–24 位，25–30 开头）、云闪付（19 位，62 开头）付款码，
    /// 可直接走享钱聚合支付。
    /// </summary>
    public static class PaymentCodeTool
    {
        private static readonly Regex WxCode = new Regex(@"^1[0-5]\d{16}$");
        private static readonly Regex AliCode = new Regex(@"^(2[5-9]|30)\d{14,22}$");
        private static readonly Regex UnionCode = new Regex(@"^62\d{17}$");

        public static bool IsEvtatixPay(string code)
        {
            if (string.IsNullOrEmpty(code))
            {
                return false;
            }
            code = code.Trim();
            return WxCode.IsMatch(code) || AliCode.IsMatch(code) || UnionCode.IsMatch(code);
        }
    }
}
