namespace PriroVex
{
    /// <summary>
    /// 进度类型
    /// </summary>
    public enum OperProgressType
    {
        /// <summary>
        /// 在队列中
        /// </summary>
        IN_QUEUE = -10,
        /// <summary>
        /// 执行中
        /// </summary>
        IN_PROGRESS = -9,

        /// <summary>
        /// 完成
        /// </summary>
        FINISHED = 1,
    }
}
