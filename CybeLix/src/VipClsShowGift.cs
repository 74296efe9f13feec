namespace CybeLix
{
    public class VipClsShowGift
    {
        /// <summary>
        /// 累计积分标志
        /// </summary>
        public bool IntegralFlag { get; set; }
        /// <summary>
        /// 累计积分条件
        /// </summary>
        public double IntegralCondition { get; set; }
        /// <summary>
        /// 储值标志
        /// </summary>
        public bool SavingFlag { get; set; }
        /// <summary>
        /// 优惠方式标志
        /// </summary>
        public bool PreferentialFlag { get; set; }
        /// <summary>
        /// 优惠方式
        /// </summary>
        public string PreferentialType { get; set; }
        /// <summary>
        /// 会员折扣
        /// </summary>
        public double Discount { get; set; }
        /// <summary>
        /// 每月赠券标志
        /// </summary>
        public bool MonthlyCouponsFlag { get; set; }
        /// <summary>
        /// 每月赠送卡券信息
        /// </summary>
        public string MonthlyCouponsInfo { get; set; }
        /// <summary>
        /// 开卡礼标志
        /// </summary>
        public bool OpenCardGiftFlag { get; set; }
        /// <summary>
        /// 赠送余额标志
        /// </summary>
        public bool OpenCardMoneyFlag { get; set; }
        /// <summary>
        /// 赠送余额
        /// </summary>
        public double OpenCardPresentMoney { get; set; }
        /// <summary>
        /// 赠送积分标志
        /// </summary>
        public bool OpenCardIntegralFlag { get; set; }
        /// <summary>
        /// 赠送积分
        /// </summary>
        public double OpenCardPresentIntegral { get; set; }
        /// <summary>
        /// 赠送卡券标志
        /// </summary>
        public bool OpenCardTicketFlag { get; set; }
        /// <summary>
        /// 赠送卡券信息
        /// </summary>
        public string OpenCardTicketInfo { get; set; }
    }
}
