namespace VelleVel.Vip
{
    /// <summary>
    /// Whether a card class may hold a stored balance.
    /// </summary>
    public enum VipClsCardSavingFlag
    {
        /// <summary>
        /// 不能存储
        /// </summary>
        CannotDeposits = 0,
        /// <summary>
        /// 可作储值卡
        /// </summary>
        CanDeposits = 1,
        SavingCard = CanDeposits
    }
}
