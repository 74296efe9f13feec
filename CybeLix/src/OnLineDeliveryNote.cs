namespace CybeLix
{
    /// <summary>
    /// 线上配送单商品
    /// </summary>
    public class OnLineDeliveryNoteEntry
    {
        /// <summary>
        /// 排序编号
        /// </summary>
        public double FlowId { get; set; }

        /// <summary>
        /// 上游单号
        /// </summary>
        public string SheetId { get; set; }

        /// <summary>
        /// 上游序列号
        /// </summary>
        public double Sequence { get; set; }

        /// <summary>
        /// 商品编号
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
        /// 单位转换因子
        /// </summary>
        public string Size { get; set; }

        /// <summary>
        /// 实际配送数量
        /// </summary>
        public double ActualQty { get; set; }

        /// <summary>
        /// 零售价
        /// </summary>
        public double OriginalPrice { get; set; }

        /// <summary>
        /// 配送价
        /// </summary>
        public double ActualPrice { get; set; }

        /// <summary>
        /// 小计金额
        /// </summary>
        public double SubAmt { get; set; }

        /// <summary>
        /// 其他备注
        /// </summary>
        public string Memo { get; set; }
    }


    /// <summary>
    /// 线上支付信息
    /// </summary>
    public class OnLinePay
    {
        /// <summary>
        /// 记录ID
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public string CardId { get; set; }

        /// <summary>
        /// 卡标识（Y是 N否）
        /// </summary>
        public string CardFlag { get; set; }

        /// <summary>
        /// 卡类别
        /// </summary>
        public string VipClsId { get; set; }

        /// <summary>
        /// 加密
        /// </summary>
        public string EncryptBalance { get; set; }

        /// <summary>
        /// 支付方式
        /// </summary>
        public string PayWay { get; set; }

        /// <summary>
        /// 支付方式名称
        /// </summary>
        public string PayWayName { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        public double PayAmt { get; set; }

        /// <summary>
        /// 微信线上openId
        /// </summary>
        public string OpenId { get; set; }

        /// <summary>
        /// 送货备注
        /// </summary>
        public string sendMemo { get; set; }
    }
}
