using System;

namespace JalnoVo
{
    /// <summary>
    /// Base points rule for a scope such as brand, category, item, unit or member class. For
    /// example, a ConsAmt of 10 with an IntegralScore of 1 means 1 point per 10 spent.
    /// </summary>
    public class VipBaseIntegral
     {
         /// <summary>
         /// 明细序号
         /// </summary>
         public double FlowId { get; set; }
         /// <summary>
         /// 积分类型范围(1-品牌 2-类别 3-商品 4-单位 5-会员卡类型）
         /// </summary>
         public string IntegralRangeType { get; set; }
         /// <summary>
         /// 积分范围ID
         /// </summary>
         public string IntegralRangeCode { get; set; }
         /// <summary>
         /// 积分消费金额
         /// </summary>
         public double ConsAmt { get; set; }
         /// <summary>
         /// 获得基础积分
         /// </summary>
         public double IntegralScore { get; set; }
         /// <summary>
         /// 会员类型ID
         /// </summary>
         public string VipClsId { get; set; }
         /// <summary>
         /// 会员类型ID
         /// </summary>
         public string BranchId { get; set; }
     }

     /// <summary>
     /// Stored value card cash movement. Type selects deposit, issue, consume, cancel, card swap or
     /// withdrawal.
     /// </summary>
     public class VipCashFlow
     {
            /// <summary>
            /// 会员卡
            /// </summary>
            public string VipId { get; set; }
            /// <summary>
            /// 实收金额
            /// </summary>
            public double AcqtualAmt { get; set; }
            /// <summary>
            /// 付款
            /// </summary>
            public double PayAmt { get; set; }
            /// <summary>
            /// 赠送
            /// </summary>
            public double PresentAmt { get; set; }
            /// <summary>
            /// 余额
            /// </summary>
            public double BalanceAmt { get; set; }
            /// <summary>
            /// 本次类型：1-存款 2-领用 3-消费（计次卡定额充值） 4-取消消费 5-换卡 6-取回卡内金额
            /// </summary>
            public string Type { get; set; }
            /// <summary>
            /// 操作员
            /// </summary>
            public string OperId { get; set; }
            /// <summary>
            /// 操作日期
            /// </summary>
            public string OperDate { get; set; }
            /// <summary>
            /// 操作部门
            /// </summary>
            public string BranchId { get; set; }
            /// <summary>
            /// 备注
            /// </summary>
            public string Memo { get; set; }
            /// <summary>
            /// 临时充值方案
            /// </summary>
            public string RechargeSchemeId { get; set; }
            /// <summary>
            /// 汇节日字段含义1 是表示汇节日会员消费
            /// </summary>
            public string ItemId { get; set; }
            /// <summary>
            /// 充值卡类型 1计次卡 
            /// </summary>
            public int UseCounter { get; set; }

            /// <summary>
            /// 是否是正常结算卡
            /// </summary>
            public string DutyTime { get; set; }

            /// <summary>
            /// 计次卡：流水后的剩余次数
            /// </summary>
            public int RemainCounter { get; set; }

            /// <summary>
            /// 支付标志（计次退货为 "2"）
            /// </summary>
            public string PayFlag { get; set; }
     }

     /// <summary>
     /// Member class. Setting a non-empty flag string also parses it into the matching enum, while
     /// null or empty leaves the enum unchanged.
     /// </summary>
     public class VipCls
      {
            /// <summary>
            /// ID
            /// </summary>
            public string Id { get; set; }
            /// <summary>
            /// 名称
            /// </summary>
            public string Name { get; set; }
            /// <summary>
            /// 会员类型(1普通会员2VIP会员3职员卡)
            /// </summary>
            public string VipTypeFlag { get; set; }
            /// <summary>
            /// 是否计算积分
            /// </summary>
            public string IntegralFlag { get; set; }
            /// <summary>
            /// 会员类型卡类别
            /// </summary>
            private string vipClsCardFlag;
            /// <summary>
            /// Text that does not match an enum name or number makes Enum.Parse throw from this
            /// setter. Unlike Vip, there is no catch here.
            /// </summary>
            public string VipClsCardFlag
            {
                // Returns the raw string, not the enum.
                get { return vipClsCardFlag; }
                // The raw value is stored before parsing, so it stays set even when the parse
                // throws.
                set
                {
                    // Assigned first so that the getter reflects the new input.
                    vipClsCardFlag = value;
                    // Null or empty skips parsing and keeps the previous enum value.
                    if (!string.IsNullOrEmpty(vipClsCardFlag))
                    {
                        // Parsing is case sensitive. Numeric text is accepted even when it is not
                        // a defined member.
                        this.VipClsCardFlags = (VelleVel.Vip.VipClsCardFlag)Enum.Parse(typeof(VelleVel.Vip.VipClsCardFlag), value);
                    }
                }
            }

            /// <summary>
            /// 会员类型卡类别
            /// </summary>
            public VelleVel.Vip.VipClsCardFlag VipClsCardFlags { get; set; }
            /// <summary>
            /// 优惠老会员标志
            /// </summary>
            public string PreferentialFlag { get; set; }

            /// <summary>
            /// 有无存款记录
            /// </summary>
            private string savingFlag;
            /// <summary>
            /// Same pattern as VipClsCardFlag: an invalid value throws here.
            /// </summary>
            public string SavingFlag
            {
                // Returns the raw string.
                get { return savingFlag; }
                // The raw value is stored before parsing.
                set
                {
                    // Stays set even if the parse below throws.
                    savingFlag = value;
                    // Null or empty keeps the previous enum value.
                    if (!string.IsNullOrEmpty(savingFlag))
                    {
                        // Throws FormatException on unknown text.
                        this.VipClsCardSavingFlag = (VelleVel.Vip.VipClsCardSavingFlag)Enum.Parse(typeof(VelleVel.Vip.VipClsCardSavingFlag), value);
                    }
                }
            }

            /// <summary>
            /// 有无存款记录
            /// </summary>
            public VelleVel.Vip.VipClsCardSavingFlag VipClsCardSavingFlag { get; set; }

            /// <summary>
            /// 折扣率
            /// </summary>
            public double Discount { get; set; }
            /// <summary>
            /// 储值方案ID
            /// </summary>
            public double Deposit { get; set; }
            /// <summary>
            /// 活动类型
            /// </summary>
            public string PreferentialType { get; set; }
            /// <summary>
            /// 价格政策(1-正常会员价格 2-批发价)
            /// </summary>
            public string PriceType { get; set; }
            /// <summary>
            /// 是否全场通用卡
            /// </summary>
            public string SuperBranchGrantFlag { get; set; }
            /// <summary>
            /// 积分限制条件
            /// </summary>
            public double Integralcondition { get; set; }
            /// <summary>
            /// 可否退卡
            /// </summary>
            public string ReturnCardFlag { get; set; }
            /// <summary>
            /// 年费
            /// </summary>
            public double Dues { get; set; }
            /// <summary>
            /// 有效期
            /// </summary>
            public double Validity { get; set; }

            /// <summary>
            /// 消费卡余额下限
            /// </summary>
            public double LimitBalance { get; set; }

            /// <summary>
            /// 电子购物卡额度
            /// </summary>
            public double GiftCardValue { get; set; }

            /// <summary>
            /// 赠送余额政策（1不限制 2用于抵扣 3现金消费 4账户余额）
            /// </summary>
            public string PresentBalanceRule { get; set; }
            /// <summary>
            /// 购物卡用于支付赠送比例
            /// </summary>
            public double PayPresentBalanceRate { get; set; }
      }

      /// <summary>
      /// Item category tree linked by ParentId. Level is text from 1 to 3.
      /// </summary>
      public class ItemCls
      {
            /// <summary>
            /// ID
            /// </summary>
            public string Id { get; set; }
            /// <summary>
            /// 商品类别ID名称
            /// </summary>
            public string ItemClsName { get; set; }
            /// <summary>
            /// 父多级类别ID
            /// </summary>
            public string ParentId { get; set; }
            /// <summary>
            /// 零售允许管理类别
            /// </summary>
            public string PosSale { get; set; }
            /// <summary>
            /// 级别序号(1-3)
            /// </summary>
            public string Level { get; set; }
            /// <summary>
            /// 计算积分
            /// </summary>
            public string IntegralFlag { get; set; }
      }

      /// <summary>
      /// Item brand with its points flag.
      /// </summary>
      public class ItemBrand
      {
          /// <summary>
          /// ID
          /// </summary>
          public string Id { get; set; }
          /// <summary>
          /// 商品类别ID名称
          /// </summary>
          public string ItemBrandName { get; set; }
          /// <summary>
          /// 计算积分
          /// </summary>
          public string IntegralFlag { get; set; }
      }
 

    /// <summary>
    /// Credit payment row for a member, made only of public fields.
    /// </summary>
    public class VipCreditPayModel
    {
        /// <summary>
        /// Flow id is a string here, while other models use double.
        /// </summary>
        public string FlowId;

        /// <summary>
        /// Unique string for this payment.
        /// </summary>
        public string UniquenessStr;

        /// <summary>
        /// Sequence number of this payment row.
        /// </summary>
        public int Sequence;

        /// <summary>
        /// Payment method code.
        /// </summary>
        public string PayWay;

        /// <summary>
        /// Member card id.
        /// </summary>
        public string VipId;

        /// <summary>
        /// Currency id.
        /// </summary>
        public string CoinId;

        /// <summary>
        /// Rate for CoinId.
        /// </summary>
        public double ExchangeRate;

        /// <summary>
        /// Amount paid, held as a double.
        /// </summary>
        public double PayAmt;
        /// <summary>
        /// 零售或退单
        /// </summary>
        public string SellWay;
        /// <summary>
        /// Note for this payment.
        /// </summary>
        public string Memo;

    }
}
