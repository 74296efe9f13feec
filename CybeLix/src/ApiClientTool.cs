/*
 * Turns a non-success status code from an API response into a matching exception object. Each
 * client method calls it once a response's Code differs from the success value, then throws
 * whatever it gets back.
 */
using System;

namespace CybeLix
{
    public class ApiClientTool
    {
        /// <summary>
        /// 根据api返回的错误码抛出异常
        /// </summary>
        /// <param name="Code"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public static Exception ThrowException(int Code, string message)
        {
            // The branches are tested in order and the first matching enum value wins. The
            // exception is returned rather than thrown, so callers write throw
            // ApiClientTool.ThrowException(...).
            if (Code == (int)VelleVel.OpenApiStateEnum.ApiException)
            {
                return new ApiException(message);
            }
            else if (Code == (int)VelleVel.OpenApiStateEnum.SignException)
            {
                return new SignException(message);
            }
            else if (Code == (int)VelleVel.OpenApiStateEnum.DBException)
            {
                return new DBException(message);
            }
            else if (Code == (int)VelleVel.OpenApiStateEnum.NetException)
            {
                return new ServicNetException(message);
            }
            else if (Code == (int)VelleVel.OpenApiStateEnum.ServiceException)
            {
                return new ServiceException(message);
            }
            else
            {
                // Any code that matches none of the five values above ends up here, and this is
                // the only branch that passes the numeric Code on along with the message.
                return new YsException(message, Code);
            }
        }

    }
}
