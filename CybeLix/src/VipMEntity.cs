/*
 * Defines VipCardPayEntity, one payment row for a card operation, and VipMEntity, the full member
 * record carried by the open-card and buy requests. A VipMEntity can hold its own
 * VipCardPayEntityList, and ChangeVipCardRequest carries the same row type directly. Most dates in
 * VipMEntity are strings, but DutyTime is a DateTime. Several amounts appear in string form in one
 * place and double form in another.
 */
using System;
using System.Collections.Generic;

namespace CybeLix
{
    /// <summary>
    /// Each row links a payment to a card through VipId, and Sequence is an int row number. PayAmt
    /// and ExchangeRate are doubles that are 0 when unset.
    /// </summary>
    public class VipCardPayEntity
    {
        /// <summary>
        /// 流水号
        /// </summary>
        public string FlowId { get; set; }

        /// <summary>
        /// 会员卡号
        /// </summary>
        public string VipId { get; set; }
        /// <summary>
        /// 序号
        /// </summary>
        public int Sequence { get; set; }
        /// <summary>
        /// 销售方式（0不参与销售,1开卡，2换卡，3卡费）
        /// </summary>
        public string SellWay { get; set; }
        /// <summary>
        /// 付款方式编号
        /// </summary>
        public string PayWay { get; set; }
        /// <summary>
        /// 付款方式编号(表PAYSET中的PayCode)
        /// </summary>
        public string CardId { get; set; }
        /// <summary>
        /// 币种
        /// </summary>
        public string CoinId { get; set; }
        /// <summary>
        /// 汇率
        /// </summary>
        public double ExchangeRate { get; set; }
        /// <summary>
        /// 付款额
        /// </summary>
        public double PayAmt { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }
        public string BranchId { get; set; }
        public string PosId { get; set; }
    }

    public class VipMEntity
    {
        /// <summary>
        /// Id holds the card number. CardId further down also holds a card number, and the two are
        /// separate fields.
        /// </summary>
        public string Id { get; set; }          //会员卡号

        public string VipClsId { get; set; }    //会员卡类型

        /// <summary>
        /// VipClsName and the other Name fields sit beside their id fields, and nothing here keeps
        /// each pair in step.
        /// </summary>
        public string VipClsName { get; set; }  //会员卡类型
        public string CardFlag { get; set; }    //会员卡标志

        public string CardFlagName { get; set; }    //会员卡标志

        public string OriginalId { get; set; }  //原始卡号

        public string FlowId { get; set; }      //流水卡号

        /// <summary>
        /// Status and StatusName are both strings, and their values are not checked here.
        /// </summary>
        public string Status { get; set; }      //充值状态

        public string StatusName { get; set; }      //充值状态

        /// <summary>
        /// BeginDate, EndDate, MakeDate and SendDate are strings, unlike the DateTime dates in
        /// VipEntity, so parsing them is left to callers.
        /// </summary>
        public string BeginDate { get; set; }   //生效日期

        public string EndDate { get; set; }     //卡过期日

        public String MakeDate { get; set; }    //办卡日期

        public String SendDate { get; set; }    //发卡日期

        public string BranchId { get; set; }    //发卡门店

        public string BranchName { get; set; }    //门店名称

        public string Name { get; set; }        //客户名称

        public string Sex { get; set; }         //客户性别

        public string SexFlag { get; set; }        //客户性别
                           
        public string Height { get; set; }      //身高

        public string Grade { get; set; }       //学历

        public string IdentityCardId { get; set; }//身份证

        public string Weight { get; set; }      //体重

        public string Tel { get; set; }         //电话

        public string Mobile { get; set; }      //手机号

        public string AcceptMessageFlag { get; set; }

        public string Zip { get; set; }         //邮编

        public string Email { get; set; }       //email

        public string QQ { get; set; }          //QQ

        public string Birthday { get; set; }    //出生日期

        public string Addr { get; set; }        //地址
        public string WorkUnit { get; set; }
        public string VipRegionId { get; set; }

        public string VipRegionName { get; set; }

        public string TradeId { get; set; }

        public string TradeId2 { get; set; }

        public string TradeId3 { get; set; }

        public string TradeName { get; set; }

        /// <summary>
        /// Deposit and CashPledge carry the same comment, yet they are separate doubles and can
        /// hold different values.
        /// </summary>
        public double Deposit { get; set; }     //会员卡押金

        public double CashPledge { get; set; }  //会员卡押金

        public double Dues { get; set; }

        public double TotalConsTimes { get; set; }  //累计消费次数

        public double TotalConsAmt { get; set; }    //累计消费额

        public double TotalIntegral { get; set; }   //累计积分

        public double Integral { get; set; }    //可用积分

        public double RechargingAmt { get; set; } //累计充值

        /// <summary>
        /// Balance is a double while SmallChange below is a string. EncryptBalance is a separate
        /// string and is not derived from Balance here.
        /// </summary>
        public double Balance { get; set; }     //余额

        public string EncryptBalance { get; set; }     //余额密文

        public string AncillaryId1 { get; set; } //备用字段1

        public string AncillaryId2 { get; set; } //备用字段2

        public string Password { get; set; }    //密码

        public string Other1 { get; set; }

        public string Other2 { get; set; }

        public string Other3 { get; set; }

        public double Num1 { get; set; }

        public double Num2 { get; set; }

        public double Num3 { get; set; }

        public string LastConsumeDate { get; set; } //最后消费日期

        public string OperId { get; set; }

        public string OperDate { get; set; }

        public string RegistDate { get; set; }

        public string LoginAccount { get; set; }

        public string LoginPassword { get; set; }

        public string Sn { get; set; }

        public string IntroduceCard { get; set; }

        /// <summary>
        /// SmallChange is a string here but a double in VipEntity.
        /// </summary>
        public string SmallChange { get; set; }

        public string EncryptSmallChange { get; set; }

        public string Memo { get; set; }

        public string VipClsCardFlag { get; set; }

        /// <summary>
        ///  客户额度
        /// </summary>
        public double CreditAmt { get; set; }

        /// <summary>
        /// 可用信用额度
        /// </summary>
        public double ValidCreditAmt { get; set; }
        /// <summary>
        /// 会员额度由本部授权标志
        /// </summary>
        public string VipCreditBranchGrantFlag { get; set; }  

        /// <summary>
        /// 赠送余额
        /// </summary>
        public double PresentBalance { get; set; }

        /// <summary>
        /// 值班时间
        /// </summary>
        public DateTime DutyTime { get; set; }

        /// <summary>
        /// DiscountDate is a string. The month and year totals beside it are doubles that are 0
        /// when unset.
        /// </summary>
        public string DiscountDate { get; set; } //折扣累计日期

        public double MonthDiscountAmount { get; set; } //月累计金额

        public double YearDiscountAmount { get; set; } //年累计金额

        public string FaceId { get; set; } //人脸ID

        /// <summary>
        /// VipCardPayEntityList is null until assigned, and it is separate from the
        /// VipCardPayEntityList on ChangeVipCardRequest.
        /// </summary>
        public List<VipCardPayEntity> VipCardPayEntityList { get; set; }

        /// <summary>
        /// DiscountRatio is a double while discount below is an int, so the two hold discount
        /// values at different precisions.
        /// </summary>
        public double  DiscountRatio { get; set; } //满额折扣

        public string NickName { get; set; } //昵称
        public string loginKey { get; set; } //登录标识

        public string CardType { get; set; } //会员卡种类  E-表示电子会员卡

        public string CardId { get; set; } //会员卡号

        public string UserID { get; set; } //用户ID

        /// <summary>
        /// isPassWord is a bool and is false unless set.
        /// </summary>
        public bool isPassWord { get; set; } //是否需要输入密码

        /// <summary>
        /// discount, gradeId, preferentialType and isMiniProgram are ints that are 0 when unset.
        /// Their lower-case names sit beside differently typed fields such as DiscountRatio and
        /// VipClsId.
        /// </summary>
        public int discount { get; set; } //折扣

        public int gradeId { get; set; } //级别ID

        public string gradeName { get; set; } //级别名称

        public int preferentialType { get; set; } //优惠方式

        public int isMiniProgram { get; set; } //是否微信小程序会员

        /// <summary>
        /// PlusMemberFlag is an int flag, unlike the string flags elsewhere in this class.
        /// </summary>
        public int PlusMemberFlag { get; set; } //是否付费会员（供连锁使用）

        public string PlusTypeNumber { get; set; } //类型编号

        public string PlusTypeName { get; set; } //类型名称

        /// <summary>
        /// ApplyTime is kept as a string, like the other dates in this class.
        /// </summary>
        public string ApplyTime { get; set; } //脱密申请时间
    }
}
