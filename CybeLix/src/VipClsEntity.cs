/*
 * Describes a member type: its flags, discount, deposit, dues, validity, limits and gift-card
 * value. It also carries lists of VipClsDiscountEntity and VipFullSettlePresentAmtEntity rows.
 */
using System;
using System.Collections.Generic;

namespace CybeLix
{
    public class VipClsEntity
    {
        public string VipClsId { get; set; }
        public string Name { get; set; }
        public string VipTypeFlag { get; set; }
        public string IntegralFlag { get; set; }

        /// <summary>
        ///  会员卡标志 
        ///   1: 实体卡， 2： 虚拟卡
        /// </summary>
        public string VipClsCardFlag { get; set; }

        /// <summary>
        /// 储值标志
        /// </summary>
        public string SavingFlag { get; set; }
        /// <summary>
        /// The saving, preferential and integral flags are strings here but bools in
        /// VipClsShowGift, so moving values between the two classes needs a conversion.
        /// </summary>
        public string PreferentialFlag { get; set; }
        /// <summary>
        /// 会员折扣
        /// </summary>
        public double Discount { get; set; }
        public double Deposit { get; set; }
        public string PreferentialType { get; set; }//优惠方式
        public string PriceType { get; set; }
        public string SuperBranchGrantFlag { get; set; }
        /// <summary>
        /// IntegralCondition is a string here but a double in VipClsShowGift.
        /// </summary>
        public string IntegralCondition { get; set; }                       //(整数：累计销售额金额个位数) 

        public string ReturnCardFlag { get; set; }          //退卡标记

        public double Dues { get; set; }

        public double Validity { get; set; }

        public double LimitBalance { get; set; }
        public string PresentBalanceRule { get; set; }
        /// <summary>
        /// PresentBalanceRule is a string, and PayPresentBalanceRate is a double that is 0 when
        /// unset.
        /// </summary>
        public double PayPresentBalanceRate { get; set; }
        public string Func { get; set; }

        /// <summary>
        /// 礼品卡面值
        /// </summary>
        public double GiftCardValue { get; set; }

        /// <summary>
        /// Details is null until assigned, and the same holds for FsPresentDetails below.
        /// </summary>
        public List<VipClsDiscountEntity> Details { get; set; }

        public List<VipFullSettlePresentAmtEntity> FsPresentDetails { get; set; }
    }
}
