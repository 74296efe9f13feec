/*
 * Posts a UTF-8 string body over HTTP or HTTPS and returns the response body read as UTF-8. The
 * four-argument overload forwards an empty Authorization value, which leaves that header out.
 * Before each request the method sets process-wide ServicePointManager options: the allowed TLS
 * versions, the certificate callback and the connection limit. These settings therefore affect
 * every other request in the same process. Errors are logged through Km_Log and rethrown.
 */
using System;
using System.Text;
using System.Net;
using System.IO;

namespace talmenex.Km_UnionPayAll
{
    // 发送Http请求
    public class RequestHelper
    {
        public String SendDataByPost(String url, String postData, String contentType, String acceptType)
        {
            return SendDataByPost(url, postData, contentType, acceptType, "");
        }



        public String SendDataByPost(String url, String postData, String contentType, String acceptType, String Authorization)
        {
            try
            {
                // 解决：建立SSL连接
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                // The callback accepts a certificate only when the platform reported no SSL policy
                // errors.
                ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.ContentType = contentType;
                request.Accept = acceptType;
                request.Method = "POST";
                request.KeepAlive = false;
                // 请求超时时间
                request.Timeout = 20 * 1000;
                // 默认最大连接数2
                ServicePointManager.DefaultConnectionLimit = 200;
                // Basic认证header
                if (Authorization != "")
                {
                    // Any non-empty value is sent as it is, so the caller must supply the full
                    // header value, scheme included.
                    request.Headers.Add(HttpRequestHeader.Authorization, Authorization);
                }
                byte[] postBytes = Encoding.UTF8.GetBytes(postData);
                // Opening the request stream starts sending the request, so headers and the
                // timeout must already be set before this line.
                using (Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(postBytes, 0, postBytes.Length);
                    requestStream.Close();
                }


                Km_Log.WriteLog("SendDataByPost即将读取请求返回数据！", "", null);


                String responseData = "";

                // GetResponse throws a WebException for error HTTP status codes, so error response
                // bodies are never returned from this method.
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    {
                        responseData = reader.ReadToEnd();

                    }
                }
                request.Abort();


                return responseData;
            }
            catch (Exception e)
            {
                Km_Log.WriteLog("NY.SendDataByPost:" + e.Message, "", null);
                // Rethrowing after logging means callers still see the failure instead of an empty
                // result.
                throw e;
            }
        }

        private Boolean ValidateServerCertificate(Object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }


    }
}
