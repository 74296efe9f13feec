// Stand-in for the Allinpay (通联) MisPos COM server's interop types (Interop.ALLINPAY: MisPos,
// RequestData, ResponseData), which exist only on a till with the vendor's COM DLL installed.
// Plain stand-in: requests are collected, TransProcess answers that no terminal is connected,
// and the response holds no values.
using System.Collections.Generic;

namespace ALLINPAY
{
    public class RequestData
    {
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        public void PutValue(ref string key, ref string value)
        {
            _values[key] = value;
        }

        public void PutValue(string key, string value)
        {
            _values[key] = value;
        }
    }

    public class ResponseData
    {
        public string GetValue(ref string key)
        {
            return "";
        }

        public string GetValue(string key)
        {
            return "";
        }
    }

    public class MisPos
    {
        /// <summary>
        /// -1: the MisPos terminal is not connected
        /// </summary>
        public int TransProcess(ref object request, ref object response)
        {
            return -1;
        }

        public int TransProcess(object request, object response)
        {
            return -1;
        }
    }
}
