/*
 * WCF service contract exposing one parameterless void operation, DoWork.
 */
using System.ServiceModel;
using System.ServiceModel.Web;

namespace TellaVan
{ 
    /// <summary>
    /// KM进销存在线授权服务接口类 
    /// </summary>
    [ServiceContract]
    public interface IDormeNix
    {
        [OperationContract]
        void DoWork();
    }


}
