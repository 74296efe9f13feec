using System;

namespace JalnoVo
{
    /// <summary>
    /// Result from another payment service; Data is untyped, so callers must cast it.
    /// </summary>
    public class OtherPayResult
    {
        public string Status;
        public string Msg;
        public Object Data;
    }
}
