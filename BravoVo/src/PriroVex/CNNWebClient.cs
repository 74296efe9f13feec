using System;
using System.Net;

namespace PriroVex
{
    /// <summary>
    /// 带超时的 WebClient：Timeout 以秒计。
    /// </summary>
    public class CNNWebClient : WebClient
    {
        public int Timeout { get; set; }

        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest request = base.GetWebRequest(address);
            if (request != null && this.Timeout > 0)
            {
                request.Timeout = this.Timeout * 1000;
            }
            return request;
        }
    }
}
