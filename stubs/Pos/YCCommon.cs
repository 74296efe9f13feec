// Stand-in for the client of the postal-savings bank's card-coupon service (BravoVo.Common.YCCommon):
// the bank's coupon check / redeem interface and its merchant configuration can't be had here.
// The stand-in reports the coupon configuration as missing, and every check or redeem request is
// answered as refused (code "9999"), so a coupon is never taken as paid.
namespace BravoVo.Common
{
    public class YCCommon
    {
        public class YCCouponResult
        {
            public string code { get; set; }
            public string message { get; set; }
            public string pay_amt { get; set; }
        }

        private static YCCouponResult Refused()
        {
            return new YCCouponResult { code = "9999", message = "未接入邮储卡券服务", pay_amt = "0" };
        }

        /// <summary>卡券核销配置是否齐全。</summary>
        public static bool CheckCouponConfigInfoIsEmpty()
        {
            return false;
        }

        /// <summary>校验券号，返回顾客还需支付的金额（分）。</summary>
        public static YCCouponResult GetCouponCheckInfo(string couponNo, object totalMoney)
        {
            return Refused();
        }

        /// <summary>核销券号。</summary>
        public static YCCouponResult GetCouponUsingInfo(string couponNo, string amount, string memo)
        {
            return Refused();
        }
    }
}
