using JalnoVo;
using System.Collections.Generic;

namespace Factoty_PayUnionPay
{
    /// <summary>
    /// 银联支付基类 (the POS's MainMenuForm.ppc). A provider overrides what its terminal or platform
    /// does; an instance of this class itself stands for "no UnionPay provider chosen"
    /// (UnionPay_Type null).
    /// </summary>
    public class PayUnionPayClass
    {
        /// <summary>
        /// 银联类型: the provider's class name, such as "UnionPay_HFST"
        /// </summary>
        public string UnionPay_Type { get; set; }

        /// <summary>
        /// 最后一次的错误信息
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// 支付: Status "2" paid, "0" failed (Msg)
        /// </summary>
        public virtual OtherPayResult Pay(string payAmt, params object[] args)
        {
            return NotImplemented();
        }

        /// <summary>
        /// 退款: Status "2" refunded, "1" confirm by dialog, "0" failed (Msg)
        /// </summary>
        public virtual OtherPayResult Refund(params object[] args)
        {
            return NotImplemented();
        }

        /// <summary>
        /// 查询交易状态
        /// </summary>
        public virtual OtherPayResult GetUnionPayStatus(params object[] args)
        {
            return NotImplemented();
        }

        /// <summary>
        /// 支持的支付方式 (id, 名称)
        /// </summary>
        public virtual Dictionary<int, string> GetUnionPayType()
        {
            return new Dictionary<int, string>();
        }

        private OtherPayResult NotImplemented()
        {
            OtherPayResult result = new OtherPayResult();
            result.Status = "0";
            result.Msg = "未设置银联支付类型或接口未实现此功能!";
            Message = result.Msg;
            return result;
        }
    }
}
