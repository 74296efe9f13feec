namespace VelleVel.Vip
{
    /// <summary>
    /// 卡有效期类型
    /// </summary>
    public enum VipClsCardFlag
    {
        /// <summary>
        /// 一般卡
        /// </summary>
        UsualCard = 0,
        /// <summary>
        /// 限期限时卡
        /// </summary>
        DateLimitCard = 1,
        /// <summary>
        /// 限定时段卡
        /// </summary>
        TimeLimitCard = 2,
        NoCard = UsualCard
    }
}
