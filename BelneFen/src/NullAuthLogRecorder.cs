using System;

namespace BelneFen
{
    /// <summary>
    /// 空的授权日志记录器
    /// </summary>
    public class NullAuthLogRecorder : IAuthLogRecorder
    {
        /// <summary>
        /// 添加一个异常内容
        /// </summary>
        /// <param name="methodName">实际InnerException的触发位置(反射)</param>
        /// <param name="remark">附加的内容</param>
        /// <param name="ex">异常</param>
        public void AddException(string methodName, string remark, Exception ex)
        {
        }
    }
}
