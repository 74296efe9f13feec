using ElleRio.BaseInfo;
using System;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace MireLio.Contract.IOnMobile
{
    /// <summary>
    /// 移动终端订货平台WCF服务
    /// </summary>
    [ServiceContract]
    public interface IMobileService
    {
        /// <summary>
        /// 定位地址：http://127.0.0.1:8010/WcfOnMobileService/MobileService/LoginIn?Id={Id}&amp;Pwd=123
        /// 允许终端设备登录
        /// </summary>
        /// <param name="Id">账号</param>
        /// <param name="Pwd">密码</param>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "LoginIn?Id={Id}&Pwd={Pwd}")]
        string LoginIn(string Id, string Pwd);


        /// <summary>
        /// 定位地址：http://127.0.0.1:8010/WcfOnMobileService/MobileService/UpdatePwd?OldPwd=123&amp;NewPwd=123456&amp;PwdXX={PwdXX}
        /// 修改登录密码
        /// </summary>
        /// <param name="OldPwd">旧密码</param>
        /// <param name="NewPwd">新密码</param>
        /// <param name="PwdXX">AppConfiguration.ConnectString参数中的Pwd参数的3DES加密串</param>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "UpdatePwd?OldPwd={OldPwd}&NewPwd={NewPwd}&PwdXX={PwdXX}")]
        string UpdatePwd(string OldPwd, string NewPwd, string PwdXX);
       


        /// <summary>
        /// 定位地址：http://127.0.0.1:8010/WcfOnMobileService/MobileService/GetItemClsLevels?PwdXX={PwdXX}
        /// 获取商品分类级次
        /// </summary>
        /// <param name="PwdXX">AppConfiguration.ConnectString参数中的Pwd参数的3DES加密串</param>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "GetItemClsLevels?PwdXX={PwdXX}")]
        string GetItemClsLevels(string PwdXX);


        /// <summary>
        /// 定位地址：http://127.0.0.1:8010/WcfOnMobileService/MobileService/SetItemClsLevels?Levels=3&amp;PwdXX={PwdXX}
        /// 修改商品分类级次
        /// </summary>
        /// <param name="PwdXX">AppConfiguration.ConnectString参数中的Pwd参数的3DES加密串</param>
        /// <param name="Levels">级次</param>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "SetItemClsLevels?Levels={Levels}&PwdXX={PwdXX}")]
        string SetItemClsLevels(string Levels, string PwdXX);


        /// <summary>
        /// 定位地址：http://127.0.0.1:8010/WcfOnMobileService/MobileService/GetLatelyDate?PwdXX={PwdXX}
        /// 获取有最近商品浏览强度的日期
        /// </summary>
        /// <param name="PwdXX">AppConfiguration.ConnectString参数中的Pwd参数的3DES加密串</param>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "GetLatelyDate?PwdXX={PwdXX}")]
        string GetLatelyDate(string PwdXX);


        /// <summary>
        /// 定位地址：http://127.0.0.1:8010/WcfOnMobileService/MobileService/GetLatelyItemList?Year=20142&amp;PwdXX={PwdXX}
        /// 按浏览强度获取最近商品
        /// </summary>
        /// <param name="PwdXX">AppConfiguration.ConnectString参数中的Pwd参数的3DES加密串</param>
        /// <param name="Year">年度期数</param>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "GetLatelyItemList?Year={Year}&PwdXX={PwdXX}")]
        string GetLatelyItemList(string Year, string PwdXX);

        /// <summary>
        /// 定位地址：http://127.0.0.1:8010/WcfOnMobileService/MobileService/GetHotItemList?Page=1&amp;PwdXX={PwdXX}
        /// 获取热销商品列表
        /// </summary>
        /// <param name="Page">页号</param>
        /// <param name="PwdXX">AppConfiguration.ConnectString参数中的Pwd参数的3DES加密串</param>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "GetHotItemList?Page={Page}&PwdXX={PwdXX}")]
        string GetHotItemList(string Page, string PwdXX);


        /// <summary>
        /// 定位地址：http://127.0.0.1:8010/WcfOnMobileService/MobileService/SetSaveItemList?ItemId=1105020001123&amp;PwdXX={PwdXX}
        /// 保存商品
        /// </summary>
        /// <param name="ItemId">商品编号</param>
        /// <param name="PwdXX">AppConfiguration.ConnectString参数中的Pwd参数的3DES加密串</param>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "SetSaveItemList?ItemId={ItemId}&PwdXX={PwdXX}")]
        string SetSaveItemList(string ItemId, string PwdXX);


        /// <summary>
        /// 定位地址：http://127.0.0.1:8010/WcfOnMobileService/MobileService/GetSaveItemList?PwdXX={PwdXX}
        /// 获取已保存商品
        /// </summary>
        /// <param name="PwdXX">AppConfiguration.ConnectString参数中的Pwd参数的3DES加密串</param>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "GetSaveItemList?PwdXX={PwdXX}")]
        string GetSaveItemList(string PwdXX);


        /// <summary>
        /// 定位地址：http://127.0.0.1:8010/WcfOnMobileService/MobileService/DelSaveItemList?ItemId=1105020001123&amp;PwdXX={PwdXX}
        /// 删除已保存商品
        /// </summary>
        /// <param name="ItemId">商品编号</param>
        /// <param name="PwdXX">AppConfiguration.ConnectString参数中的Pwd参数的3DES加密串</param>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "DelSaveItemList?ItemId={ItemId}&PwdXX={PwdXX}")]
        string DelSaveItemList(string ItemId, string PwdXX);


        /// <summary>
        /// 定位地址：http://127.0.0.1:8010/WcfOnMobileService/MobileService/GetItemClsList?PwdXX={PwdXX}
        /// 获取全部商品分类(二级或三级)
        /// </summary>
        /// <param name="PwdXX">AppConfiguration.ConnectString参数中的Pwd参数的3DES加密串</param>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "GetItemClsList?PwdXX={PwdXX}")]
        string GetItemClsList(string PwdXX);


        /// <summary>
        /// 定位地址：http://127.0.0.1:8010/WcfOnMobileService/MobileService/GetClsToItemList?ItemClsId=11050200&amp;Page=1&amp;PwdXX={PwdXX}
        /// 按商品分类获取商品
        /// </summary>
        /// <param name="ItemClsId">商品分类编号</param>
        /// <param name="Page">页号</param>
        /// <param name="PwdXX">AppConfiguration.ConnectString参数中的Pwd参数的3DES加密串</param>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "GetClsToItemList?ItemClsId={ItemClsId}&Page={Page}&PwdXX={PwdXX}")]
        string GetClsToItemList(string ItemClsId, string Page, string PwdXX);


        /// <summary>
        /// 定位地址：http://127.0.0.1:8010/WcfOnMobileService/MobileService/GetRequestItemList?ItemId=1105020001123&amp;Page=1&amp;PwdXX={PwdXX}
        /// 请货详情列表
        /// </summary>
        /// <param name="ItemId">商品编号</param>
        /// <param name="Page">页号</param>
        /// <param name="PwdXX">AppConfiguration.ConnectString参数中的Pwd参数的3DES加密串</param>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "GetRequestItemList?ItemId={ItemId}&Page={Page}&PwdXX={PwdXX}")]
        string GetRequestItemList(string ItemId, string Page, string PwdXX);


        /// <summary>
        /// 定位地址：http://127.0.0.1:8010/WcfOnMobileService/MobileService/SaveEnquiryRequest?ItemList=1049408862690013,50楞&amp;PwdXX={PwdXX}
        /// 保存请货单
        /// </summary>
        /// <param name="ItemList">请货明细列表([商品编号,数量单位])连接字符串(以||分割)，例如(1049408862690013,50楞||1049408863059609,5楞)</param>
        /// <param name="PwdXX">AppConfiguration.ConnectString参数中的Pwd参数的3DES加密串</param>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "SaveEnquiryRequest?ItemList={ItemList}&PwdXX={PwdXX}")]
        string SaveEnquiryRequest(string ItemList, string PwdXX);


        /// <summary>
        /// 定位地址：http://127.0.0.1:8010/WcfOnMobileService/MobileService/GetDelivery?Id=DC0148130445&amp;PwdXX={PwdXX}
        /// 获取配送单
        /// </summary>
        /// <param name="Id">配送单号</param>
        /// <param name="PwdXX">AppConfiguration.ConnectString参数中的Pwd参数的3DES加密串</param>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "GetDelivery?Id={Id}&PwdXX={PwdXX}")]
        string GetDelivery(string Id, string PwdXX);


        /// <summary>
        /// 定位地址：http://127.0.0.1:8010/WcfOnMobileService/MobileService/GetDeliveryEntry?Id=DC0148130445&amp;PwdXX={PwdXX}
        /// 查询配送单明细
        /// </summary>
        /// <param name="Id">配送单号</param>
        /// <param name="PwdXX">AppConfiguration.ConnectString参数中的Pwd参数的3DES加密串</param>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "GetDeliveryEntry?Id={Id}&PwdXX={PwdXX}")]
        string GetDeliveryEntry(string Id, string PwdXX);


        /// <summary>
        /// 定位地址：http://127.0.0.1:8010/WcfOnMobileService/MobileService/SaveDeliveryReceiving?ItemList=1105020001123,10或1107210621000,10&amp;VoucherId=DC0148130445&amp;PwdXX={PwdXX}
        /// 保存配送收货
        /// </summary>
        /// <param name="ItemList">配送收货明细([商品编号,数量])连接字符串(以||分割)，例如(1105020001123,10||1107210621000,10)</param>
        /// <param name="VoucherId">配送单号</param>
        /// <param name="PwdXX">AppConfiguration.ConnectString参数中的Pwd参数的3DES加密串</param>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "SaveDeliveryReceiving?ItemList={ItemList}&VoucherId={VoucherId}&PwdXX={PwdXX}")]
        string SaveDeliveryReceiving(string ItemList, string VoucherId, string PwdXX);


    }
}
