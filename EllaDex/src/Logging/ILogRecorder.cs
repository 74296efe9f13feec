using System;

namespace EllaDex.Logging
{
    /// <summary>
    /// Receives event and exception records; each implementation decides where they go.
    /// </summary>
    public interface ILogRecorder
    {
        /// <summary>
        /// 添加普通记录
        /// </summary>
        /// <param name="message">记录消息</param>
        /// <param name="source">记录源</param>
        void AddEventRec(string message, string source);

        /// <summary>
        /// 添加"异常"记录
        /// </summary>
        void AddExceptionRec(string source, string method, string parms, string message, Exception ex);
    }
}
