/*
 * Three prize kinds, 0 to 2, with display labels in their Description attributes.
 */
using System.ComponentModel;

namespace JalnoVo
{
    /// <summary>
    /// 奖品类型
    /// </summary>
    public enum ePrizeType
    {
        [Description("零售")]
        零售 = 0,


        [Description("兑换商品")]
        Item = 1,

        [Description("兑换现金")]
        Cash = 2,
    }
}
