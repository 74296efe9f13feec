/*
 * Exception with a NeedThrowOutter flag, false unless passed; only subclasses can change it later.
 */
using System;

namespace Quanerel.Core
{
    public class CustomErrorException: Exception
    {
        public CustomErrorException(string message, bool needThrowOutterEdge=false):base(message)
        {
            NeedThrowOutter = needThrowOutterEdge;
        }

        public bool NeedThrowOutter { get; protected set; }
    }
}
