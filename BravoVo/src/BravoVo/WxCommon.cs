/*
 * Turns a WeChat card-coupon result code into a Chinese message for the cashier; codes not listed
 * fall back to the caller's default text, or to a generic network-error message when that default
 * is null or empty.
 */
namespace BravoVo {
    public static class WxCommon {
        public static string GetWxReturnMsg(string code, string defaultErrorMsg = "") {
            string message = string.IsNullOrEmpty(defaultErrorMsg) ? "调用接口出错,请检查网络" : defaultErrorMsg;
            // Codes are matched as exact strings; most messages say the error came from WeChat,
            // while 2009 and 2030 use plain wording, and 2030 tells the cashier to use another
            // coupon.
            switch (code) {
                case "2001"://CODE码无效：券不存在
                    message = "调用微信出错:券不存在。";
                    break;
                case "2002"://CODE使用失败：券已使用
                    message = "调用微信出错:券已使用。";
                    break;
                case "2003"://CODE使用失败：券过期
                    message = "调用微信出错:券已过期。";
                    break;
                case "2006"://CODE使用失败：购买的商品或者商品品类不满足卡券限制
                    message = "调用微信出错:购买的商品或者商品品类不满足卡券限制。";
                    break;
                case "2009": //卡券不可与其他优惠共享，商品已经参加了优惠不能使用该券
                    message = "卡券不可与其他优惠共享，商品已经参加了优惠不能使用该券。";
                    break;
                case "2023"://卡券在此门店不可用
                    message = "调用微信出错:券不可在此门店使用。";
                    break;
                case "2022"://卡券已删除
                    message = "调用微信出错:券已删除。";
                    break;
                case "2024"://卡券满减条件不符合
                    message = "调用微信出错:当前消费金额低于卡券最低消费金额。";
                    break;
                case "3001":
                    message = "调用微信出错:券不在使用时间范围内。";
                    break;
                case "1001":
                    message = "调用微信出错:签名错误。";
                    break;
                case "2030"://锁券结果通知，【lock_result错误码是2030：卡券已经核销，微信已经把这个券的状态改为已核销了。】请自行拒绝用户这张券
                    message = "券已被锁定，无法核销，请使用另外的优惠券";
                    break;
            }
            return message;
        }
    }
}
