namespace Factoty_PayUnionPay
{
    /// <summary>
    /// 银联支付方式 (SelectUnionPayType)
    /// </summary>
    public enum UnionPayTypeEnum
    {
        /// <summary>
        /// 银行卡
        /// </summary>
        BankCard = 0,
        /// <summary>
        /// 收钱吧
        /// </summary>
        SqbPay = 1,
        /// <summary>
        /// 营销联盟
        /// </summary>
        MarketingUnionPay = 2,
        /// <summary>
        /// 全民付
        /// </summary>
        AllPeoplePay = 3
    }
}
