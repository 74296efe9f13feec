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
        M = 14

    }
}
