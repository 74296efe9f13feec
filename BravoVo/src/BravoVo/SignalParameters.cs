namespace BravoVo
{
    /// <summary>
    /// 信号参数
    /// </summary>
    public enum SignalParameters
    {
        /// <summary>
        /// 弱信号次数
        /// </summary>
        WeakSignalCount = 4,
        /// <summary>
        /// 强信号次数
        /// </summary>
        StrongSignalCount = 5,
        /// <summary>
        /// 隐藏错误信息次数
        /// </summary>
        HideMsgCount = 10,
    }
    /// <summary>
    /// 信号强度
    /// </summary>
    public enum SignalStrength
    {
        SignalStrength0 = 0,
        SignalStrength1 = 1,
        SignalStrength2 = 2,
        SignalStrength3 = 3,
        SignalStrength4 = 4,
    }
    /// <summary>
    /// 响应时间(毫秒)
    /// </summary>
    public enum RoundTripTime
    {
        RoundTripTime1 = 100,
        RoundTripTime2 = 500,
        RoundTripTime3 = 1000,
        RoundTripTime4 = 3000,
    }
}
