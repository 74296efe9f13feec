/*
 * Provides static HTTP helpers on HttpWebRequest that return the response body as a UTF-8 string:
 * a GET, a JSON POST, the same POST with an Authorization header, and a form-encoded POST. Each
 * call sets its own timeout in milliseconds, defaulting to 10000, and blocks until the whole body
 * is read. Errors from the request or the response reach the caller unchanged, since nothing here
 * catches them.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;

namespace CybeLix
{
    public class HttpUtility
    {
        /// <summary>
        /// get请求
        /// </summary>
        /// <param name="url">url地址</param>
        /// <returns></returns>
        public static string Get(string url, int timeout = 10000)
        {
            // The 10000 ms default applies only when the caller omits timeout; EvtatixClient
            // passes 30000.
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
            request.Method = "GET";
            request.Timeout = timeout;
            // GetResponse throws WebException for non-success HTTP statuses, so a body is returned
            // only for successful replies.
            using (var httpWebResponse = request.GetResponse())
            {
                var responseStream = httpWebResponse.GetResponseStream();
                // The body is always decoded as UTF-8, whatever charset the response declares.
                var streamReader = new StreamReader(responseStream, Encoding.UTF8);
                var content = streamReader.ReadToEnd();
                responseStream.Close();
                streamReader.Close();
                return content;
            }
        }

        /// <summary>
        /// Post请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        public static string Post(string url, string content, int timeout = 10000)
        {
            // Encoding to bytes first lets ContentLength be the byte count rather than the
            // character count; for example "中" is one char but three UTF-8 bytes.
            byte[] bytes = Encoding.UTF8.GetBytes(content);
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
            request.Method = "POST";
            request.Timeout = timeout;
            request.ContentType = "application/json";
            request.ContentLength = bytes.Length;
            // The body must be written and the stream closed before GetResponse is called, because
            // that call sends the request and waits for the reply.
            Stream stream = request.GetRequestStream();
            stream.Write(bytes, 0, bytes.Length);
            stream.Close();
            using (HttpWebResponse httpWebResponse = (HttpWebResponse)request.GetResponse())
            {
                using (StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream(), Encoding.UTF8))
                {
                    return streamReader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// 授权Post请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        public static string AuthorPost(string url, string content, string authorization, int timeout = 10000)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(content);
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
            request.Method = "POST";
            request.Timeout = timeout;
            // The authorization value is added to the headers exactly as given; no scheme prefix
            // is added here.
            request.Headers.Add("Authorization", authorization);
            request.ContentType = "application/json";
            request.ContentLength = bytes.Length;
            Stream stream = request.GetRequestStream();
            stream.Write(bytes, 0, bytes.Length);
            stream.Close();
            using (HttpWebResponse httpWebResponse = (HttpWebResponse)request.GetResponse())
            {
                using (StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream(), Encoding.UTF8))
                {
                    return streamReader.ReadToEnd();
                }
            }
        }

        public static string PostForm(string url, NameValueCollection postData, int timeout = 10000)
        {
            StringBuilder sb = new StringBuilder();
            // Keys and values are URL-encoded. The leading '&' of the first pair is removed by
            // the Trim below. For example, {a=1, b=2} becomes "a=1&b=2".
            foreach (string k in postData.Keys)
            {
                // For a key with several values, Get returns them joined by commas, and that
                // joined text is encoded as one value.
                sb.AppendFormat("&{0}={1}", WebUtility.UrlEncode(k), WebUtility.UrlEncode(postData.Get(k)));
            }
            // An empty collection gives an empty body and a ContentLength of 0.
            var bytes = Encoding.UTF8.GetBytes(sb.ToString().Trim('&'));
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
            request.Method = "POST";
            request.Timeout = timeout;
            request.ContentType = "application/x-www-form-urlencoded";
            request.ContentLength = bytes.Length;
            Stream stream = request.GetRequestStream();
            stream.Write(bytes, 0, bytes.Length);
            stream.Close();
            using (HttpWebResponse httpWebResponse = (HttpWebResponse)request.GetResponse())
            {
                using (StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream(), Encoding.UTF8))
                {
                    return streamReader.ReadToEnd();
                }
            }
        }
    }
}
