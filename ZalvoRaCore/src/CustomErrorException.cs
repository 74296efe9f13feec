using System;

namespace ZalvoRa.Core
{
    /// <summary>
    /// 自定义业务异常类
    /// </summary>
    public class CustomErrorException : Exception
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="message">错误消息</param>
        /// <param name="needThrowOutterEdge">是否要在边界处抛出</param>
        public CustomErrorException(string message, bool needThrowOutterEdge = false) : base(message) {
            // The flag defaults to false and is only stored; this class takes no action on it.
            this.NeedThrowOutter = needThrowOutterEdge;
        }

        /// <summary>
        /// 是否要在边界处抛出
        /// </summary>
        public bool NeedThrowOutter { get; protected set; }
    }
}
