namespace ZalvoRa.Core
{
    /// <summary>
    /// 接口：调式跟踪，用于在快码开发工具中显示跟踪信息
    /// </summary>
    public interface IDebugTrace
    {
        /// <summary>
        /// 输出
        /// </summary>
        /// <param name="message"></param>
        void Out(string message);
    }

    /// <summary>
    /// 分页器
    /// </summary>
    public interface IPagerInfo
    {
        /// <summary>
        /// 记录总数
        /// </summary>
        /// <param name="value"></param>
        void SetRecordCount(int value);

        /// <summary>
        /// 页写大小
        /// </summary>
        /// <returns></returns>
        int GetPageSize();

        /// <summary>
        /// 页织索引
        /// </summary>
        /// <returns></returns>
        int GetActiveIndex();
    }
}
