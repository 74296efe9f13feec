using System.Collections.Generic;

namespace DorraVik
{
    /// <summary>
    /// 会员
    /// </summary>
    public class FroeVip
    {
        /// <summary>
        /// 手机号
        /// </summary>
        public string mobile { get; set; }

        /// <summary>
        /// 微信openid
        /// </summary>
        public string openid { get; set; }

        /// <summary>
        /// 随机数
        /// </summary>
        public string random { get; set; }

        /// <summary>
        /// 商品销售信息
        /// </summary>
        public string tag { get; set; }

        /// <summary>
        /// 会员卡号
        /// </summary>
        public string vipcardno { get; set; }
    }

    /// <summary>
    /// 推送
    /// </summary>
    public class FroeResultItem
    {
        /// <summary>
        /// 请求状态,0:正常,1:异常
        /// </summary>
        public string status { get; set; }

        /// <summary>
        /// 商品销售信息
        /// </summary>
        public string tag { get; set; }

        /// <summary>
        /// 随机数
        /// </summary>
        public string random { get; set; }

        /// <summary>
        /// 成功消息提示（可为空）
        /// </summary>
        public string message { get; set; }

        /// <summary>
        /// 输出结果
        /// </summary>
        public FroeResultVip result { get; set; }

    }

    /// <summary>
    /// 推送结果信息
    /// </summary>
    public class FroeResultVip
    {
        /// <summary>
        /// 折扣金额
        /// </summary>
        public string preamt { get; set; }

        /// <summary>
        /// 零售总金额显示
        /// </summary>
        public string payamt { get; set; }

        /// <summary>
        /// 会员卡号
        /// </summary>
        public string vipno { get; set; }

        /// <summary>
        /// 会员名称
        /// </summary>
        public string vipname { get; set; }

        /// <summary>
        /// 会员手机号
        /// </summary>
        public string viptel { get; set; }

        /// <summary>
        /// 会员卡余额
        /// </summary>
        public string cardbalance { get; set; }

        /// <summary>
        /// 会员卡票数
        /// </summary>
        public string cardticket { get; set; }

        /// <summary>
        /// 商品集合
        /// </summary>
        public List<FroeItem> itemList { get; set; }

    }

    /// <summary>
    /// 椎露机商品明细
    /// </summary>
    public class FroeItem
    {
        /// <summary>
        /// 商品名称
        /// </summary>
        public string itemname { get; set; }

        /// <summary>
        /// 销售数量
        /// </summary>
        public double qnty { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        public string unit { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        public string salemoney { get; set; }

        /// <summary>
        /// 是否有优惠
        /// </summary>
        public string benefit { get; set; }
    }

    /// <summary>
    /// 付款方式
    /// </summary>
    public class FroePayment
    {
        /// <summary>
        /// 支付方式名称
        /// </summary>
        public string payname { get; set; }

        /// <summary>
        /// 支付金额
        /// </summary>
        public string payamount { get; set; }

        /// <summary>
        /// 付款代码
        /// </summary>
        public string paycode { get; set; }

    }

    /// <summary>
    /// Payload of the "zfcg" message from ForeFacePayment. Property names are serialized as they
    /// stand, so renaming one changes the field the device reads.
    /// </summary>
    public class ForeReturnPayment
    {
        /// <summary>
        /// 商品销售信息
        /// </summary>
        public string tag { get; set; }

        /// <summary>
        /// 随机数
        /// </summary>
        public string random { get; set; }

        /// <summary>
        /// 系统支付信息
        /// </summary>
        public List<FroePayment> list { get; set; }

    }

    /// <summary>
    /// Payload of the "psxz" message from CloseVipPaymentTip. Property names are serialized
    /// unchanged, so they must stay as the device expects.
    /// </summary>
    public class VipPayResult
    {
        /// <summary>
        /// 商品销售信息
        /// </summary>
        public string tag { get; set; }

        /// <summary>
        /// 随机数
        /// </summary>
        public string random { get; set; }

        /// <summary>
        /// 会员支付信息
        /// </summary>
        public string isUse { get; set; }
    }


}
