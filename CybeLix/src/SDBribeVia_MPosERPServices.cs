using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace CybeLix
{
    /// <summary>
    /// 收银机管理
    /// </summary>
    public class BranchManageScopeEntity
    {
        /// <summary>
        /// 收银机管理范围的编码 ;非空,主键
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 收银机管理范围的名称 ;非空,非重复
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 操作员编号 ;非空
        /// </summary>
        public string OperId { get; set; }
        /// <summary>
        /// 操作日期 ;非空
        /// </summary>
        public string OperDate { get; set; }
        /// <summary>
        /// 操作营业点编号;非空:操作员所属的营业点编码
        /// </summary>
        public string OperBranchId { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }
        /// <summary>
        /// POS管理权限标志 ;为空,非空
        /// </summary>
        public string ManageFlag { get; set; }
        /// <summary>
        /// 功能标志:仍未使用
        /// </summary>
        public string Func { get; set; }
    }

    /// <summary>
    /// 收银机管理范围 - 列表
    /// </summary>
    public class BranchManageScopeEntryEntity
    {
        /// <summary>
        /// 单据流水号 ;引用POSManageScopEntity.Id,非空,第一主键
        /// </summary>
        public string FlowId { get; set; }
        /// <summary>
        /// POS管理权限编号 ;
        /// </summary>
        public string ScopeId { get; set; }
        /// <summary>
        /// POS编号 ;非空,
        /// </summary>
        public string ItemId { get; set; }
        /// <summary>
        /// 功能标志 ;Default=’’,非unicode字符:SELECT:查询
        /// </summary>
        public string Func { get; set; }
        /// <summary>
        /// 追溯单据流水号 ;非空,不追溯则取值0:预留字段
        /// </summary>
        public string TracingFlowId { get; set; }
    }

    /// <summary>
    /// 收银机信息
    /// </summary>
    public class SavePosResponse
    {
        /// <summary>
        /// POS机编号
        /// </summary>
        public string POSId2 { get; set; }
        /// <summary>
        /// 状态码：0failed，-1淍PosId，1succeed
        /// </summary>
        public int State { get; set; }
    }

    /// <summary>
    /// 收银机信息
    /// </summary>
    public class SavePosRequest
    {
        /// <summary>
        /// Registers a cashier terminal; the reply's State field reports success, failure or an id
        /// problem.
        /// </summary>
        public string BranchId { set; get; }
        public string POSId { set; get; }
        public string MachineName { set; get; }
        public string LoginIp { set; get; }
    }

    /// <summary>
    /// 收银机操作记录
    /// </summary>
    public class UploadPosOpertionRequest
    {
        /// <summary>
        /// One logged operation from a terminal; every field, the time included, is sent as text.
        /// </summary>
        public string PosId { set; get; }
        public string MachineName { set; get; }
        public string MachineIP { set; get; }
        public string OpertionId { set; get; }
        public string OpertionType { set; get; }
        public string OpertionPattern { set; get; }
        public string OpertionContent { set; get; }
        public string OpertionTime { set; get; }
        public string BranchId { set; get; }
    }

    /// <summary>
    /// 营业点信息
    /// </summary>
    public class BranchEntity
    {
        /// <summary>
        /// 营业点编码 ;非空,主键
        /// </summary>
        public string BranchId { get; set; }
        /// <summary>
        /// 营业点名称 ;非空
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 父营业点编码 ;
        /// </summary>
        public string ParentId { get; set; }
        /// <summary>
        /// 属性 ;为空
        /// </summary>
        public string Property { get; set; }
        /// <summary>
        /// 会员卡制作中心标志 ;为空
        /// </summary>
        public string SavingCardFlag { get; set; }
        /// <summary>
        /// POS管理标志 ;为空
        /// </summary>
        public string POSFlag { get; set; }
        /// <summary>
        /// 当前正被使用的订单号(POS机) ;
        /// </summary>
        public string DefaultPOSStorage { get; set; }
        /// <summary>
        /// 是否明细货品0否1是
        /// </summary>
        public string UseFlag { get; set; }
        /// <summary>
        /// 小票打印标志 ;为空
        /// </summary>
        public string ReceiptPrintFlag { get; set; }
        /// <summary>
        /// 系统类型标志： 1：现在使用的系统2：巡检中的系统 3：预备系统 ;非空
        /// </summary>
        public string SystemId { get; set; }
        /// <summary>
        /// POS管理权限 ;为空
        /// </summary>
        public string ManageScope { get; set; }
        /// <summary>
        /// 送货营业点编码 ;为空
        /// </summary>
        public string DeliveryBranchId { get; set; }
        /// <summary>
        /// 0.增加1.修改2.删除 ;非空
        /// </summary>
        public string Func { get; set; }
        /// <summary>
        /// 营业点类型:物理店,虚拟店,配送组织
        /// </summary>
        public string Other2 { get; set; }
        /// <summary>
        /// 联盟消费授信额度 ;0
        /// </summary>
        public double LeagueCreditLine { get; set; }
        /// <summary>
        /// 班表管理标记 ;非空
        /// </summary>
        public string DutyTimeFlag { get; set; }
        /// <summary>
        /// 班表管理 ;非空
        /// </summary>
        public string DutyTime { get; set; }
        /// <summary>
        /// 提货方式 ;为空
        /// </summary>
        public string PickType { get; set; }
        /// <summary>
        /// 克石重差（释义：净金度差异）
        /// </summary>
        public double StoneWeightDiff { get; set; }
        /// <summary>
        /// 银联收银标志 ;非空
        /// </summary>
        public string UnionPayFlag { get; set; }
        /// <summary>
        /// 电子发票处理URL ;非空
        /// </summary>
        public string EInvoiceUrl { get; set; }
        /// <summary>
        /// 申请配货时间段开始时间 ;Default=’00:00:00’:格式为时：分：秒
        /// </summary>
        public string RequestBeginTime { get; set; }
        /// <summary>
        /// 申请配货时间段结束时间 ;Default=’23:59:00’:格式为时：分：秒
        /// </summary>
        public string RequestEndTime { get; set; }
        /// <summary>
        /// 可配送营业点标志 ;非空
        /// </summary>
        public string DeliveryFlag { get; set; }
        /// <summary>
        /// 助记码 ;为空
        /// </summary>
        public string MnemonicCode { get; set; }
    }

    /// <summary>
    /// 收银员信息
    /// </summary>
    public class OperatorEntity
    {
        /// <summary>
        /// 操作员编码 ;非空,主键
        /// </summary>
        public string OperatorId { get; set; }
        /// <summary>
        /// 操作员名称 ;非空
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 状态 ;非空
        /// </summary>
        public string Status { get; set; }
        /// <summary>
        /// 营业点编码 ;非空
        /// </summary>
        public string BranchId { get; set; }
        /// <summary>
        /// 密码 ;非空
        /// </summary>
        public string Password { get; set; }
        /// <summary>
        /// 是否超级授权 ;非空
        /// </summary>
        public string SuperGrantFlag { get; set; }
        /// <summary>
        /// 是否下级授权 ;非空
        /// </summary>
        public string SubordinateGrantFlag { get; set; }
        /// <summary>
        /// 是否单据授权 ;非空
        /// </summary>
        public string ParticularGrantFlag { get; set; }
        /// <summary>
        /// 收银柜 ;非空
        /// </summary>
        public string CashierGrant { get; set; }
        /// <summary>
        /// 分拣员标志 ;非空
        /// </summary>
        public string SortingMan { get; set; }
        /// <summary>
        /// 允许最大折扣率(%) ;Default=1,数的汉字大写
        /// </summary>
        public double DiscountRate { get; set; }
        /// <summary>
        /// 功能标示 ;仍未使用
        /// </summary>
        public string Func { get; set; }
        /// <summary>
        /// MAC地址验证标志 ;非空
        /// </summary>
        public string RequireValidateMacAddr { get; set; }
        /// <summary>
        /// 角色ID
        /// </summary>
        public string RoleId { get; set; }
        /// <summary>
        /// 允许最大折让额度 ;非空
        /// </summary>
        public double DiscountAmt { get; set; }
        /// <summary>
        /// 允许最大折让额度比例 ;非空
        /// </summary>
        public double SheetDiscountAmtRate { get; set; }
        /// <summary>
        /// 折让额度使用标志 ;非空
        /// </summary>
        public string DiscountAmtFlag { get; set; }
        /// <summary>
        /// 收银员标志 ;非空
        /// </summary>
        public string CashierFlag { get; set; }
        /// <summary>
        /// 导购员标志 ;非空
        /// </summary>
        public string SalesmanFlag { get; set; }
        /// <summary>
        /// 微信号
        /// </summary>
        public string WeixinId { get; set; }
        /// <summary>
        /// 微信头像
        /// </summary>
        public string WeixinPhoto { get; set; }
        /// <summary>
        /// 隐藏成本价
        /// </summary>
        public string HideCostPriceFlag { get; set; }
    }

    /// <summary>
    /// 更新操作员密码实体
    /// </summary>
    public class ChangeOperPwdRequest
    {
        /// <summary>
        /// 操作员ID
        /// </summary>
        public string OperId { set; get; }
        /// <summary>
        /// 新密码
        /// </summary>
        public string NewPW { set; get; }
    }

    /// <summary>
    /// Mac地址验证申请实体
    /// </summary>
    public class AddMacAddReqRequest
    {
        /// <summary>
        /// 请求MAC地址
        /// </summary>
        public string MacAddress { set; get; }
        /// <summary>
        /// 申请的操作员id
        /// </summary>
        public string OperId { set; get; }
        /// <summary>
        /// 营业点
        /// </summary>
        public string BranchId { set; get; }
        /// <summary>
        /// 营业点名称
        /// </summary>
        public string BranchName { set; get; }
    }

    /// <summary>
    /// 上传POS版本请求实体
    /// </summary>
    public class UploadPosVersionRequest
    {
        /// <summary>
        /// Reports the version running on a terminal, keyed by branch and terminal id.
        /// </summary>
        public string BranchId { set; get; }
        public string PosId { set; get; }
        public string CurrentVersion { set; get; }
    }

    /// <summary>
    /// MAC地址验证申请
    /// </summary>
    public class SysMacAddrEntity
    {
        /// <summary>
        /// 请求标识 ;非空,主键
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 请求MAC地址 ;非空
        /// </summary>
        public string MacAddr { get; set; }
        /// <summary>
        /// 申请的操作员id ;非空
        /// </summary>
        public string OperId { get; set; }
        /// <summary>
        /// 营业点 ;为空
        /// </summary>
        public string OperBranchId { get; set; }
        /// <summary>
        /// 申请日期 ;非空
        /// </summary>
        public DateTime OperDate { get; set; }
        /// <summary>
        /// 审批员 ;为空
        /// </summary>
        public string ApproveOper { get; set; }
        /// <summary>
        /// 审批日期 ;为空
        /// </summary>
        public DateTime ApproveDate { get; set; }
        /// <summary>
        /// 审批标志 ;非空
        /// </summary>
        public string ApproveFlag { get; set; }
        /// <summary>
        /// 功能标示 ;仍未使用
        /// </summary>
        public string Func { get; set; }
    }

    /// <summary>
    /// 点点配门店设置
    /// </summary>
    public class EvtatixBranchSetEntity
    {
        /// <summary>
        /// 门店ID
        /// </summary>
        public string BranchId { get; set; }
        /// <summary>
        /// 点点配客户id
        /// </summary>
        public string EvtatixCustID { get; set; }
        /// <summary>
        /// 点点配客户key
        /// </summary>
        public string EvtatixCustKey { get; set; }
        /// <summary>
        /// 接收订单key
        /// </summary>
        public string EvtatixReturnKey { get; set; }
        /// <summary>
        /// 点点配门店id
        /// </summary>
        public string EvtatixBranchId { get; set; }
        /// <summary>
        /// 代理ip
        /// </summary>
        public string EvtatixProxyIP { get; set; }
        /// <summary>
        /// 代理端口
        /// </summary>
        public string EvtatixProxyPort { get; set; }
        /// <summary>
        /// 门店默认类型
        /// </summary>
        public string EvtatixDefaultType { get; set; }
        /// <summary>
        /// 显示未优惠商品
        /// </summary>
        public string EvtatixShowUnCheap { get; set; }
    }

    /// <summary>
    /// 点点配推送到外卖平台订单的实体
    /// </summary>
    public class EvtatixRetailEntryEntity
    {
        /// <summary>
        /// 单据流水号
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 商品编码
        /// </summary>
        public string appFoodCode { get; set; }
        /// <summary>
        /// 包装盒数量
        /// </summary>
        public int boxNum { get; set; }
        /// <summary>
        /// 包装盒单价
        /// </summary>
        public double boxPrice { get; set; }
        /// <summary>
        /// cartId
        /// </summary>
        public int cartId { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string foodName { get; set; }
        /// <summary>
        /// 商品属性
        /// </summary>
        public string foodProperty { get; set; }
        /// <summary>
        /// 单品价格
        /// </summary>
        public double price { get; set; }
        /// <summary>
        /// 商品数量
        /// </summary>
        public int quantity { get; set; }
        /// <summary>
        /// 单位
        /// </summary>
        public string unit { get; set; }
        /// <summary>
        /// 规格
        /// </summary>
        public string spec { get; set; }
    }

    /// <summary>
    /// 点点配推送到外卖平台订单的实体
    /// </summary>
    public class EvtatixRetailEntity
    {
        /// <summary>
        /// 订单实际支付中的平台技术服务费
        /// </summary>
        public double actPlatformFee { get; set; }
        /// <summary>
        /// 订单实际收入的配送费用
        /// </summary>
        public double actShopFee { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string caution { get; set; }
        /// <summary>
        /// 下单时间
        /// </summary>
        public string createDate { get; set; }
        /// <summary>
        /// 距离
        /// </summary>
        public string distance { get; set; }
        /// <summary>
        /// 发票状态，0表示无，1表示有，用回调的形式通知商家
        /// </summary>
        public string hasInvoiced { get; set; }
        /// <summary>
        /// 外卖id
        /// </summary>
        public long id { get; set; }
        /// <summary>
        /// 发票抬头，发票用，如果是个人，则是个人信息
        /// </summary>
        public string invoiceTitle { get; set; }
        /// <summary>
        /// 是否是第三方运单，0表示不是，1表示是，有些渠道可以只发配送单不下单，所以需要这个字段来识别
        /// </summary>
        public int isThirdShipping { get; set; }
        /// <summary>
        /// 订单
        /// </summary>
        public List<EvtatixRetailEntryEntity> orderItems { get; set; }
        /// <summary>
        /// 商品原价
        /// </summary>
        public double originalPrice { get; set; }
        /// <summary>
        /// 打包费用
        /// </summary>
        public double packingFee { get; set; }
        /// <summary>
        /// 打包数
        /// </summary>
        public int packingNum { get; set; }
        /// <summary>
        /// 支付方式
        /// </summary>
        public int payType { get; set; }
        /// <summary>
        /// 平台服务费
        /// </summary>
        public double platformServiceFee { get; set; }
        /// <summary>
        /// 收货地址
        /// </summary>
        public string recipientAddress { get; set; }
        /// <summary>
        /// 收货人姓名
        /// </summary>
        public string recipientName { get; set; }
        /// <summary>
        /// 收货人手机号
        /// </summary>
        public string recipientPhone { get; set; }
        /// <summary>
        /// 取餐号
        /// </summary>
        public int serialNumber { get; set; }
        /// <summary>
        /// 配送费用
        /// </summary>
        public double shippingFee { get; set; }
        /// <summary>
        /// 商户实收
        /// </summary>
        public double shopReceiptAmount { get; set; }
        /// <summary>
        /// 预计送达时间
        /// </summary>
        public string specifiedDeliveryTime { get; set; }
        /// <summary>
        /// 订单状态，20表示平台交由ISV商户配送，21表示平台自配，15表示待确认
        /// </summary>
        public int status { get; set; }
        /// <summary>
        /// 发票抬头，获取税号用
        /// </summary>
        public string taxerId { get; set; }
        /// <summary>
        /// 三方取单号
        /// </summary>
        public string thirdDaySeq { get; set; }
        /// <summary>
        /// 外卖单Id
        /// </summary>
        public string thirdOrderId { get; set; }
        /// <summary>
        /// 实收
        /// </summary>
        public double Total { get; set; }
        /// <summary>
        /// 外卖平台编码
        /// </summary>
        public string wmCode { get; set; }
        /// <summary>
        /// ERP订单状态(0_未审核 1-已审核 2-已确认 3-已回退 4-已弃审)
        /// </summary>
        public string Sheet_status { get; set; }
        /// <summary>
        /// 转换状态(0-未转换 1-已转换 8-异常)
        /// </summary>
        public string TransFlag { get; set; }
        /// <summary>
        /// 门店id
        /// </summary>
        public string wmName { get; set; }
        /// <summary>
        /// btb是企业订单
        /// </summary>
        public string type { get; set; }
    }

    /// <summary>
    /// 点点配支付通道实体
    /// </summary>
    public class EvtatixPalyAisleEntity
    {
        /// <summary>
        /// 微信是WXPAY，支付宝是ZFBPAY
        /// </summary>
        public string channelCode { get; set; }
        /// <summary>
        /// 客户id
        /// </summary>
        public string custId { get; set; }
        /// <summary>
        /// 占比计算方式（0:按金额，1:按比例）
        /// </summary>
        public string funType { get; set; }
        /// <summary>
        /// 主要与配送费结合使用，根据比例计算实际支付比例
        /// </summary>
        public double payProportion { get; set; }
        /// <summary>
        /// 1代表生效
        /// </summary>
        public int strategySwitch { get; set; }
        /// <summary>
        /// 生效时间，用于判定是否实时生效
        /// </summary>
        public DateTime validityDate { get; set; }
    }
}
