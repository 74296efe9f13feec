using System.ComponentModel;

namespace BravoVo.App_Code
{
    /// <summary>
    /// Description : VipManageEnum
    /// </summary>
    public enum VipManageEnum
    {
        /// <summary>
        /// 会员充值
        /// </summary>
        CardDeposit = 0,
        /// <summary>
        /// 会员档案
        /// </summary>
        VipInfo = 1,
        /// <summary>
        /// 其他操作
        /// </summary>
        Other = 2
    }

    /// <summary>
    /// Values 0..2 are fixed explicitly.
    /// </summary>
    public enum ShiftPrintTitleEnum
    {
        DaySettlement = 0,
        ShiftsSettlement = 1,
        HandInMoney = 2,
    }

    /// <summary>
    /// Description holds the report section title. Values are implicit 0..6, so inserting a member
    /// renumbers every later one.
    /// </summary>
    public enum ShiftType
    {
        [Description("收款汇总")]
        Shifts_Receivables_Summary,
        [Description("POS销售付款信息")]
        Shifts_Retail_Pay_Summary,
        [Description("会员充值明细")]
        Shifts_Vip_Details,
        [Description("挂账回款")]
        Shifts_Vip_Settle_Contr,
        [Description("非营业收支")]
        Shifts_NonBusiness_Contr,
        [Description("券包销售")]
        Shifts_CouponPackage_Summary,
        [Description("会费")]
        Shifts_PaidVip_Summary
    }


    /// <summary>
    /// Description : SellwayEnum
    /// </summary>
    public enum SellwayEnum
    {
        /// <summary>
        /// 正常扫商品码，计重
        /// </summary>
        A = 0,
        /// <summary>
        /// 扫称条码
        /// </summary>
        B = 1,
        /// <summary>
        /// 电子称传值
        /// </summary>
        C = 2,
        /// <summary>
        /// 扫描非称重的条码，计重
        /// </summary>
        D = 3
    }

}
