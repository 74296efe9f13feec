namespace JalnoVo
{
    /// <summary>
    /// 充值方案管理
    /// </summary>
    public class RechargeSchemeManage
    {
        /// <summary>
        /// 流水序列
        /// </summary>
        public double FlowId { get; set; }
        /// <summary>
        /// 机构
        /// </summary>
        public string BranchId { get; set; }
        /// <summary>
        /// 方案编号
        /// </summary>
        public string VipClsIdStr { get; set; }
        /// <summary>
        /// 方案编号
        /// </summary>
        public string SchemeId { get; set; }
        /// <summary>
        /// 方案名称
        /// </summary>
        public string SchemeName { get; set; }
        /// <summary>
        /// VIP折扣范围
        /// </summary>
        public string VipClsId { get; set; }
        /// <summary>
        /// 充值金额
        /// </summary>
        public string RechargeAmt { get; set; }
        /// <summary>
        /// 赠送金额
        /// </summary>
        public string PresentAmt { get; set; }
        /// <summary>
        /// 是否卡有效期内可用
        /// </summary>
        public string Validate { get; set; }
        /// <summary>
        /// 方案有效期开始日期
        /// </summary>
        public string BeginDate { get; set; }
        /// <summary>
        /// 方案有效期结束日期
        /// </summary>
        public string EndDate { get; set; }
        /// <summary>
        /// 商品编号
        /// </summary>
        public string ItemId { get; set; }
        /// <summary>
        /// 商品简称
        /// </summary>
        public string ItemName { get; set; }
        /// <summary>
        /// 使用额度
        /// </summary>
        public int UseCounter { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }
        /// <summary>
        /// 储值卡类型
        /// </summary>
        public string VipClsCardFlag { get; set; }
        /// <summary>
        /// 赠送类型(会员充值赠礼券)
        /// </summary>
        public string PresentType { get; set; }
        /// <summary>
        /// 赠送积分(会员充值赠积分)
        /// </summary>
        public string PresentIntegral { get; set; }
        /// <summary>
        /// 礼券分类编号
        /// </summary>
        public string GiftTicketClsId { get; set; }
        /// <summary>
        /// 礼券数量
        /// </summary>
        public int GiftNumber { get; set; }
        /// <summary>
        /// 礼券有效期标志
        /// </summary>
        public string GiftValidPeriodFlag { get; set; }
        /// <summary>
        /// 礼券有效开始日期
        /// </summary>
        public string GiftBeginDate { get; set; }
        /// <summary>
        /// 礼券有效截止日期
        /// </summary>
        public string GiftEndDate { get; set; }
        /// <summary>
        /// 礼券充值后过几天起可用
        /// </summary>
        public int GiftBeginValidDays { get; set; }
        /// <summary>
        /// 礼券有效天数
        /// </summary>
        public string GiftValidDays { get; set; }
        /// <summary>
        /// 短信模板
        /// </summary>
        public string MessageTemplate { get; set; }
    }
}
