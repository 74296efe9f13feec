using System;
using System.Collections.Generic;

namespace CybeLix
{
    /// <summary>
    /// 线上订单统计
    /// </summary>
    public class OnLineSheetType
    {
        /// <summary>
        /// 单据类型
        /// </summary>
        public string SheetType { get; set; }

        /// <summary>
        /// 总数
        /// </summary>
        public int Total { get; set; }
    }

    /// <summary>
    /// 线上订单商品
    /// </summary>
    public class OnLineOrderEntry
    {
        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetId { get; set; }

        /// <summary>
        /// 单据内商品序列号
        /// </summary>
        public double Sequence { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        public string ItemId { get; set; }

        /// <summary>
        /// 商品条码
        /// </summary>
        public string Barcode { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// 商品单位编码
        /// </summary>
        public string UnitId { get; set; }

        /// <summary>
        /// 商品单位名称
        /// </summary>
        public string UnitName { get; set; }

        /// <summary>
        /// 商品单位转换率
        /// </summary>
        public string Size { get; set; }

        /// <summary>
        /// 销售数量
        /// </summary>
        public double SaleQty { get; set; }

        /// <summary>
        /// 原价
        /// </summary>
        public double OriginalPrice { get; set; }

        /// <summary>
        /// 零售价
        /// </summary>
        public double SalePrice { get; set; }

        /// <summary>
        /// 实际销售金额
        /// </summary>
        public double SaleAmt { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }
    }

    /// <summary>
    /// CreateDate and DeliveryDate are non-nullable, so a missing JSON value leaves
    /// DateTime.MinValue.
    /// </summary>
    public class OnLineOrder
    {
        /// <summary>
        /// 单据编号
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 门店编码
        /// </summary>
        public string BranchId { get; set; }

        /// <summary>
        /// 支付标识
        /// </summary>
        public string PayFlag { get; set; }

        /// <summary>
        /// 自提标识
        /// </summary>
        public string PickUpType { get; set; }

        /// <summary>
        /// 会员号
        /// </summary>
        public string VipId { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// 操作员编号
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 单据日期
        /// </summary>
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        public double Amount { get; set; }

        /// <summary>
        /// 已付款金额
        /// </summary>
        public double PayAmount { get; set; }

        /// <summary>
        /// 配送费
        /// </summary>
        public double DeliveryFee { get; set; }

        /// <summary>
        /// 联系人
        /// </summary>
        public string Linkman { get; set; }

        /// <summary>
        /// 配送时间
        /// </summary>
        public DateTime DeliveryDate { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// 地址
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// 手机号
        /// </summary>
        public string ContactTel { get; set; }

        /// <summary>
        /// 原单单号
        /// </summary>
        public string OldSheetNo { get; set; }

        /// <summary>
        /// 优惠券号 （发送给外送单系统）
        /// </summary>
        public string VoucherId { get; set; }

        /// <summary>
        /// 线上订单商品列表
        /// </summary>
        public List<OnLineOrderEntry> OnLOrderList { get; set; }
    }
}
