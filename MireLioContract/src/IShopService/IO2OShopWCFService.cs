/*
 * Declares a single web GET operation that looks up a customer name from a device's wifi address.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace MireLio.Contract.IShopService
{
    /// <summary>
    /// macAddr is bound from the last path segment, and the string reply uses the default XML
    /// format.
    /// </summary>
    [ServiceContract]
    public interface IO2OShopWCFService
    {
        /// <summary>
        /// 输入登录平板电脑的wifi地址,用于查询该设备所在的自选机(O2O商城)及客户名称
        /// </summary>
        /// <param name="macAddr">登录平板电脑的wifi地址,通过wifi获得</param>
        /// <returns>客户名称</returns>
        [OperationContract]
        [WebGet(UriTemplate = "getCustomInfo/{macAddr}")]
        string getCustomInfo(string macAddr);
    }
}
