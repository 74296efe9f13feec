/*
 * Defines exception types that each only pass a message to Exception; YsException also stores an
 * integer Code given at construction.
 */
using System;

namespace CybeLix
{
    public class ServiceException : Exception
    {
        public ServiceException(string errmsg) : base(errmsg)
        {

        }
    }

    public class DBException : Exception
    {
        public DBException(string errmsg) : base(errmsg)
        {

        }
    }


    public class ServicNetException : Exception
    {
        public ServicNetException(string errmsg) : base(errmsg)
        {

        }
    }

    public class SignException : Exception
    {
        public SignException(string errmsg) : base(errmsg)
        {

        }
    }

    public class ApiException : Exception
    {
        public ApiException(string errmsg) : base(errmsg)
        {

        }
    }

    /// <summary>
    /// 盈升异常
    /// </summary>
    public class YsException : Exception
    {
        /// <summary>
        /// The public setter means Code can be replaced after construction; the constructor
        /// supplies only its first value.
        /// </summary>
        public int Code { get; set; }

        public YsException(string errmsg, int code) : base(errmsg)
        {
            this.Code = code;
        }
    }
}
