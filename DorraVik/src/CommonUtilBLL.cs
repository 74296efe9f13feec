/*
 * Static helpers for HTTP GET and POST calls and for MD5 hashing. The web helpers differ in how
 * they decode the body and what they return on failure. GetUrl decodes UTF-8 XML into a
 * WXInterfaceReturnInfo through DeserializeXML, and GetUrlForXml decodes as gb2312 and returns a
 * fixed failure XML. GetUrlForJson and GetUrlPost return an empty string. Each web helper logs a
 * successful body to InterfaceLog, and none of them lets an exception escape; GetMD5HashFromFile,
 * by contrast, rethrows.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Text;
using System.IO;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Security.Cryptography;
using MiraRen;
using JalnoVo;
using System.Windows.Forms;
using System.Data.OleDb;
using Quanerel.Core;
using System.Net;

namespace DorraVik
{
    public class CommonUtilBll
    {
        /// <summary>
        /// 反序列化为类对象
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="xml">xml格式字符串</param>
        /// <param name="encoding">编码</param>
        /// <returns></returns>
        public static T DeserializeXML<T>(string xml, string encoding = "utf-8") where T : new()
        {
            // The placeholder instance is replaced by the deserializer's result. The named
            // encoding turns the string back into bytes for the serializer, and malformed XML
            // makes Deserialize throw InvalidOperationException to the caller.
            T result = new T();
            using (Stream stream = new MemoryStream(Encoding.GetEncoding(encoding).GetBytes(xml)))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));  //创建序列化对象
                result = (T)serializer.Deserialize(stream);  //反序列化得到对象
            }

            return result;
        }


        /// <summary>
        /// 发送url请求 返回xml
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static JalnoVo.WXInterfaceReturnInfo GetUrl(string url)
        {
            try
            {
                // GetResponse throws WebException for status codes HttpWebRequest treats as
                // errors, so those reach the catch and yield an empty WXInterfaceReturnInfo. That
                // is the same value returned for a non-200 success status, so callers cannot tell
                // the cases apart.
                HttpWebRequest HttpWebRequestObj = (HttpWebRequest)WebRequest.Create(url);
                HttpWebRequestObj.Method = "GET";
                using (HttpWebResponse HttpWebResponseObj = (HttpWebResponse)HttpWebRequestObj.GetResponse())
                {
                    string strResult = string.Empty;
                    if (HttpWebResponseObj.StatusCode == HttpStatusCode.OK)
                    {
                        byte[] responseBytes;
                        using (System.IO.Stream responseStream = HttpWebResponseObj.GetResponseStream())
                        using (MemoryStream ms = new MemoryStream())
                        {
                            // The whole body is buffered before decoding so the same UTF-8 string
                            // can be logged and then deserialized.
                            responseStream.CopyTo(ms);
                            responseBytes = ms.ToArray();
                        }
                        strResult = System.Text.Encoding.UTF8.GetString(responseBytes);
                        InterfaceLog.AddEventRec("返回信息[GetUrl]", strResult, false, "微信支付");
                        return DeserializeXML<WXInterfaceReturnInfo>(strResult);
                    }
                    else
                    {
                        return new WXInterfaceReturnInfo();
                    }
                }
            }
            catch (Exception ex)
            {
                return new WXInterfaceReturnInfo();
            }
        }

        /// <summary>
        /// 发送url请求 返回string
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string GetUrlForXml(string url)
        {
            try
            {
                HttpWebRequest HttpWebRequestObj = (HttpWebRequest)WebRequest.Create(url);
                HttpWebRequestObj.Method = "GET";
                using (HttpWebResponse HttpWebResponseObj = (HttpWebResponse)HttpWebRequestObj.GetResponse())
                {
                    string strResult = string.Empty;
                    if (HttpWebResponseObj.StatusCode == HttpStatusCode.OK)
                    {
                        // The body is always decoded as gb2312, whatever charset the server
                        // declares.
                        strResult = new StreamReader(HttpWebResponseObj.GetResponseStream(), Encoding.GetEncoding("gb2312")).ReadToEnd();
                        InterfaceLog.AddEventRec("返回信息[GetUrlForXml]", strResult, false, "微信支付");
                        return strResult;
                    }
                    else
                    {
                        // The non-200 path and the catch return the same fixed XML with Success
                        // false, so callers parse one shape for every failure.
                        return "<?xml version=\"1.0\" encoding=\"gb2312\"?><Result><Success>false</Success><ErrorCode>2001</ErrorCode></Result>";

                    }
                }
            }
            catch (Exception ex)
            {
                InterfaceLog.AddEventRec("返回信息[GetUrlForXml]", ex.Message, false, "微信支付");
                return "<?xml version=\"1.0\" encoding=\"gb2312\"?><Result><Success>false</Success><ErrorCode>2001</ErrorCode></Result>";
            }
        }

        /// <summary>
        /// 发送url请求 返回string
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string GetUrlForJson(string url, string encoding = "utf-8")
        {
            try
            {
                HttpWebRequest HttpWebRequestObj = (HttpWebRequest)WebRequest.Create(url);
                HttpWebRequestObj.Method = "GET";
                using (HttpWebResponse HttpWebResponseObj = (HttpWebResponse)HttpWebRequestObj.GetResponse())
                {
                    string strResult = string.Empty;
                    if (HttpWebResponseObj.StatusCode == HttpStatusCode.OK)
                    {
                        // Decodes with the caller-supplied encoding name, utf-8 by default; an
                        // unknown name makes GetEncoding throw, and the catch turns that into an
                        // empty string.
                        strResult = new StreamReader(HttpWebResponseObj.GetResponseStream(), Encoding.GetEncoding(encoding)).ReadToEnd();
                        InterfaceLog.AddEventRec("返回信息[GetUrlForJson]", strResult, false, "微信支付");
                        return strResult;
                    }
                    else
                    {
                        // An empty string is the only failure signal returned; the non-200 case is
                        // logged as a fixed text.
                        InterfaceLog.AddEventRec("返回信息[GetUrlForJson]", "未响应：2001", false, "微信支付");
                        return "";

                    }
                }
            }
            catch (Exception ex)
            {
                InterfaceLog.AddEventRec("返回信息[GetUrlForJson]", ex.Message, false, "微信支付");
                return "";
            }
        }


        public static string GetUrlPost(string Url, string param)
        {
            try
            {
                var textEncoding = Encoding.GetEncoding("UTF-8");

                var data = Encoding.UTF8.GetBytes(param);
                // Tab characters are stripped from the URL first. The body is param encoded as
                // UTF-8 and sent as JSON, with a 30000 ms timeout and no proxy.
                var request = (HttpWebRequest)WebRequest.Create(Url.Replace("\t", ""));
                request.Method = "POST";
                request.Timeout = 30000;
                request.Proxy = null;

                // ContentLength must be set before GetRequestStream and must equal the byte count
                // written below, which differs from param's character count for non-ASCII text.
                request.ContentLength = data.Length;
                request.ContentType = "application/json";
                using (var stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                var response = (HttpWebResponse)request.GetResponse();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    var responseString = new StreamReader(response.GetResponseStream(), textEncoding).ReadToEnd();
                    InterfaceLog.AddEventRec("返回信息[GetUrlPost]", responseString, false, "微信支付");
                    return responseString.ToString();
                }
                // A non-200 success status returns an empty string without logging; error statuses
                // and timeouts arrive as exceptions and are logged in the catch.
                return "";
            }
            catch (Exception ex)
            {
                InterfaceLog.AddEventRec("返回信息[GetUrlPost]", ex.Message, false, "微信支付");
                return "";
            }
        }

        /// <summary>
        /// 计算文件的MD5值
        /// </summary>
        /// <param name="fileName">文件的绝对路径</param>
        /// <returns></returns>
        public static string GetMD5HashFromFile(string fileName)
        {
            try
            {
                // FileShare.ReadWrite lets the file be hashed while other processes still have it
                // open for writing.
                FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
                byte[] retVal = md5.ComputeHash(file);
                file.Close();

                string result = "";
                for (int i = 0; i < retVal.Length; i++)
                {
                    // Each byte becomes two lowercase hex digits: 10 gives "a", padded to "0a", so
                    // the 16-byte digest yields a 32-character string.
                    result += retVal[i].ToString("x").PadLeft(2, '0');
                }
                return result.ToString();
            }
            catch (Exception e)
            {
                // Any failure, such as a missing file, is rethrown as a plain Exception carrying
                // only the original message.
                throw new Exception("GetMD5HashFromFile() fail,error:" + e.Message);
            }
        }
        /// <summary>
        /// Hashes the UTF-8 bytes of str and formats them like GetMD5HashFromFile, so a file
        /// holding exactly those bytes hashes to the same text.
        /// </summary>
        public static string MD5(string str)
        {
            var md5 = new MD5CryptoServiceProvider();
            var result = md5.ComputeHash(Encoding.UTF8.GetBytes(str));
            var md5Str = "";
            for (var i = 0; i < result.Length; i++)
            {
                md5Str += result[i].ToString("x").PadLeft(2, '0');
            }
            return md5Str;
        }
    }
}
