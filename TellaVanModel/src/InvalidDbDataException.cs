/*
 * Exception for data read from the database whose format does not meet requirements.
 */
using System;



namespace TellaVan.Model
{
    /// <summary>
    /// 存储在数据库中的数据格式不符合要求异常
    /// </summary>
    public class InvalidDbDataException : Exception
    {
        /// <summary>
        /// Keeps the original failure as InnerException.
        /// </summary>
        public InvalidDbDataException(string msg, Exception ex)
            : base(msg, ex)
        {

        }
        public InvalidDbDataException(string msg)
            : base(msg)
        {

        }
        public InvalidDbDataException()
        {
        }
    }
}
