using System;
using System.Collections.Generic;
using VelleVel.Vip;

namespace JalnoVo
{
    /// <summary>
    /// Member card record. Clone is shallow, so the list, VipClsMode and YsVipModel remain shared
    /// with the copy.
    /// </summary>
    public class Vip : ICloneable
    {
        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        public string ItemId = "";

        /// <summary>
        /// Defaults to zero when not set.
        /// </summary>
        public int RemainCounter;

        ///<summary>身份证号码
        ///</summary
        public string IdentityCardId;

        /// <summary>
        /// Member class object. It is not linked to VipClsId, so setting one does not update the
        /// other.
        /// </summary>
        public VipCls VipClsMode;

        /// <summary>
        /// Starts as an empty list, and a Clone copy shares this same list instance.
        /// </summary>
        public System.Collections.Generic.List<string> PrintProjectInfo = new System.Collections.Generic.List<string>();
        /// <summary>
        /// 会员卡号
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 会员名字（姓名）
        /// </summary>
        public string VipName { get; set; }
        /// <summary>
        /// 会员类型（主类）
        /// </summary>
        public string VipClsId { get; set; }
        /// <summary>
        /// 会员类型
        /// </summary>
        public string VipClsName { get; set; }

        /// <summary>
        /// Backing field for CardFlag. The setter also tries to fill VipCardFlag.
        /// </summary>
        private string cardFlag;
        /// <summary>卡类型(1-计次卡 2-定额卡 3-定期卡 4-定时卡)
        /// </summary>
        public string CardFlag { get { return cardFlag; } set { try { this.VipCardFlag = (VipCardFlags)Enum.Parse(typeof(VipCardFlags), value); } catch (Exception) { }; cardFlag = value; } }
        /// <summary>卡类型(1-计次卡 2-定额卡 3-定期卡 4-定时卡)
        /// </summary>
        public VipCardFlags VipCardFlag { get; set; }
        /// <summary>卡类型
        /// </summary>
        public string CardFlagName { get; set; }
        /// <summary>卡片类型
        /// </summary>
        public string CardType { get; set; }

        /// <summary>会员卡ID
        /// </summary>
        public string CardId { get; set; }

        /// <summary>会员卡状态
        /// </summary>
        public VipCardStatus VipCardStatus { get; set; }

        /// <summary>
        /// Backing field for Status. On a parse failure the raw text is still stored, while
        /// VipCardStatus keeps its previous value.
        /// </summary>
        private string status;
        /// <summary>会员卡状态(1-启用 2-注销 3-挂失)
        /// </summary>
        public string Status { get { return status; } set { try { this.VipCardStatus = (VipCardStatus)Enum.Parse(typeof(VipCardStatus), value); } catch (Exception) { }; status = value; } }
        /// <summary>状态(1-启用 2-注销 3-挂失)
        /// </summary>
        public string StatusName { get; set; }
        /// <summary>有效期开始日期 
        /// </summary>
        public string BeginDate { get; set; }
        /// <summary>有效期-到期日期
        /// </summary>
        public string EndDate { get; set; }
        /// <summary>发卡单位--店铺
        /// </summary>
        public string BranchId { get; set; }
        /// <summary>
        /// Display name for BranchId.
        /// </summary>
        public string BranchName { get; set; }

        /// <summary>手机
        /// </summary>
        public string Mobile { get; set; }
        /// <summary>累积消费金额
        /// </summary>
        public double TotalConsAmt { get; set; }
        /// <summary>
        /// 已付累计消费金额
        /// </summary>
        public double PaidTotalConsAmt { get; set; }
        /// <summary>累积积分
        /// </summary>
        public double TotalIntegral { get; set; }
        /// <summary>剩余分值
        /// </summary>
        public double Integral { get; set; }
        /// <summary>累计优惠额度
        /// </summary>
        public double DiscountDate { get; set; }
        /// <summary>月优惠累计金额
        /// </summary>
        public double MonthDiscountAmount { get; set; }
        /// <summary>年度累计优惠金额
        /// </summary>
        public double YearDiscountAmount { get; set; }
        /// <summary>性别
        /// </summary>
        public string Sex { get; set; }
        /// <summary>线下Sn
        /// </summary>
        public string Sn { get; set; }
        /// <summary>余额
        /// </summary>
        public double Balance { get; set; }
        /// <summary>
        /// EncryptBalance is a double, while EncryptSmallChange is a string.
        /// </summary>
        public double EncryptBalance { get; set; }
        /// <summary>会员密码
        /// </summary>
        public string Password { get; set; }
        /// <summary>
        /// 是否是云闪付密码
        /// </summary>
        public bool HasYsPassword { get; set; }

        /// <summary>会员地址
        /// </summary>
        public string Addr { get; set; }
        /// <summary>抵押物
        /// </summary>
        public string CashPledge { get; set; }
        /// <summary>押金
        /// </summary>
        public string Deposit { get; set; }
        /// <summary>介绍卡
        /// </summary>
        public string IntroduceCard { get; set; }
        /// <summary>生日
        /// </summary>
        public string Birthday { get; set; }
        /// <summary>累积消费次数
        /// </summary>
        public double TotalConsTimes { get; set; }
        /// <summary>充值金额
        /// </summary>
        public double RechargingAmt { get; set; }
        /// <summary>发卡日期
        /// </summary>
        public string MakeDate { get; set; }
        #region
        /// <summary>
        /// 开卡时间
        /// </summary>
        public string SendDate { get; set; }
        #endregion
        /// <summary>身高
        /// </summary>
        public string Height { get; set; }
        /// <summary>级别
        /// </summary>
        public string Grade { get; set; }
        /// <summary>体重
        /// </summary>
        public string Weight { get; set; }
        /// <summary>电话
        /// </summary>
        public string Tel { get; set; }
        /// <summary>是否接继收消息
        /// </summary>
        public string AcceptMessageFlag { get; set; }
        /// <summary>会员类型-邮编
        /// </summary>
        public string Zip { get; set; }
        /// <summary> Email
        /// </summary>
        public string Email { get; set; }
        /// <summary>QQ
        /// </summary>
        public string QQ { get; set; }
        /// <summary>工作单位
        /// </summary>
        public string WorkUnit { get; set; }
        /// <summary>地区Id
        /// </summary>
        public string VipRegionId { get; set; }
        /// <summary>交易ID（身份证）
        /// </summary>
        public string TradeId { get; set; }
        /// <summary>交易ID（备用）
        /// </summary>
        public string TradeId2 { get; set; }
        /// <summary>交易ID（备用）
        /// </summary>
        public string TradeId3 { get; set; }
        /// <summary>交易ID（备用）
        /// </summary>
        public double Dues { get; set; }
        /// <summary>数字-备用
        /// </summary>
        public double Num1 { get; set; }
        /// <summary>数字-备用
        /// </summary>
        public double Num2 { get; set; }
        /// <summary>数字-备用
        /// </summary>
        public double Num3 { get; set; }
        /// <summary>字符-备用
        /// </summary>
        public string Other1 { get; set; }
        /// <summary>字符-备用
        /// </summary>
        public string Other2 { get; set; }
        /// <summary>字符-备用
        /// </summary>
        public string Other3 { get; set; }
        /// <summary>零钱余额
        /// </summary>
        public double SmallChange { get; set; }

        /// <summary>零钱余额
        /// </summary>
        public string EncryptSmallChange { get; set; }

        /// <summary>备注
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// 会员类型卡类型
        /// </summary>
        public string VipClsCardFlag { get; set; }

        /// <summary>
        /// 授信额度
        /// </summary>
        public double CreditAmt { get; set; }

        /// <summary>
        /// 可用授信额度
        /// </summary>
        public double ValidCreditAmt { get; set; }

        /// <summary>
        /// 授信额度门店负责标志
        /// </summary>
        public string VipCreditBranchGrantFlag { get; set; }

        /// <summary>赠送余额
        /// </summary>
        public double PresentBalance { get; set; }
        /// <summary>会员人脸信息
        /// </summary>
        public string FaceId { get; set; }
        /// <summary>会员折扣率
        /// </summary>
        public double DiscountRatio { get; set; }

        //云闪付标识
        public string userId { get; set; }

        /// <summary>
        /// Defaults to false when not set.
        /// </summary>
        public bool isPwd { get; set; }

        /// <summary>
        /// Member details from the UnionPay app. Clone copies only the reference.
        /// </summary>
        public YsVipInfo YsVipModel { get; set; }
        /// <summary>
        /// 是否是微信直接扫码
        /// </summary>
        public bool IsSwipe { get; set; }

        /// <summary>
        /// Code the member was looked up with.
        /// </summary>
        public string InputCode { get; set; }

        /// <summary>
        /// Shallow copy. Strings are immutable, but lists and objects stay shared with the
        /// original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Nickname of the member.
        /// </summary>
        public string NickName { get; set; }

        /// <summary>
        /// 会员余额打折禁用(1,禁用)
        /// </summary>
        public bool Balance_Discount_Disabled { get; set; }
	
        ///是否绑定微信才时的会员标识
        ///</summary
        public int IsMiniProgram {get;set;}

        /// <summary>Plus会员类型编码
        /// </summary>
        public string PlusTypeNumber { get; set; }

        /// <summary>Plus会员类型名称
        /// </summary>
        public string PlusTypeName { get; set; }

        /// <summary>Plus会员标记
        /// </summary>
        public int PlusMemberFlag { get; set; }

        /// <summary>申请时间
        /// </summary>
        public string ApplyTime { get; set; }
    }
}
