using System;
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json;
using Api = ElleRio.Api;
using BaseInfo = ElleRio.BaseInfo;
using Sheet = ElleRio.Sheet;

namespace CybeLix.Client
{
    /// <summary>
    /// 收银端调用总部 /posapi 的接口，参数与返回值使用 ElleRio 实体。
    /// GET 参数按查询顺序拼接签名（不做 URL 编码），POST 以 JSON 发送请求对象；
    /// 返回 {Code, Message, Data}，Code 为 Success 时返回 Data，否则由 ApiClientTool 转为异常。
    /// </summary>
    public class ClientApi
    {
        #region 收银机

        /// <summary>
        /// 查询本门店、本机MAC已注册的POS机号
        /// </summary>
        public string SearchPos(string branchId, string loginIp)
        {
            return new BranchClient().SearchPos(branchId, loginIp);
        }

        /// <summary>
        /// 注册/修改POS机号
        /// </summary>
        public Api.SavePosResponse SavePos(Api.SavePosRequest request)
        {
            return Post<Api.SavePosResponse>("Branch/SavePos", request);
        }

        /// <summary>
        /// 服务器允许的付款方式
        /// </summary>
        public List<string> GetPosPayMentList()
        {
            return new PaymentClient().GetPosPayMentList();
        }

        /// <summary>
        /// [系统设置] 获取门店快捷键配置
        /// </summary>
        public Api.SyncListResponse<BaseInfo.SysHotKeyConfigEntity> GetSysHotKeyConfigEntityList(int flowId, string key, string branchId)
        {
            return Get<Api.SyncListResponse<BaseInfo.SysHotKeyConfigEntity>>("Sys/GetSysHotKeyConfigEntityList",
                string.Format("flowId={0}&key={1}&branchId={2}", flowId, key, branchId));
        }

        #endregion

        #region 设置上传下载

        public bool UpLoadItemOrClsDisplay(Api.UploadItemOrClsDisplayRequest request)
        {
            return Post<bool>("Sys/UpLoadItemOrClsDisplay", request);
        }

        public bool UpLoadSysSetting(Api.UpLoadSysSettingRequest request)
        {
            return Post<bool>("Sys/UpLoadSysSetting", request);
        }

        public DataTable GetDownLoadSysSetting()
        {
            return Get<DataTable>("Sys/GetDownLoadSysSetting", "");
        }

        public DataTable GetDownLoadItemOrClsDisplay()
        {
            return Get<DataTable>("Sys/GetDownLoadItemOrClsDisplay", "");
        }

        #endregion

        #region 商品

        public double GetBranchStockNum(string itemId, string branchId)
        {
            return new ItemClient().GetBranchStockNum(itemId, branchId);
        }

        /// <summary>
        /// 本地没有的商品图片列表
        /// </summary>
        public List<BaseInfo.ItemPicEntity> GetDownLoadPicture(Api.GetDownLoadPictureRequest request)
        {
            return Post<List<BaseInfo.ItemPicEntity>>("Item/GetDownLoadPicture", request);
        }

        /// <summary>
        /// 分段下载图片，每次 File.OffSet 字节
        /// </summary>
        public Api.DownLoadPictureFileResponse DownLoadPictureFile(Api.DownLoadPictureFileRequest request)
        {
            return Post<Api.DownLoadPictureFileResponse>("Upgrade/DownLoadPictureFile", request);
        }

        public Api.MsgBoolResponse ConvertBarcodeWhenValuationFlagChanged(string barcode)
        {
            return Get<Api.MsgBoolResponse>("Item/ConvertBarcodeWhenValuationFlagChanged", string.Format("barcode={0}", barcode));
        }

        public Api.MsgBoolResponse ConvertGradeItemBarcode(string barcode)
        {
            return Get<Api.MsgBoolResponse>("Item/ConvertGradeItemBarcode", string.Format("barcode={0}", barcode));
        }

        #endregion

        #region 单据

        public string GetSheetNo(string sheetType, string operBranchId)
        {
            return new SheetClient().GetSheetNo(sheetType, operBranchId);
        }

        /// <summary>
        /// 按 SqlColumns/SqlFromTables/SqlWhere/SqlOrder 查询，排序接在条件之后
        /// </summary>
        public DataTable GetTableBySql(Dictionary<string, string> sqlParams)
        {
            string sqlColumns, sqlFromTables, sqlWhere, sqlOrder;
            sqlParams.TryGetValue("SqlColumns", out sqlColumns);
            sqlParams.TryGetValue("SqlFromTables", out sqlFromTables);
            sqlParams.TryGetValue("SqlWhere", out sqlWhere);
            sqlParams.TryGetValue("SqlOrder", out sqlOrder);
            return new SheetClient().GetTableBySql(sqlColumns, sqlFromTables, sqlWhere + sqlOrder);
        }

        public bool DeletePosSheetInfo(string sheetType, string sheetId)
        {
            return Get<bool>("Sheet/DeletePosSheetInfo", string.Format("sheetType={0}&sheetId={1}", sheetType, sheetId));
        }

        /// <summary>
        /// 操作员是否有该单据类型的一级审核权限
        /// </summary>
        public Api.MsgBoolResponse HasMuApproveOneLever(string branchId, string sheetType, string operId)
        {
            return Get<Api.MsgBoolResponse>("Sheet/HasMuApproveOneLever",
                string.Format("branchId={0}&sheetType={1}&operId={2}", branchId, sheetType, operId));
        }

        public bool SaveAndApprovePriceAdjust(Api.SaveAndApprovePriceAdjustRequest request)
        {
            return Post<bool>("Sheet/SaveAndApprovePriceAdjust", request);
        }

        public BaseInfo.NewItemApplyEntity GetNewItemApplyEntity(string flowId)
        {
            return Get<BaseInfo.NewItemApplyEntity>("Sheet/GetNewItemApplyEntity", string.Format("flowId={0}", flowId));
        }

        public Api.MsgBoolResponse SaveNewItemApplyEntity(BaseInfo.NewItemApplyEntity entity)
        {
            return Post<Api.MsgBoolResponse>("Sheet/SaveNewItemApplyEntity", entity);
        }

        public Api.MsgBoolResponse DeleteNewItemApplyEntity(string flowId)
        {
            return Get<Api.MsgBoolResponse>("Sheet/DeleteNewItemApplyEntity", string.Format("flowId={0}", flowId));
        }

        #endregion

        #region 外卖/线上订单

        public bool UpLoadEvtatixBranchSet(BaseInfo.EvtatixBranchSetEntity request)
        {
            return Post<bool>("Evtatix/UpLoadEvtatixBranchSet", request);
        }

        public bool IsExistEvtatixRetail(string orderId)
        {
            return Get<bool>("Evtatix/IsExistEvtatixRetail", string.Format("orderId={0}", orderId));
        }

        public bool IsExistEvtatixReturnRetail(string refundId)
        {
            return Get<bool>("Evtatix/IsExistEvtatixReturnRetail", string.Format("refundId={0}", refundId));
        }

        /// <summary>
        /// 外卖单退货状态："2" 为已整单退货
        /// </summary>
        public string GetEvtatixReturnFlag(string orderId)
        {
            return Get<string>("Evtatix/GetEvtatixReturnFlag", string.Format("orderId={0}", orderId));
        }

        public bool UpdateEvtatixReturnFlag(string orderId, string returnFlag, double returnMoney)
        {
            return Get<bool>("Evtatix/UpdateEvtatixReturnFlag",
                string.Format("orderId={0}&returnFlag={1}&returnMoney={2}", orderId, returnFlag, returnMoney));
        }

        public List<Sheet.OnLineDeliveryNote> GetOnLineDeliveryLst(string branchId, string key, bool isNew)
        {
            return Get<List<Sheet.OnLineDeliveryNote>>("Online/GetOnLineDeliveryLst",
                string.Format("branchId={0}&key={1}&isNew={2}", branchId, key, isNew));
        }

        public Api.UpdateOnDeliveryStatusResponse UpdateOnDeliveryStatus(Api.UpdateOnDeliveryStatusRequest request)
        {
            return Post<Api.UpdateOnDeliveryStatusResponse>("Online/UpdateOnDeliveryStatus", request);
        }

        public string GetErrorOnlineStatus(string o2oOrderno)
        {
            return Get<string>("Online/GetErrorOnlineStatus", string.Format("o2oOrderno={0}", o2oOrderno));
        }

        public Api.UpdateOnlineStatusResponse UpdateOnLineStatus(Api.UpdateOnlineStatusRequest request)
        {
            return Post<Api.UpdateOnlineStatusResponse>("Online/UpdateOnLineStatus", request);
        }

        #endregion

        #region 会员

        public List<ElleRio.VipPointPromotionEntity> GetVipPointList(string vipId, string branchId)
        {
            return Get<List<ElleRio.VipPointPromotionEntity>>("Vip/GetVipPointList", string.Format("vipId={0}&branchId={1}", vipId, branchId));
        }

        public bool VipPointExchange(Api.VipPointExchangeRequest request)
        {
            return Post<bool>("Vip/VipPointExchange", request);
        }

        public DataTable GetVipProInfoData(string vipId)
        {
            return Get<DataTable>("Vip/GetVipProInfoData", string.Format("vipId={0}", vipId));
        }

        public bool saveVipProEntityInfo(Dictionary<string, string> param, string vipId)
        {
            return Post<bool>("Vip/SaveVipProEntityInfo", new Api.SaveVipProEntityInfoRequest() { VipId = vipId, Param = param });
        }

        /// <summary>
        /// 积分兑换（校验并扣除会员积分）
        /// </summary>
        public Api.IntegralExchangeResponse IntegralExchange(Api.IntegralExchangeRequest request)
        {
            return Post<Api.IntegralExchangeResponse>("YS/IntegralExchange", request);
        }

        #endregion

        /// <summary>
        /// GET {BaseAddress}/posapi/{action}?{query}&amp;sign=，签名为查询参数本身
        /// </summary>
        private T Get<T>(string action, string query)
        {
            string baseAddress = ClientGlobal.BaseAddress;
            string sign = SignHelper.Sign(string.Format("{0}{1}", "", query));
            string url = string.Format("{0}/posapi/{1}?{2}&sign={3}", baseAddress, action, query, sign);
            string back = HttpUtility.Get(url, 30 * 1000);
            ApiResponse<T> result = null;
            try
            {
                var settings = new JsonSerializerSettings();
                settings.NullValueHandling = NullValueHandling.Ignore;
                settings.FloatParseHandling = FloatParseHandling.Decimal;
                result = JsonConvert.DeserializeObject<ApiResponse<T>>(back, settings);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, back));
            }
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return result.Data;
            }
            throw ApiClientTool.ThrowException(result.Code, result.Message);
        }

        /// <summary>
        /// POST {BaseAddress}/posapi/{action}，请求对象以 JSON 发送，不签名
        /// </summary>
        private T Post<T>(string action, object request)
        {
            string url = ClientGlobal.BaseAddress + "/posapi/" + action;
            string json = JsonConvert.SerializeObject(request);
            string back = HttpUtility.Post(url, json, 30 * 1000);
            ApiResponse<T> result = null;
            try
            {
                result = JsonConvert.DeserializeObject<ApiResponse<T>>(back);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, back));
            }
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return result.Data;
            }
            throw ApiClientTool.ThrowException(result.Code, result.Message);
        }
    }
}
