using System.Collections.Generic;
using ElleRio.BaseInfo;
using ElleRio.Sheet;
using ElleRio.Upgrade.BaseInfo;

namespace ElleRio.Api
{
    /// <summary>
    /// 同步列表响应：List 为本批数据，MaxFlowId 为下次增量同步的起点
    /// </summary>
    public class SyncListResponse<T>
    {
        public List<T> List { get; set; }

        public int MaxFlowId { get; set; }
    }

    /// <summary>
    /// 通用结果：Result 成败，Msg 为说明或返回值（如生成的条码）
    /// </summary>
    public class MsgBoolResponse
    {
        public bool Result { get; set; }

        public string Msg { get; set; }
    }

    /// <summary>
    /// 收银机注册请求
    /// </summary>
    public class SavePosRequest
    {
        public string BranchId { set; get; }
        public string POSId { set; get; }
        public string MachineName { set; get; }
        public string LoginIp { set; get; }
    }

    /// <summary>
    /// 收银机注册结果：State 0成功，1门店不存在，2门店对应的POS机号已存在，3修改失败
    /// </summary>
    public class SavePosResponse
    {
        public string POSId2 { get; set; }
        public int State { get; set; }
    }

    /// <summary>
    /// 上传屏蔽商品范围
    /// </summary>
    public class UploadItemOrClsDisplayRequest
    {
        public List<ItemOrClsDisplay> ListUpload { get; set; }
    }

    /// <summary>
    /// 上传本机设置
    /// </summary>
    public class UpLoadSysSettingRequest
    {
        public List<SysSettingEntity> ListUpload { get; set; }
    }

    /// <summary>
    /// 查询需下载的商品图片：Files 为本地已有的图片名（商品编码）
    /// </summary>
    public class GetDownLoadPictureRequest
    {
        public List<string> Files { get; set; }
    }

    /// <summary>
    /// 分段下载商品图片
    /// </summary>
    public class DownLoadPictureFileRequest
    {
        public KMFile File { get; set; }
        public bool IsBigPicture { get; set; }
    }

    public class DownLoadPictureFileResponse
    {
        public KMFile File { get; set; }
        public string Msg { get; set; }
    }

    /// <summary>
    /// 调价单保存/审核
    /// </summary>
    public class SaveAndApprovePriceAdjustRequest
    {
        public PriceAdjust PriceAdjust { get; set; }
        public List<ItemBranchEntity> ItemBranchEntityList { get; set; }
    }

    /// <summary>
    /// 外送单状态更新（开始送货、取消送货、完成）
    /// </summary>
    public class UpdateOnDeliveryStatusRequest
    {
        public RetailEntity Retail { get; set; }
        public string PayFlag { get; set; }
        public bool IsNew { get; set; }
        public bool IsSendMsg { get; set; }
        public string SendMsg { get; set; }
    }

    /// <summary>
    /// Info 为 "1" 表示成功，否则为错误说明
    /// </summary>
    public class UpdateOnDeliveryStatusResponse
    {
        public string Info { get; set; }
        public string OutPrintRetailId { get; set; }
    }

    /// <summary>
    /// 线上订单状态更新
    /// </summary>
    public class UpdateOnlineStatusRequest
    {
        public string Ids { get; set; }
        public string Flag { get; set; }
        public string BranchMo { get; set; }
        public bool IsNew { get; set; }
        public string Memo { get; set; }
        public string PosId { get; set; }
    }

    public class UpdateOnlineStatusResponse
    {
        public bool Result { get; set; }
        public string RetailId { get; set; }
    }

    /// <summary>
    /// 会员积点兑换
    /// </summary>
    public class VipPointExchangeRequest
    {
        public string VipId { get; set; }
        public string BranchId { get; set; }
        public string OperId { get; set; }
        public VipPointPromotionEntity PromotionObj { get; set; }
        public string RTSheetId { get; set; }
        public List<GiftItem> Gift { get; set; }
    }

    /// <summary>
    /// 积分兑换
    /// </summary>
    public class IntegralExchangeRequest
    {
        public string BranchId { get; set; }
        public string VipId { get; set; }
        public double Integral { get; set; }
        public List<IntegralExchangeEntryEntity> GiftList { get; set; }
        public bool IsYs { get; set; }
    }

    public class IntegralExchangeResponse
    {
        public bool Result { get; set; }
        public List<string> GiftList { get; set; }
    }

    /// <summary>
    /// 保存会员扩展属性：Param 为 属性编号→值
    /// </summary>
    public class SaveVipProEntityInfoRequest
    {
        public string VipId { get; set; }
        public Dictionary<string, string> Param { get; set; }
    }
}
