/*
 * Sends blocking HTTP GET and JSON POST requests and returns the whole response body decoded as
 * UTF-8. Each of the three public methods builds its own HttpWebRequest the same way. For an https
 * URL it installs the certificate callback on the process-wide ServicePointManager and drops the
 * request to HTTP/1.0. It then sets the method, the timeout and the shared user agent. The POST
 * methods write the UTF-8 body before asking for the response, and no exception is caught, so a
 * timeout or error status reaches the caller as a WebException.
 */
using System;
using System.Text;
using System.Net;
using System.IO;

namespace FenveLix
{
    public class HttpUtility
    {
        /// <summary>
        /// Sent as the User-Agent header by all three methods; being static readonly it is one
        /// shared value.
        /// </summary>
        private static readonly string DefaultUserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; SV1; .NET CLR 1.1.4322; .NET CLR 2.0.50727)";

        /// <summary>
        /// timeout is in milliseconds and bounds the wait for the response; the default 60000 is
        /// one minute. A null url throws at StartsWith before any request is built.
        /// </summary>
        public static string Get(string url, int timeout = 60000)
        {
            HttpWebRequest request = null;
            //如果是发送HTTPS请求  
            if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
            {
                // ServicePointManager's callback is static, so after the first https call it also
                // applies to every later request made anywhere in the process, not just this one;
                // assigning it again on each call just replaces it with the same method.
                ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);
                // The as cast yields null if the URL creates some other WebRequest type, and then
                // setting Method below throws NullReferenceException.
                request = WebRequest.Create(url) as HttpWebRequest;
                // Only https requests are forced to HTTP/1.0; plain http requests keep the default
                // version.
                request.ProtocolVersion = HttpVersion.Version10;
            }
            else
            {
                request = WebRequest.Create(url) as HttpWebRequest;
            }
            request.Method = "GET";
            request.Timeout = timeout;
            request.UserAgent = DefaultUserAgent;
            // GetResponse throws WebException on a timeout or an error status such as 404, so only
            // successful bodies are returned.
            using (WebResponse response = request.GetResponse())
            {
                Stream stream = response.GetResponseStream();
                // The body is always decoded as UTF-8, whatever charset the server declares.
                StreamReader reader = new StreamReader(stream, Encoding.UTF8);
                string result = reader.ReadToEnd();
                // These closes run only if ReadToEnd succeeds; the using block still disposes the
                // response when it throws.
                stream.Close();
                reader.Close();
                return result;
            }
        }

        /// <summary>
        /// Post's default timeout is 30000 ms, half of Get's. content must not be null, since
        /// GetBytes throws on null.
        /// </summary>
        public static string Post(string url, string content, int timeout = 30000)
        {
            // Encoding first gives the exact byte count needed for ContentLength; for example the
            // two-character string "中a" becomes 4 bytes, not 2.
            byte[] bs = Encoding.UTF8.GetBytes(content);
            HttpWebRequest request = null;
            //如果是发送HTTPS请求  
            if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
            {
                ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);
                request = WebRequest.Create(url) as HttpWebRequest;
                request.ProtocolVersion = HttpVersion.Version10;
            }
            else
            {
                request = WebRequest.Create(url) as HttpWebRequest;
            }
            request.Method = "POST";
            request.Timeout = timeout;
            // The header declares JSON, but content is sent exactly as given, without any check
            // that it parses.
            request.ContentType = "application/json";
            // ContentLength must equal the number of bytes written below, or the request cannot
            // complete.
            request.ContentLength = bs.Length;
            request.UserAgent = DefaultUserAgent;
            // The body must be written and the stream closed before GetResponse is called;
            // GetRequestStream opens the connection, so it too can throw WebException.
            Stream stream = request.GetRequestStream();
            stream.Write(bs, 0, bs.Length);
            stream.Close();
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                using (StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    return sr.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Follows the same steps as Post, adds an Authorization header, and waits up to 60000 ms
        /// by default instead of 30000.
        /// </summary>
        public static string AuthorPost(string url, string content, string authorization, int timeout = 60000)
        {
            byte[] bs = Encoding.UTF8.GetBytes(content);
            HttpWebRequest request = null;
            //如果是发送HTTPS请求  
            if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
            {
                ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);
                request = WebRequest.Create(url) as HttpWebRequest;
                request.ProtocolVersion = HttpVersion.Version10;
            }
            else
            {
                request = WebRequest.Create(url) as HttpWebRequest;
            }
            request.Method = "POST";
            request.Timeout = timeout;
            // The value is sent verbatim, so the caller must include any scheme prefix itself.
            request.Headers.Add("Authorization", authorization);
            request.ContentType = "application/json";
            request.ContentLength = bs.Length;
            request.UserAgent = DefaultUserAgent;
            Stream stream = request.GetRequestStream();
            stream.Write(bs, 0, bs.Length);
            stream.Close();
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                using (StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    return sr.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Accepts the server certificate only when the platform reports no policy errors, such as
        /// a name mismatch or an untrusted chain; any error makes the request fail.
        /// </summary>
        private static bool CheckValidationResult(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }
    }
}
