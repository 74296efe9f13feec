namespace BravoVo.UserControls.UserControlPay.OtherPay
{
    /// <summary>
    /// 线上支付全局工厂类
    /// </summary>
    public class OtherPayGant
    {
        /// <summary>
        /// 线上支付类
        /// </summary>
        public static OtherPayBase OtherPayInstance = new OtherPayBase();
    }
}
