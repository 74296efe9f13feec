// Stand-in for the China Construction Bank B2C pay util DLL (CCB_B2CPay_Util.CCBPayUtil), the
// bank's own parameter encryption and notify-signature check, not available here.
// Plain stand-in: no request can be made without the bank DLL, and no signature is accepted.
using System;

namespace CCB_B2CPay_Util
{
    public class CCBPayUtil
    {
        public string makeCCBParam(string param, string pubKey)
        {
            throw new InvalidOperationException("CCB_B2CPay_Util.dll 未安装，无法生成建行支付参数");
        }

        public bool verifyNotifySign(string src, string sign, string pubKey)
        {
            return false;
        }
    }
}
