// Stand-in for the Agricultural Bank of China TrustPay client SDK (com.abc.trustpay.client and
// .ebus: the request objects and the SDK's shared JSON answer), used by the NHXF provider. The SDK
// and the bank's gateway can't be had here. Plain stand-in: requests are collected, and posting
// one leaves the answer "SDK not installed" in the shared JSON state, as a failed post does.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace com.abc.trustpay.client
{
    public static class JSON
    {
        private static JObject _json = new JObject();

        public static void setJsonString(string json)
        {
            try
            {
                _json = JObject.Parse(json);
            }
            catch
            {
                _json = new JObject();
            }
        }

        public static string GetKeyValue(string key)
        {
            JToken value = _json[key];
            return value == null ? "" : value.ToString();
        }
    }
}

namespace com.abc.trustpay.client.ebus
{
    using com.abc.trustpay.client;

    public abstract class TrustPayRequest
    {
        public Dictionary<string, string> dicRequest = new Dictionary<string, string>();

        public void postJSONRequest()
        {
            JSON.setJsonString("{\"ReturnCode\":\"EUNKNOWN\",\"ErrorMessage\":\"农行TrustPay客户端未安装\"}");
        }
    }

    public class UnifiedPaymentRequest : TrustPayRequest
    {
        public Dictionary<string, string> dicOrder = new Dictionary<string, string>();
        public Dictionary<int, Dictionary<string, string>> dic = new Dictionary<int, Dictionary<string, string>>();
    }

    public class AlipayRequest : UnifiedPaymentRequest
    {
    }

    public class QRPayCode : UnifiedPaymentRequest
    {
    }

    public class QueryOrderRequest : TrustPayRequest
    {
        public Dictionary<string, string> queryRequest = new Dictionary<string, string>();
    }

    public class RefundRequest : TrustPayRequest
    {
    }
}
