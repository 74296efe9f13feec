namespace PriroVex
{
    /// <summary>
    /// 完成状态
    /// </summary>
    public enum OperFinishType
    {

        /// <summary>
        /// 连接异常,链接不正常
        /// </summary>
        CONN_FAILURE = -10,

        /// <summary>
        /// 部分操作完成
        /// </summary>
        PART_FINISH = -9,


        /// <summary>
        /// 全部 操作执行完成
        /// </summary>
        ALL_FINISH = 1,


        /// <summary>
        /// 已经是最新数据
        /// </summary>
        ALREADY_LATEST = 2,


        /// <summary>
        /// 上次任务仍在执行中
        /// </summary>
        IS_RUNNING = 4
    }
}
