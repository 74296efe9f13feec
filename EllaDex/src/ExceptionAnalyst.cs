using System;

namespace EllaDex
{
    /// <summary>
    /// 把异常整理成给用户看的一句话
    /// </summary>
    public class ExceptionAnalyst
    {
        public static string Simplify(Exception ex)
        {
            string wrappedMessage = RetrieveWrapperErrMsg(ex);
            if (wrappedMessage.Contains("登录失败"))
            {
                return "WCF配置的数据库登录信息有误，不能连接到数据库";
            }
            return wrappedMessage.Replace("调用的目标发生了异常。", "");
        }

        /// <summary>
        /// 外层消息在前，依次接上各层内部异常的消息
        /// </summary>
        public static string RetrieveWrapperErrMsg(Exception ex)
        {
            string message = ex.Message;
            for (Exception e = ex.InnerException; e != null; e = e.InnerException)
            {
                message += e.Message;
            }
            return message;
        }
    }
}
