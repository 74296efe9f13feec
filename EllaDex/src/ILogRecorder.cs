using System;

namespace EllaDex
{
    /// <summary>
    /// 异常日志抽象
    /// </summary>
    public interface ILogRecorder
    {
        /// <summary>
        /// 记录事件日志
        /// </summary>
        /// <param name="message"></param>
        void AddEventRec(string message, string source);

        /// <summary>
        /// 记录异常日志
        /// </summary>
        /// <param name="source">记录异常方法所在的类名称</param>
        /// <param name="method">记录异常的方法</param>
        /// <param name="parms">方法的参数(尽量把方法使用的参数都列出来)</param>
        /// <param name="message">人肉分析出来的异常信息</param>
        /// <param name="ex">.Net提供的实际的异常信息</param>
        void AddExceptionRec(string source,
            string method, string parms,
            string message, Exception ex);
    }
}
