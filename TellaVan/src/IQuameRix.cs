using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace TellaVan
{
    /// <summary>
    /// KM在线授权服务接口类（REST/JSON，供PB及Web客户端调用）
    /// </summary>
    [ServiceContract]
    public interface IQuameRix
    {
        [OperationContract]
        [WebGet(UriTemplate = "Test?json={json}")]
        Stream Test(string json);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "AddRegInfo", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        Stream AddRegInfo(JsonRequest json);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetCustSN", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        Stream GetCustSN(JsonRequest json);

        [OperationContract]
        [WebGet(UriTemplate = "GetAllUrlAddrs")]
        Stream GetAllUrlAddrs();

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "AddValidationRec", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        Stream AddValidationRec(JsonRequest json);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "UpdateCustSrvInfo", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        Stream UpdateCustSrvInfo(JsonRequest json);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "TestPOST", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        Stream TestPOST(JsonRequest json);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetValidteCode", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        Stream GetValidteCode(JsonRequest Json);
    }
}
