/*
 * Lists operator permission codes, each tagged with a Chinese Description that
 * CNEnum.GetEnumDescription returns as its label. The final block adds alias names equal to
 * earlier members, and each repeats its target's Description, so the label is the same whichever
 * name Enum.ToString picks for a shared value. Codes are neither in order nor contiguous: 28–29,
 * 32–40, 42–46, 48–49, 58–63 and 69 are unused. Giving a new member a value already taken does not
 * add a permission; it makes the name another alias of the existing one.
 */
namespace VelleVel
{
    public enum OperGrant
    {
        [System.ComponentModel.Description("会员查询")]
        VipQuery = 0,
        [System.ComponentModel.Description("库存查询")]
        StockQuery = 1,
        [System.ComponentModel.Description("交易查询")]
        RetailQuery = 2,
        [System.ComponentModel.Description("赠送")]
        Present = 3,
        [System.ComponentModel.Description("退货")]
        SaleReturn = 4,
        [System.ComponentModel.Description("单品折扣")]
        SingleDiscount = 5,
        [System.ComponentModel.Description("整单折扣")]
        AllDiscount = 6,
        [System.ComponentModel.Description("整单取消")]
        AllCancel = 7,
        [System.ComponentModel.Description("挂单")]
        HoldSheet = 8,
        [System.ComponentModel.Description("重打印")]
        RePrint = 9,

        [System.ComponentModel.Description("修改数量")]
        ChangeNum = 10,
        [System.ComponentModel.Description("议价")]
        ChangePrc = 11,
        [System.ComponentModel.Description("删除商品")]
        DelItem = 12,
        [System.ComponentModel.Description("取货")]
        GetGoods = 13,
        [System.ComponentModel.Description("退订金")]
        ReturnOrder = 14,
        [System.ComponentModel.Description("换货")]
        ExChangeItem = 15,
        [System.ComponentModel.Description("开卡")]
        SignCard = 16,
        [System.ComponentModel.Description("充值")]
        Recharge = 17,
        [System.ComponentModel.Description("挂失")]
        CanLostVip = 18,
        [System.ComponentModel.Description("解挂")]
        DeLostVip = 19,

        [System.ComponentModel.Description("换卡")]
        ChangeCard = 20,
        [System.ComponentModel.Description("退卡")]
        ReturnCard = 21,
        [System.ComponentModel.Description("会员消费明细")]
        QueryConsumeDetail = 22,
        [System.ComponentModel.Description("收银统计")]
        CashAggregate = 23,
        [System.ComponentModel.Description("现金消费")]
        CashConsume = 24,
        [System.ComponentModel.Description("积分兑换")]
        ChangeIntegral = 25,
        [System.ComponentModel.Description("退零钱")]
        ReturnSmallChange = 26,
        [System.ComponentModel.Description("练习模式")]
        Practice = 27,

        /// <summary>
        /// Codes here are not in order (47, 31, 71, 30); each member's value is fixed by its
        /// initializer, not by its position, so moving lines leaves every code unchanged.
        /// </summary>
        [System.ComponentModel.Description("开钱箱")]
        OpenMoneyBox = 47,
        [System.ComponentModel.Description("日结")]
        DaySettlement = 31,
        [System.ComponentModel.Description("缴款")]
        HandInMoney = 71,
        [System.ComponentModel.Description("班结")]
        CashierDaysum = 30,

        [System.ComponentModel.Description("基础设置")]
        BaseSetting = 50,
        [System.ComponentModel.Description("外接设备设置")]
        OutterSetting = 51,
        [System.ComponentModel.Description("打印设置")]
        PrintSetting = 52,
        [System.ComponentModel.Description("快捷键设置")]
        HotKeySetting = 53,
        [System.ComponentModel.Description("支付宝激活")]
        AlipaySetting = 54,
        [System.ComponentModel.Description("收银设置")]
        RetailSetInfo = 55,
        [System.ComponentModel.Description("付款设置")]
        PaymentSetting = 56,
        [System.ComponentModel.Description("享钱设置")]
        EvtatixSetting = 57,
        [System.ComponentModel.Description("POS收银")]
        POSSale = 64,
        [System.ComponentModel.Description("购买付费会员")]
        BuySuperVip = 65,
        [System.ComponentModel.Description("历史订单")]
        SheetHistory = 66,
        [System.ComponentModel.Description("会员积分转储值")]
        IntegralToBanlance = 67,
        [System.ComponentModel.Description("积分增减")]
        IntegralIncreaseOrDecrease = 68,
        [System.ComponentModel.Description("挂账回款")]
        VipCredit = 41,
        [System.ComponentModel.Description("慧眼AI设置")]
        AISetting = 70,
        [System.ComponentModel.Description("批量积分转储值")]
        BulkIntegralToBanlance = 72,
        [System.ComponentModel.Description("礼券作废")]
        GiftTicketCancel=73,
        [System.ComponentModel.Description("合并会员")]
        VipCardMerge=74,
        // the names the sale screen uses for the same permissions
        [System.ComponentModel.Description("赠送")] ItemPresent = Present,
        /// <summary>
        /// Chinese identifiers are legal C# names, so Enum.Parse(typeof(OperGrant), "退货") yields 4,
        /// the same as SaleReturn.
        /// </summary>
        [System.ComponentModel.Description("退货")] 退货 = SaleReturn,
        [System.ComponentModel.Description("单品折扣")] Discount = SingleDiscount,
        /// <summary>
        /// SaleAllInOARateSell resolves to AllDiscount, 6; comparing the two with == is true, since
        /// enum equality compares only the numbers.
        /// </summary>
        [System.ComponentModel.Description("整单折扣")] SaleAllInOARateSell = AllDiscount,
        [System.ComponentModel.Description("整单取消")] RetailCancel = AllCancel,
        [System.ComponentModel.Description("挂单")] 挂单 = HoldSheet,
        [System.ComponentModel.Description("重打印")] 小票重打 = RePrint,
        [System.ComponentModel.Description("修改数量")] Num = ChangeNum,
        [System.ComponentModel.Description("议价")] Price = ChangePrc,
        [System.ComponentModel.Description("删除商品")] Del = DelItem,
        [System.ComponentModel.Description("退订金")] OrderSecurity = ReturnOrder,
        /// <summary>
        /// If this text differed from ExChangeItem's, the label shown for 15 could change with
        /// whichever of the two names ToString returns.
        /// </summary>
        [System.ComponentModel.Description("换货")] DLoss = ExChangeItem,
        [System.ComponentModel.Description("退零钱")] ChargeBack = ReturnSmallChange,
        [System.ComponentModel.Description("开钱箱")] 打开钱箱 = OpenMoneyBox,
        [System.ComponentModel.Description("班结")] 班结 = CashierDaysum,
        /// <summary>
        /// GIC equals GiftTicketCancel, 73; ToString of 73 may return either name, and both lead
        /// CNEnum to 礼券作废.
        /// </summary>
        [System.ComponentModel.Description("礼券作废")] GIC = GiftTicketCancel
    }
}
