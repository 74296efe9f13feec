using System.ComponentModel;

namespace JalnoVo
{
    /// <summary>
    /// 销售类型
    /// </summary>
    public enum eSellway
    {
        /// <summary>
        /// The values are explicit and do not follow declaration order (Y is 11, P is 12, K is 13).
        /// Treat the numbers, not the positions, as the stored code, and keep the number when you
        /// rename or move a member.
        /// </summary>
        [Description("销售")]
        A = 1,
        [Description("退货")]
        B = 2,
        [Description("赠送")]
        C = 3,
        [Description("找零")]
        D = 4,
        [Description("托收")]
        E = 5,
        [Description("退订金")]
        F = 6,
        [Description("充值")]
        G = 7,
        [Description("反冲")]
        H = 8,
        [Description("挂账回款")]
        L = 9,
        [Description("门店收支付款")]
        J = 10,
        [Description("门店收支退款")]
        K = 13,
        [Description("要货申请")]
        Y = 11,
        [Description("兑换商品")]
        P = 12,
        [Description("购买超级会员")]
        S = 14,
        /// <summary>
        /// A member can share its numeric value with another member. Converting such a number back
        /// to the enum gives one name for both, so a value-to-name lookup cannot tell them apart.
        /// </summary>
        [Description("换卡手续费")]
        M = 14,

        // The names the POS screens use. An alias shares the code of its letter, so a sale read back
        // from SellWay "A" compares equal to 零售; the others are ways of their own.
        零售 = A,
        RetailSell = A,
        退货 = B,
        零售退货 = B,
        售货退货 = B,
        Return = B,
        Change = D,
        充值 = G,
        会员充值 = G,
        VipDeposit = G,
        充值退货 = H,
        储值退款 = H,
        VipReverseDeposit = H,
        手工回款核销 = L,
        请货 = Y,
        exchange = P,
        ExchangeSell = P,
        会员消费 = 101,
        Returned = 102,
        积分换卡 = 103,
        盘盈盘亏 = 104,
        Batch = 105,
        收银确认 = 106,
        公司内购 = 107,
        任意确认 = 108,
        混合付款 = 109,
        门票 = 110,
        预收 = 111,
        销售嗨付 = 112,
        采购退货 = 113,
        抵扣退货单 = 114,
        账户往来 = 115,
        退货单确认 = 116,
        离店兑换 = 117,
        OnlineOrder = 118,
        Vip_Retail = 119,
        ConvenienceService = 120,
        ConvenienceServiceReturn = 121

    }
}
