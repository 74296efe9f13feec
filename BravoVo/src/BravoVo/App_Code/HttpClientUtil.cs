using System;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace BravoVo.App_Code
{
    /// <summary>
    /// AI 识别盒子等局域网 HTTP 接口的调用：GET、JSON POST（经 CybeLix.HttpUtility）、图片上传（multipart/form-data），
    /// 应答按 JSON 反序列化。timeout 以秒计；上传超时抛出“操作超时”。isLog 为真时记录请求和应答。
    /// </summary>
    public static class HttpClientUtil
    {
        private static string Address(string url)
        {
            return url.StartsWith("http") ? url : "http://" + url;
        }

        private static HttpWebRequest Create(string url, string method, int timeout)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Address(url));
            request.Method = method;
            request.Timeout = timeout * 1000;
            request.ReadWriteTimeout = timeout * 1000;
            return request;
        }

        private static string Read(HttpWebRequest request)
        {
            try
            {
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
            catch (WebException ex)
            {
                if (ex.Status == WebExceptionStatus.Timeout)
                {
                    throw new Exception("操作超时", ex);
                }
                throw;
            }
        }

        private static void Log(bool isLog, string url, string body, string result)
        {
            if (isLog)
            {
                Share.DebugLog(url + " " + body + " => " + result, true);
            }
        }

        public static string Get(string url, int timeout)
        {
            return CybeLix.HttpUtility.Get(Address(url), timeout * 1000);
        }

        public static T Get<T>(string url, bool isLog, int timeout)
        {
            string result = Get(url, timeout);
            Log(isLog, url, "", result);
            return JsonConvert.DeserializeObject<T>(result);
        }

        public static T Post<T>(string url, object data, bool isLog, int timeout)
        {
            string body = JsonConvert.SerializeObject(data);
            string result = CybeLix.HttpUtility.Post(Address(url), body, timeout * 1000);
            Log(isLog, url, body, result);
            return JsonConvert.DeserializeObject<T>(result);
        }

        /// <summary>上传文件（表单字段 file）。</summary>
        public static T Post<T>(string url, string filePath, int timeout)
        {
            return Post<T>(url, File.ReadAllBytes(filePath), Path.GetFileName(filePath), timeout);
        }

        /// <summary>上传文件内容（表单字段 file）。</summary>
        public static T Post<T>(string url, byte[] fileData, string fileName, int timeout)
        {
            string boundary = "----" + DateTime.Now.Ticks.ToString("x");
            HttpWebRequest request = Create(url, "POST", timeout);
            request.ContentType = "multipart/form-data; boundary=" + boundary;
            byte[] head = Encoding.UTF8.GetBytes("--" + boundary + "\r\nContent-Disposition: form-data; name=\"file\"; filename=\"" + fileName + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
            byte[] tail = Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(head, 0, head.Length);
                stream.Write(fileData, 0, fileData.Length);
                stream.Write(tail, 0, tail.Length);
            }
            return JsonConvert.DeserializeObject<T>(Read(request));
        }
    }
}
