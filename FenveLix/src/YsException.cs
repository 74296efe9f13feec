/*
 * Exception carrying a numeric Code, with its message built as a fixed prefix followed by errmsg.
 */
using System;

namespace FenveLix
{
    public class YsException : Exception
    {
        public int Code;
        /// <summary>
        /// 有数异常
        /// </summary>
        /// <param name="errmsg">错误描述</param>
        /// <param name="code">错误编码</param>
        public YsException(string errmsg, int code) : base($"有数提示：{errmsg}")
        {
            this.Code = code;
        }
    }
}
