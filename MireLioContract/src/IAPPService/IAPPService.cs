/*
 * Declares a WCF web contract through which mobile clients post request payloads and upload files,
 * plus one data-contract type. The main operations take RequestXML or RequestJson, CustomerId and
 * key as named elements of a wrapped XML or JSON body. GetAPPXML and GetAPPJson reply with a raw
 * Stream, which is written out as is rather than serialized, while GetGZIPXML replies with a
 * string. Teee is both the JSON result of Test and the JSON body of Test2.
 */
using ElleRio.BaseInfo;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace MireLio.Contract.IAPPService
{
    /// <summary>
    /// Only members marked DataMember are serialized, under their exact property names, so the
    /// lowercase key is also the wire name.
    /// </summary>
    [DataContract]
    public class Teee
    {
        [DataMember]
        public string RequestXML { get; set; }

        [DataMember]
        public string key { get; set; }
    }

    [ServiceContract]
    public interface IAPPWCFService
    {
        #region APP接口

        /// <summary>
        /// 进销存终端移动应用WCF接口
        /// </summary>
        /// <param name="RequestXML">传入的请求XML字符串</param>
        /// <param name="key">权限验证通过秘钥</param>
        /// <returns>返回的响应XML字符串</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, RequestFormat = WebMessageFormat.Xml, ResponseFormat = WebMessageFormat.Xml)]
        Stream GetAPPXML(string RequestXML, string CustomerId, string key);
        
        /// <summary>
        /// 进销存终端移动应用WCF接口,返回数据Gzip压缩流
        /// </summary>
        /// <param name="RequestXML">传入的请求XML字符串</param>
        /// <param name="key">权限验证通过秘钥</param>
        /// <returns>返回的响应XML字符串</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, RequestFormat = WebMessageFormat.Xml, ResponseFormat = WebMessageFormat.Xml)]
        string GetGZIPXML(string RequestXML, string CustomerId, string key);

        /// <summary>
        /// 进销存终端移动应用 Json接口
        /// </summary>
        /// <param name="RequestJson">传入的JSON字符串</param>
        /// <param name="key">权限验证通过秘钥</param>
        /// <returns>返回的响应JSON字符流</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        Stream GetAPPJson(string RequestJson, string CustomerId, string key);
        #endregion

        /// <summary>
        /// With no UriTemplate the address is the operation name itself, and the returned Teee is
        /// written as a JSON object.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        Teee Test();

        /// <summary>
        /// BodyStyle defaults to Bare here, so the POST body must be the Teee JSON object itself,
        /// not one wrapped in a tt element.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string Test2(Teee tt);

        [OperationContract]
        [WebInvoke(Method = "GET", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string yyceshi();

        /// <summary>
        /// With no UriTemplate, RequestStr is read from the query string, as in
        /// GetInfo?RequestStr=abc.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        Stream GetInfo(string RequestStr);


        /// <summary>
        /// A Stream parameter in a Bare body receives the whole request body, so every other
        /// parameter must come from the URI, here fileName from the path segment.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "UpLoad/{fileName}", Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        [System.ComponentModel.Description("上传文件")]
        bool UpLoad(Stream stream, string fileName);

        /// <summary>
        /// 上传文本，图片，等字节流对象
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string UpLoadFileInfo(CustomFileInfo fileInfo);
    }
}
