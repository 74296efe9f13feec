namespace VelleVel.Vip
{
    /// <summary>
    /// Card kinds by medium; the stored numbers identify each kind, so existing values must not be
    /// renumbered.
    /// </summary>
    public enum VipCardFlags
    {
        /// <summary>
        /// 条码卡
        /// </summary>
        CodeCard = 0,
        /// <summary>
        /// 磁条卡
        /// </summary>
        MaglevCard = 1,
        /// <summary>
        /// IC卡
        /// </summary>
        ICCard = 2,
        /// <summary>
        /// RFID卡
        /// </summary>
        RFIDCard = 3,
        /// <summary>
        /// 其他卡
        /// </summary>
        OtherCard = 4,
        /// <summary>
        /// 无形卡
        /// </summary>
        NoneMatterCard = 5,
        IC = ICCard, IC卡 = ICCard
    }
}
