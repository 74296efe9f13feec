namespace JalnoVo
{
    /// <summary>
    /// DoubleScreen is 0 and TicketPrint is 1 because the values are implicit. Reordering the
    /// members would swap any numeric value persisted for them.
    /// </summary>
    public enum EvtatixAdvertType
    {
        /// <summary>
        /// 双屏设备
        /// </summary>
        DoubleScreen,
        /// <summary>
        /// 电子价格
        /// </summary>
        TicketPrint,
        /// <summary>
        /// 登录界面图片
        /// </summary>
        EVTATIX_Login_Picture,
        /// <summary>
        /// 创大底部广告
        /// </summary>
        EVTATIX_Chuangda_Foot,
        /// <summary>
        /// 副屏订单界面
        /// </summary>
        order
    }
}
