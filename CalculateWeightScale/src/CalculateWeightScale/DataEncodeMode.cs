namespace CalculateWeightScale
{
    /// <summary>
    /// 结算串口协议数据发送到硬件的数据编码模式
    /// </summary>
    public enum DataEncodeMode
    {
        /// <summary>
        /// 十进制数
        /// </summary>
        Dec,
        /// <summary>
        /// 十六进制数
        /// </summary>
        Hex
    }
}
