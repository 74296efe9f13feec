using System;
using ServiceStack;

namespace FenveLix
{
    /// <summary>
    /// 已登录后的请求报文：公共参数 + reqData（参数按字母顺序）
    /// </summary>
    public class Request_ObjCommon<TErpVersion, TLoginCode, TLoginType, TMacAddress, TProductType, TReqData, TSign, TTerminalType, TTimestamp, TVersion>
    {
        public Request_ObjCommon(TErpVersion erpVersion, TLoginCode loginCode, TLoginType loginType, TMacAddress macAddress,
            TProductType productType, TReqData reqData, TSign sign, TTerminalType terminalType, TTimestamp timestamp, TVersion version)
        {
            this.erpVersion = erpVersion;
            this.loginCode = loginCode;
            this.loginType = loginType;
            this.macAddress = macAddress;
            this.productType = productType;
            this.reqData = reqData;
            this.sign = sign;
            this.terminalType = terminalType;
            this.timestamp = timestamp;
            this.version = version;
        }

        public TErpVersion erpVersion { get; set; }
        public TLoginCode loginCode { get; set; }
        public TLoginType loginType { get; set; }
        public TMacAddress macAddress { get; set; }
        public TProductType productType { get; set; }
        public TReqData reqData { get; set; }
        public TSign sign { get; set; }
        public TTerminalType terminalType { get; set; }
        public TTimestamp timestamp { get; set; }
        public TVersion version { get; set; }

        public override string ToString()
        {
            return this.SerializeToString();
        }
    }

    /// <summary>
    /// 登录请求报文
    /// </summary>
    public class Request_MLoginAndSyn<TLoginCode, TLoginType, TMacAddress, TProductType, TErpVersion, TReqData, TSign, TTerminalType, TTimestamp, TVersion>
    {
        public Request_MLoginAndSyn(TLoginCode loginCode, TLoginType loginType, TMacAddress macAddress, TProductType productType,
            TErpVersion erpVersion, TReqData reqData, TSign sign, TTerminalType terminalType, TTimestamp timestamp, TVersion version)
        {
            this.loginCode = loginCode;
            this.loginType = loginType;
            this.macAddress = macAddress;
            this.productType = productType;
            this.erpVersion = erpVersion;
            this.reqData = reqData;
            this.sign = sign;
            this.terminalType = terminalType;
            this.timestamp = timestamp;
            this.version = version;
        }

        public TLoginCode loginCode { get; set; }
        public TLoginType loginType { get; set; }
        public TMacAddress macAddress { get; set; }
        public TProductType productType { get; set; }
        public TErpVersion erpVersion { get; set; }
        public TReqData reqData { get; set; }
        public TSign sign { get; set; }
        public TTerminalType terminalType { get; set; }
        public TTimestamp timestamp { get; set; }
        public TVersion version { get; set; }
    }

    /// <summary>
    /// 登录请求的reqData：店员和门店信息
    /// </summary>
    public class Request_MLoginAndSyn_ReqData<TClerkCode, TMobile, TName, TDogId, TShopAdmin, TStoreAddress, TStoreCode, TStoreName, TStoreTelephone, TStoreUser>
    {
        public TClerkCode clerkCode { get; set; }
        public TMobile mobile { get; set; }
        public TName name { get; set; }
        public TDogId dogId { get; set; }
        public TShopAdmin shopAdmin { get; set; }
        public TStoreAddress storeAddress { get; set; }
        public TStoreCode storeCode { get; set; }
        public TStoreName storeName { get; set; }
        public TStoreTelephone storeTelephone { get; set; }
        public TStoreUser storeUser { get; set; }
    }

    /// <summary>
    /// 上传小票的reqData（不含图片，写日志用）
    /// </summary>
    public class Request_UploadTicket_ReqData2
    {
        public string shopAdminId { get; set; }
        public string storeId { get; set; }
        public string thirdOrderId { get; set; }
        public string imageType { get; set; }
    }
}
