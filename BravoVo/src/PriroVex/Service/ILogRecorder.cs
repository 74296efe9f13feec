using System;

namespace PriroVex.Service
{
    /// <summary>
    /// 异常记录接口
    /// </summary>
    public interface ILogRecorder
    {
        /// <summary>
        /// 记录 事件
        /// </summary>
        /// <param name="message"></param>
        /// <param name="source"></param>
        void AddEventRec(string message, string source);

        /// <summary>
        /// 记录 异常
        /// </summary>
        /// <param name="source"></param>
        /// <param name="method"></param>
        /// <param name="parms"></param>
        /// <param name="message"></param>
        /// <param name="ex"></param>
        void AddExceptionRec(string source, string method, string parms, string message, Exception ex);
    }
}
