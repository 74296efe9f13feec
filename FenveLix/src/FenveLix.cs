using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using ServiceStack.Text;
using System.Net.Cache;

#region FenveLix
namespace FenveLix
{
    #region 公开方法 - 请求 
    #region 会员充值

    /// <summary>
    /// Request_MemberRecharge_ReqData
    /// 会员充值 参数
    /// </summary>
    public class Request_MemberRecharge_ReqData
    {
        /// <summary>
        /// description
        /// 描述
        /// </summary>
        public string description { get; set; }
        /// <summary>
        /// giveMoney
        /// 赠送金额（单位为分）
        /// </summary>
        public int? giveMoney { get; set; }
        /// <summary>
        /// money
        /// 金额（单位为分）
        /// </summary>
        public int? money { get; set; }
        /// <summary>
        /// orderId
        /// 订单,一个充值单完成后还能再充值需要新的订单ID 以及对应的订单号
        /// </summary>
        public string orderId { get; set; }
        /// <summary>
        /// payMethod
        /// 支付方式：1.支付宝 2.微信 3.现金 4.POS 5.会员退款 6.活动赠送券 7.条码支付 8.微信小程序
        /// </summary>
        public int? payMethod { get; set; }
        /// <summary>
        /// rechargeType
        /// 类型：101:充值 102:开卡礼 103:退款
        /// </summary>
        public int? rechargeType { get; set; }
        /// <summary>
        /// thirOrderId
        /// 三方批次号，重要 退款的时候需要
        /// </summary>
        public string thirOrderId { get; set; }
        /// <summary>
        /// userId
        /// 会员编号
        /// </summary>
        public string userId { get; set; }

        /// <summary>
        /// 会员充值 参数 初使化
        /// </summary>
        public Request_MemberRecharge_ReqData()
        {
            // ServiceStack.Text leaves null members out of the JSON it writes by default, so these
            // defaults make every field go out as "" or 0 instead of being omitted.
            this.description = string.Empty;
            // giveMoney and money are in fen (cents): 1000 here means 10.00 yuan, so a yuan amount
            // must be multiplied by 100 before it is set.
            this.giveMoney = 0;
            this.money = 0;
            this.orderId = string.Empty;
            // Zero is not among the documented pay methods (1 to 8), so callers must set a real
            // value before sending.
            this.payMethod = 0;
            // Zero is not one of the documented types (101, 102, 103), so the caller has to choose
            // one explicitly.
            this.rechargeType = 0;
            // Starts empty rather than null, so it is sent as "" even for plain top-ups. Refunds
            // depend on this batch number being filled in.
            this.thirOrderId = string.Empty;
            this.userId = string.Empty;
        }
    }

    #endregion

    #region 登录

    /// <summary>
    /// Request_MLoginAndSyn_ReqData
    /// 登录 参数
    /// </summary>
    public class Request_MLoginAndSyn_ReqData
    {
        /// <summary>
        /// clerkCode
        /// 店员工号
        /// </summary>
        public string clerkCode { get; set; }
        /// <summary>
        /// clerkMobile
        /// 店员手机
        /// </summary>
        public string clerkMobile { get; set; }
        /// <summary>
        /// clerkName
        /// 店员姓名
        /// 必填
        /// </summary>
        public string clerkName { get; set; }
        /// <summary>
        /// dogId
        /// 设备号
        /// 必填
        /// </summary>
        public string dogId { get; set; }
        /// <summary>
        /// mid
        /// B端商户号码
        /// 必填
        /// </summary>
        public string mid { get; set; }
        /// <summary>
        /// storeAddress
        /// 门店地址
        /// </summary>
        public string storeAddress { get; set; }
        /// <summary>
        /// storeCode
        /// 门店编码
        /// 必填
        /// </summary>
        public string storeCode { get; set; }
        /// <summary>
        /// storeName
        /// 门店名称
        /// 必填
        /// </summary>
        public string storeName { get; set; }
        /// <summary>
        /// storeTelephone
        /// 门店联系方式
        /// </summary>
        public string storeTelephone { get; set; }
        /// <summary>
        /// storeUser
        /// 门店联系人
        /// </summary>
        public string storeUser { get; set; }
    }

    #endregion

    #region 获取会员卡详细

    /// <summary>
    /// Request_QueryCardGradeIdName_ReqData
    /// 获取会员卡详细 参数
    /// </summary>
    public class Request_QueryCardGradeIdName_ReqData
    {
        /// <summary>
        /// Request_QueryCardGradeIdName_ReqData
        /// 获取会员卡详细 参数
        /// </summary>
        public Request_QueryCardGradeIdName_ReqData()
        {

        }
    }

    #endregion

    #region 获取城市列表

    /// <summary>
    /// Request_QueryCity_ReqData
    /// 获取城市列表 参数
    /// </summary>
    public class Request_QueryCity_ReqData
    {
        /// <summary>
        /// provinceId
        /// 省编码
        /// </summary>
        public int? provinceId { get; set; }

        /// <summary>
        /// Request_QueryCity_ReqData
        /// 获取城市列表 参数
        /// </summary>
        public Request_QueryCity_ReqData()
        {
            // Starts at 0 rather than null, so a province id is always sent, even when the caller
            // sets none.
            this.provinceId = 0;
        }
    }

    #endregion

    #region 会员登记列表

    /// <summary>
    /// Request_QueryEntityCardPage_ReqData
    /// 会员登记列表 参数
    /// </summary>
    public class Request_QueryEntityCardPage_ReqData
    {
        /// <summary>
        /// orders
        /// </summary>
        public List<Request_QueryEntityCardPage_OrdersItem> orders { get; set; }
        /// <summary>
        /// page
        /// </summary>
        public int? page { get; set; }
        /// <summary>
        /// params
        /// </summary>
        public Request_QueryEntityCardPage_Params @params { get; set; }
        /// <summary>
        /// rows
        /// </summary>
        public int? rows { get; set; }

        /// <summary>
        /// Request_QueryEntityCardPage_ReqData
        /// 会员登记列表 参数
        /// </summary>
        public Request_QueryEntityCardPage_ReqData()
        {
            // The sort list starts empty rather than null, so it goes out as [] and callers can
            // Add to it without a null check.
            this.orders = new List<Request_QueryEntityCardPage_OrdersItem>();
            // page and rows both default to 0, so a caller who sets neither sends a zero page
            // size.
            this.page = 0;
            // The params object is always created, so callers can set filter fields on it
            // directly. Its own fields stay null until set, because that class has no constructor.
            this.@params = new Request_QueryEntityCardPage_Params();
            this.rows = 0;
        }
    }

    /// <summary>
    /// Request_QueryEntityCardPage_OrdersItem
    /// orders
    /// </summary>
    public class Request_QueryEntityCardPage_OrdersItem
    {
        /// <summary>
        /// fieldName
        /// </summary>
        public string fieldName { get; set; }
        /// <summary>
        /// order
        /// </summary>
        public string order { get; set; }

        /// <summary>
        /// Request_QueryEntityCardPage_OrdersItem
        /// orders 初使化
        /// </summary>
        public Request_QueryEntityCardPage_OrdersItem()
        {
            // Both fields start empty, so an item added without them is sent with "" for the field
            // name and the sort order.
            this.fieldName = string.Empty;
            this.order = string.Empty;
        }
    }
    /// <summary>
    /// Request_QueryEntityCardPage_Params
    /// params
    /// </summary>
    public class Request_QueryEntityCardPage_Params
    {
        /// <summary>
        /// asc
        /// </summary>
        public bool? asc { get; set; }
        /// <summary>
        /// cardCategoryId
        /// </summary>
        public int? cardCategoryId { get; set; }
        /// <summary>
        /// cardChangeTag
        /// </summary>
        public int? cardChangeTag { get; set; }
        /// <summary>
        /// cardTypeId
        /// </summary>
        public int? cardTypeId { get; set; }
        /// <summary>
        /// endCardNo
        /// </summary>
        public string endCardNo { get; set; }
        /// <summary>
        /// entityNo
        /// </summary>
        public string entityNo { get; set; }
        /// <summary>
        /// entityNoExt
        /// </summary>
        public string entityNoExt { get; set; }
        /// <summary>
        /// prefix
        /// </summary>
        public string prefix { get; set; }
        /// <summary>
        /// startCardNo
        /// </summary>
        public string startCardNo { get; set; }
        /// <summary>
        /// status
        /// </summary>
        public string status { get; set; }
        /// <summary>
        /// storeId
        /// </summary>
        public string storeId { get; set; }
        /// <summary>
        /// suffix
        /// </summary>
        public string suffix { get; set; }
        /// <summary>
        /// tel
        /// </summary>
        public string tel { get; set; }
    }

    #endregion

    #region 积分兑礼消耗列表

    /// <summary>
    /// Request_QueryExchangeList_ReqData
    /// 积分兑礼消耗列表 参数
    /// </summary>
    public class Request_QueryExchangeList_ReqData
    {
        /// <summary>
        /// orders
        /// </summary>
        public List<Request_QueryExchangeList_OrdersItem> orders { get; set; }
        /// <summary>
        /// page
        /// </summary>
        public int page { get; set; }
        /// <summary>
        /// params
        /// </summary>
        public Request_QueryExchangeList_Params @params { get; set; }
        /// <summary>
        /// rows
        /// </summary>
        public int rows { get; set; }

        /// <summary>
        /// Request_QueryExchangeList_ReqData
        /// 积分兑礼消耗列表 参数
        /// </summary>
        public Request_QueryExchangeList_ReqData()
        {
            // The sort list starts empty rather than null, so it goes out as [] and can be added
            // to directly.
            this.orders = new List<Request_QueryExchangeList_OrdersItem>();
            // page and rows are plain int here rather than int?, so they are always serialized,
            // even if the defaults are never changed.
            this.page = 0;
            // The params object always exists, so cardNumber and upc go out as "" unless they are
            // set.
            this.@params = new Request_QueryExchangeList_Params();
            this.rows = 0;
        }
    }

    /// <summary>
    /// Request_QueryExchangeList_OrdersItem
    /// orders
    /// </summary>
    public class Request_QueryExchangeList_OrdersItem
    {
        /// <summary>
        /// fieldName
        /// </summary>
        public string fieldName { get; set; }
        /// <summary>
        /// order
        /// </summary>
        public string order { get; set; }

        /// <summary>
        /// Request_QueryExchangeList_OrdersItem
        /// orders 初使化
        /// </summary>
        public Request_QueryExchangeList_OrdersItem()
        {
            this.fieldName = string.Empty;
            this.order = string.Empty;
        }
    }

    /// <summary>
    /// Request_QueryExchangeList_Params
    /// params
    /// </summary>
    public class Request_QueryExchangeList_Params
    {
        /// <summary>
        /// cardNumber
        /// </summary>
        public string cardNumber { get; set; }
        /// <summary>
        /// upc
        /// </summary>
        public string upc { get; set; }

        /// <summary>
        /// Request_QueryExchangeList_Params
        /// params 初使化
        /// </summary>
        public Request_QueryExchangeList_Params()
        {
            // Empty strings rather than null, so both filters are always sent; an unset filter
            // reaches the service as "".
            this.cardNumber = string.Empty;
            this.upc = string.Empty;
        }
    }

    #endregion

    #region 会员明细列表

    /// <summary>
    /// Request_QueryMemberPager_ReqData
    /// 会员明细列表 参数
    /// </summary>
    public class Request_QueryMemberPager_ReqData
    {
        /// <summary>
        /// orders
        /// </summary>
        public List<Request_QueryMemberPager_OrdersItem> orders { get; set; }
        /// <summary>
        /// page
        /// </summary>
        public int? page { get; set; }
        /// <summary>
        /// params
        /// </summary>
        public Request_QueryMemberPager_Params @params { get; set; }
        /// <summary>
        /// rows
        /// </summary>
        public int? rows { get; set; }

        /// <summary>
        /// Request_QueryMemberPager_ReqData
        /// 会员明细列表 参数
        /// </summary>
        public Request_QueryMemberPager_ReqData()
        {
            // The sort list starts empty rather than null, so it can be added to without a null
            // check.
            this.orders = new List<Request_QueryMemberPager_OrdersItem>();
            // page and rows start at 0 and are sent as 0 unless the caller sets them.
            this.page = 0;
            // The params object is always present, but only two of its fields get defaults; see
            // its constructor.
            this.@params = new Request_QueryMemberPager_Params();
            this.rows = 0;
        }
    }

    /// <summary>
    /// Request_QueryMemberPager_OrdersItem
    /// orders
    /// </summary>
    public class Request_QueryMemberPager_OrdersItem
    {
        /// <summary>
        /// fieldName
        /// </summary>
        public string fieldName { get; set; }
        /// <summary>
        /// order
        /// </summary>
        public string order { get; set; }
        /// <summary>
        /// Request_QueryMemberPager_OrdersItem
        /// orders 初使化
        /// </summary>
        public Request_QueryMemberPager_OrdersItem()
        {
            // An added sort item starts with "" for both fields, so an unfilled item is still
            // serialized.
            this.fieldName = string.Empty;
            this.order = string.Empty;
        }
    }

    /// <summary>
    /// Request_QueryMemberPager_Params
    /// params
    /// </summary>
    public class Request_QueryMemberPager_Params
    {
        /// <summary>
        /// cardChangeDefaultMoney
        /// </summary>
        public int? cardChangeDefaultMoney { get; set; }
        /// <summary>
        /// cardChangeTag
        /// </summary>
        public int? cardChangeTag { get; set; }
        /// <summary>
        /// gradeId
        /// </summary>
        public int? gradeId { get; set; }
        /// <summary>
        /// source
        /// </summary>
        public int? source { get; set; }
        /// <summary>
        /// times
        /// </summary>
        public int? times { get; set; }
        /// <summary>
        /// userSerNumber
        /// </summary>
        public string userSerNumber { get; set; }
        /// <summary>
        /// userSerNumberExt
        /// </summary>
        public string userSerNumberExt { get; set; }
        /// <summary>
        /// startRegTime
        /// </summary>
        public string startRegTime { get; set; }
        /// <summary>
        /// endRegTime
        /// </summary>
        public string endRegTime { get; set; }
        /// <summary>
        /// storeIds
        /// </summary>
        public string storeIds { get; set; }

        /// <summary>
        /// Request_QueryMemberPager_Params
        /// params 初使化
        /// </summary>
        public Request_QueryMemberPager_Params()
        {
            // Only these two filters get defaults, so they are always sent as "". All the int? and
            // time or store filters stay null and are left out of the JSON unless set.
            this.userSerNumber = string.Empty;
            this.userSerNumberExt = string.Empty;
        }
    }

    #endregion

    #region 获取所有省列表

    /// <summary>
    /// Request_QueryProvince_ReqData
    /// 获取所有省列表 参数
    /// </summary>
    public class Request_QueryProvince_ReqData
    {
        /// <summary>
        /// Request_QueryProvince_ReqData
        /// 获取所有省列表 参数
        /// </summary>
        public Request_QueryProvince_ReqData()
        {

        }
    }

    #endregion

    #region 获取所有充值规则

    /// <summary>
    /// Request_QueryRechargeRuleList_ReqData
    /// 获取所有充值规则 参数
    /// </summary>
    public class Request_QueryRechargeRuleList_ReqData
    {
        /// <summary>
        /// Request_QueryRechargeRuleList_ReqData
        /// 获取所有充值规则 参数
        /// </summary>
        public Request_QueryRechargeRuleList_ReqData()
        {

        }
    }

    #endregion

    #region 老卡合并新卡

    /// <summary>
    /// Request_OldCardBind_ReqData
    /// 老卡合并新卡 参数
    /// </summary>
    public class Request_OldCardBind_ReqData
    {
        /// <summary>
        /// bindCardNo
        /// 被绑定（合并）卡号，原始卡（老卡）
        /// 必填
        /// </summary>
        public string bindCardNo { get; set; }
        /// <summary>
        /// cardNo
        /// 被合卡号，绑定卡（新卡）
        /// 必填
        /// </summary>
        public string cardNo { get; set; }
        /// <summary>
        /// shopAdminId
        /// 密匙-链接ID，Api秘钥分配的链接ID
        /// </summary>
        public string shopAdminId { get; set; }
        /// <summary>
        /// target
        /// 0:积分 1:储值 2：积分+储值
        /// 必填
        /// </summary>
        public string target { get; set; }

        /// <summary>
        /// Request_OldCardBind_ReqData
        /// 老卡合并新卡 参数 初使化
        /// </summary>
        public Request_OldCardBind_ReqData()
        {
            // An empty target is not one of the documented values 0, 1 or 2, so callers must
            // always set it. shopAdminId gets no default and is omitted while null.
            this.bindCardNo = string.Empty;
            this.cardNo = string.Empty;
            this.target = string.Empty;
        }
    }

    #endregion

    #region 赠送积分

    /// <summary>
    /// Request_UpdateMemberIntegral
    /// 赠送积分 参数
    public class Request_UpdateMemberIntegral
    {
        /// <summary>
        /// description
        /// 操作描述
        /// </summary>
        public string description { get; set; }
        /// <summary>
        /// integralAmount
        /// 积分变动数
        /// 必填
        /// </summary>
        public string integralAmount { get; set; }
        /// <summary>
        /// userId
        /// 会员编号
        /// 必填
        /// </summary>
        public string userId { get; set; }

        /// <summary>
        /// Request_UpdateMemberIntegral
        /// 赠送积分 参数 初使化
        /// </summary>
        public Request_UpdateMemberIntegral()
        {
            // integralAmount is a string on the wire, so the caller formats the number. An empty
            // default sends "" rather than leaving the field out.
            this.description = string.Empty;
            this.integralAmount = string.Empty;
            this.userId = string.Empty;
        }
    }

    #endregion

    #region 更新储值卡余额接口

    /// <summary>
    /// Request_UserUpdateMoneyCard_ReqData
    /// 更新储值卡余额接口 参数
    public class Request_UserUpdateMoneyCard_ReqData
    {
        /// <summary>
        /// entityCardNo
        /// 卡号
        /// 必填
        /// </summary>
        public string entityCardNo { get; set; }
        /// <summary>
        /// passWord
        /// 密码
        /// 必填
        /// </summary>
        public string passWord { get; set; }
        /// <summary>
        /// money
        /// 储值金额
        /// 必填
        /// </summary>
        public int? money { get; set; }

        /// <summary>
        /// Request_UserUpdateMoneyCard_ReqData
        /// 更新储值卡余额接口 参数 初使化
        /// </summary>
        public Request_UserUpdateMoneyCard_ReqData()
        {
            // money defaults to 0, so a request whose amount is never set still serializes a zero
            // amount.
            this.entityCardNo = string.Empty;
            this.passWord = string.Empty;
            this.money = 0;
        }
    }

    #endregion

    #region 储值卡退卡

    /// <summary>
    /// Request_UserExitCard_ReqData
    /// 储值卡退卡 参数
    public class Request_UserExitCard_ReqData
    {
        /// <summary>
        /// entityCardNo
        /// 卡号
        /// 必填
        /// </summary>
        public string entityCardNo { get; set; }
        /// <summary>
        /// passWord
        /// 密码
        /// 必填
        /// </summary>
        public string passWord { get; set; }
        /// <summary>
        /// isExitDepositMoney (代表退卡费)
        /// true代表退卡收取会员一部分退卡费，退卡费可以配置为整张卡全储值的比例值，这时候会涉及积分清零，会员退卡成功
        /// false会员退卡费为0，这时候会员信息删除，卡号可以再使用到新会员，退卡成功
        /// 必填 1:是 0:否
        /// 20190307版本废弃不用
        /// </summary>
        public int? isExitDepositMoney { get; set; }

        /// <summary>
        /// Request_UserExitCard_ReqData
        /// 储值卡退卡 参数 初使化
        /// </summary>
        public Request_UserExitCard_ReqData()
        {
            // 0 means "no" in the documented 1/0 encoding, so the default asks for no card-return
            // fee.
            this.entityCardNo = string.Empty;
            this.passWord = string.Empty;
            this.isExitDepositMoney = 0;
        }
    }

    #endregion

    #region 会员补卡4.3版本

    /// <summary>
    /// Request_UserReapplyCard_ReqData
    /// 会员补卡4.3版本 参数
    public class Request_UserReapplyCard_ReqData
    {
        /// <summary>
        /// entityCardNo
        /// 卡号
        /// 必填
        /// </summary>
        public string entityCardNo { get; set; }
        /// <summary>
        /// passWord
        /// 密码
        /// 必填
        /// </summary>
        public string passWord { get; set; }

        /// <summary>
        /// Request_UserReapplyCard_ReqData
        /// 会员补卡4.3版本 参数 初使化
        /// </summary>
        public Request_UserReapplyCard_ReqData()
        {
            // "" has the same value as string.Empty used elsewhere, so both fields are sent as
            // empty strings until set.
            this.entityCardNo = "";
            this.passWord = "";
        }
    }

    #endregion

    #region 会员换卡4.3版本

    /// <summary>
    /// Request_UserChangeCard_ReqData
    /// 会员换卡4.3版本 参数
    public class Request_UserChangeCard_ReqData
    {
        /// <summary>
        /// entityCardNo
        /// 卡号
        /// 必填
        /// </summary>
        public string entityCardNo { get; set; }
        /// <summary>
        /// newEntityCardNo
        /// 新卡号
        /// 必填
        /// </summary>
        public string newEntityCardNo { get; set; }
        /// <summary>
        /// passWord
        /// 密码
        /// 必填
        /// </summary>
        public string passWord { get; set; }

        /// <summary>
        /// Request_UserChangeCard_ReqData
        /// 会员换卡4.3版本 参数 初使化
        /// </summary>
        public Request_UserChangeCard_ReqData()
        {
            // All three start empty, so an unset new card number is sent as "" rather than being
            // omitted.
            this.entityCardNo = "";
            this.newEntityCardNo = "";
            this.passWord = "";
        }
    }

    #endregion

    #region 会员密码修改

    /// <summary>
    /// Request_UserUpdatePasswordCard_ReqData
    /// 会员密码修改 参数
    public class Request_UserUpdatePasswordCard_ReqData
    {
        /// <summary>
        /// entityCardNo
        /// 卡号
        /// 必填
        /// </summary>
        public string entityCardNo { get; set; }
        /// <summary>
        /// newPassoword
        /// 新密码
        /// 必填
        /// </summary>
        public string newPassoword { get; set; }
        /// <summary>
        /// oldPassword
        /// 旧密码
        /// 必填
        /// </summary>
        public string oldPassword { get; set; }

        /// <summary>
        /// Request_UserUpdatePasswordCard_ReqData
        /// 会员密码修改 参数 初使化
        /// </summary>
        public Request_UserUpdatePasswordCard_ReqData()
        {
            // All three fields start empty and are therefore always serialized.
            this.entityCardNo = string.Empty;
            this.newPassoword = string.Empty;
            this.oldPassword = string.Empty;
        }
    }

    #endregion

    #region 重置会员密码

    /// <summary>
    /// Request_ResetPasswordByCardNumber_ReqData
    /// 重置会员密码 参数
    /// </summary>
    public class Request_ResetPasswordByCardNumber_ReqData
    {
        /// <summary>
        /// cardNumber
        /// 卡号
        /// </summary>
        public string cardNumber { get; set; }

        /// <summary>
        /// Request_ResetPasswordByCardNumber_ReqData
        /// 重置会员密码 参数 初使化
        /// </summary>
        public Request_ResetPasswordByCardNumber_ReqData()
        {
            // The card number starts empty and is sent as "" if never set.
            this.cardNumber = string.Empty;
        }
    }

    #endregion

    #region 更新会员信息

    /// <summary>
    /// Request_UpdateMember_ReqData
    /// 更新会员信息 参数
    public class Request_UpdateMember_ReqData
    {
        /// <summary>
        /// birth
        /// 出生日期
        /// </summary>
        public DateTime? birth { get; set; }
        /// <summary>
        /// brand
        /// 品牌
        /// </summary>
        public string brand { get; set; }
        /// <summary>
        /// bsalesmanId
        /// 保险经纪人编号
        /// </summary>
        public string bsalesmanId { get; set; }
        /// <summary>
        /// city
        /// 地区
        /// </summary>
        public string city { get; set; }
        /// <summary>
        /// educateId
        /// 教育程度
        /// </summary>
        public int? educateId { get; set; }
        /// <summary>
        /// educateName
        /// 教育程度
        /// </summary>
        public string educateName { get; set; }
        /// <summary>
        /// extField
        /// 自定义参数
        /// </summary>
        public string extField { get; set; }
        /// <summary>
        /// extFields
        /// 自定义扩展字段 废弃不用
        /// 后续建议 完善这个结构，以支持在会员信息登记表增加扩展字段
        /// </summary>
        public List<CommParam.KeyValueModel> extFields { get; set; }
        /// <summary>
        /// gradeId
        /// 等级
        /// </summary>
        public int? gradeId { get; set; }
        /// <summary>
        /// height
        /// 身高
        /// </summary>
        public int? height { get; set; }
        /// <summary>
        /// hobby
        /// 喜好
        /// </summary>
        public string hobby { get; set; }
        /// <summary>
        /// idCard
        /// 证件号码
        /// 必填
        /// </summary>
        public string idCard { get; set; }
        /// <summary>
        /// isMarry
        /// 是否结婚
        /// </summary>
        public int? isMarry { get; set; }
        /// <summary>
        /// likeBrand
        /// 喜欢的品牌列表
        /// </summary>
        public string likeBrand { get; set; }
        /// <summary>
        /// name
        /// 会员姓名
        /// 必填
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// password
        /// 密码
        /// 必填
        /// </summary>
        public string password { get; set; }
        /// <summary>
        /// province
        /// 省份
        /// </summary>
        public string province { get; set; }
        /// <summary>
        /// sex
        /// 性别
        /// </summary>
        public int? sex { get; set; }
        /// <summary>
        /// tagId
        /// 标签
        /// </summary>
        public string tagId { get; set; }
        /// <summary>
        /// tel
        /// 手机号码
        /// </summary>
        public string tel { get; set; }
        /// <summary>
        /// userId
        /// 会员编号
        /// 用于修改时候的必填字段
        /// 如果不是修改，传null或空字符串
        /// </summary>
        public string userId { get; set; }
        /// <summary>
        /// weight
        /// 体重
        /// </summary>
        public int? weight { get; set; }

        /// <summary>
        /// Request_UpdateMember_ReqData
        /// 更新会员信息 参数 初使化
        /// </summary>
        public Request_UpdateMember_ReqData()
        {
            // birth, bsalesmanId and extField get no default and stay null, so they are left out
            // of the JSON unless set.
            this.brand = string.Empty;
            this.city = string.Empty;
            this.educateId = 0;
            this.educateName = string.Empty;
            // extFields is always an empty list, so it is serialized as [] rather than omitted.
            this.extFields = new List<FenveLix.CommParam.KeyValueModel>();
            this.gradeId = 0;
            this.height = 0;
            this.hobby = string.Empty;
            // idCard, name and password are required, yet they default to "", so an unfilled
            // request still carries the keys with empty values.
            this.idCard = string.Empty;
            this.isMarry = 0;
            this.likeBrand = string.Empty;
            this.name = string.Empty;
            this.password = string.Empty;
            this.province = string.Empty;
            this.sex = 0;
            this.tagId = string.Empty;
            this.tel = string.Empty;
            // userId is deliberately left null. Per its own comment, null or empty marks a
            // non-modifying call, so it must be set only when updating an existing member.
            this.weight = 0;
        }
    }

    #endregion

    #region 会员挂失及解挂

    /// <summary>
    /// Request_UserLossOrNotLossCard_ReqData
    /// 会员挂失及解挂 参数
    public class Request_UserLossOrNotLossCard_ReqData
    {
        /// <summary>
        /// entityCardNo
        /// 卡号
        /// 必填
        /// </summary>
        public string entityCardNo { get; set; }
        /// <summary>
        /// passWord
        /// 密码
        /// 必填
        /// </summary>
        public string passWord { get; set; }
        /// <summary>
        /// type
        /// 0挂失 1解挂
        /// 必填
        /// </summary>
        public int? type { get; set; }

        /// <summary>
        /// Request_UserLossOrNotLossCard_ReqData
        /// 会员挂失及解挂 参数 初使化
        /// </summary>
        public Request_UserLossOrNotLossCard_ReqData()
        {
            // Both strings start empty and are always sent.
            this.entityCardNo = string.Empty;
            this.passWord = string.Empty;
            // 0 means report loss (挂失), so a request whose type is never set reports the card as
            // lost rather than releasing it.
            this.type = 0;
        }
    }

    #endregion

    #endregion

    #region 公开方法 - 响应
    #region 获取会员卡类型式Plus列表

    /// <summary>
    /// Response_QueryPlusTypeList
    /// 获取会员卡类型式Plus列表 响应
    /// </summary>
    public class Response_QueryPlusTypeList
    {
        /// <summary>
        /// isRenew
        /// </summary>
        public int isRenew { get; set; }
        /// <summary>
        /// plusSetMealPriceList
        /// </summary>
        public List<PlusSetMealPriceListItem> plusSetMealPriceList { get; set; }
        /// <summary>
        /// plusTypeId
        /// </summary>
        public int plusTypeId { get; set; }
        /// <summary>
        /// plusTypename
        /// </summary>
        public string plusTypename { get; set; }
        /// <summary>
        /// recommendType
        /// </summary>
        public int recommendType { get; set; }
    }
    /// <summary>
    /// PlusSetMealPriceListItem
    /// plusSetMealPriceList
    /// </summary>
    public class PlusSetMealPriceListItem
    {
        /// <summary>
        /// benefitsList
        /// </summary>
        public List<GiftsListItem> benefitsList { get; set; }
        /// <summary>
        /// currentPrice
        /// </summary>
        public int currentPrice { get; set; }
        /// <summary>
        /// giftsList
        /// </summary>
        public List<GiftsListItem> giftsList { get; set; }
        /// <summary>
        /// number
        /// </summary>
        public string number { get; set; }
        /// <summary>
        /// originalPrice
        /// </summary>
        public int originalPrice { get; set; }
        /// <summary>
        /// plusPriceSettingId
        /// </summary>
        public int plusPriceSettingId { get; set; }
        /// <summary>
        /// type
        /// </summary>
        public int type { get; set; }
    }
    /// <summary>
    /// GiftsListItem
    /// benefitsList
    /// </summary>
    public class GiftsListItem
    {
        /// <summary>
        /// benefitsLogo
        /// </summary>
        public string benefitsLogo { get; set; }
        /// <summary>
        /// benefitsName
        /// </summary>
        public string benefitsName { get; set; }
        /// <summary>
        /// benefitsType
        /// </summary>
        public int benefitsType { get; set; }
        /// <summary>
        /// discountType
        /// </summary>
        public int discountType { get; set; }
        /// <summary>
        /// freightDiscount
        /// </summary>
        public int freightDiscount { get; set; }
        /// <summary>
        /// value
        /// </summary>
        public decimal value { get; set; }
    }
    #endregion

    #region 获取线上支付流水

    /// <summary>
    /// Response_GetOnlinePaymentFlow
    /// 获取线上支付流水 响应
    /// </summary>
    public class Response_GetOnlinePaymentFlow
    {
        /// <summary>
        /// statDay
        /// </summary>
        public string statDay { get; set; }
        /// <summary>
        /// offlineStoreId
        /// </summary>
        public string offlineStoreId { get; set; }
        /// <summary>
        /// payMoney
        /// </summary>
        public decimal payMoney { get; set; }
        /// <summary>
        /// dayRefundMoney
        /// </summary>
        public decimal dayRefundMoney { get; set; }
        /// <summary>
        /// historyRefundMoney
        /// </summary>
        public decimal historyRefundMoney { get; set; }
        /// <summary>
        /// amount
        /// </summary>
        public decimal amount { get; set; }
    }

    #endregion

    #region 小程序登录

    /// <summary>
    /// Response_ErpMemberVo
    /// 小程序登录
    /// 解释：可以获取直接下单可用于最大的积分、储值余额（储值余额忽略积分不足钱情况）
    /// 会员卡号、折扣，以及用于纸质单可用的积分（这个需要先调用会员积分接口，
    /// 然后用disableIntegral 按规则一算出）
    /// 折扣discount:为公司规则最高享受折扣，没有规则的默认是100
    /// 可用积分disableIntegral：计算为一体积分规则就是（最大可用积分-商品预留积分
    /// ）/积分规则
    /// 最高折扣去折扣的以最高折扣计算，召回特定品类打折和特定商品打折时以原价商品总额扣除
    /// 优惠后的商品实付总额为订单金额计算
    /// 这个对应的接口分别是 订单预算减积分接口及订单预算减储值余额接口，而往日的积分提前
    /// 计算方法是以订单金额计算
    /// type=1：打折其它优惠按0计算（只包含了特定品类、特定商品打折、整单满减）
    /// type=2：打折其它优惠按优惠金额计算
    /// </summary>
    public class Response_ErpMemberVo
    {
        /// <summary>
        /// export
        /// 导出
        /// </summary>
        public bool export { get; set; }
        /// <summary>
        /// message
        /// 信息
        /// </summary>
        public string message { get; set; }
        /// <summary>
        /// results
        /// 数据
        /// </summary>
        public List<Response_ErpMemberVo_Results> results { get; set; }
    }
    /// <summary>
    /// Response_ErpMemberVo_Results
    /// 数据
    /// </summary>
    public class Response_ErpMemberVo_Results
    {
        /// <summary>
        /// actualBalance
        /// 实际可用余额
        /// </summary>
        public int? actualBalance { get; set; }
        /// <summary>
        /// birth
        /// 生日
        /// </summary>
        public DateTime? birth { get; set; }
        /// <summary>
        /// cardNo
        /// 卡号
        /// </summary>
        public string cardNo { get; set; }
        /// <summary>
        /// consumBalance
        /// 消费优惠后的余额
        /// </summary>
        public int? consumBalance { get; set; }
        /// <summary>
        /// currentIntegralB
        /// 积分
        /// </summary>
        public double currentIntegralB { get; set; }
        /// <summary>
        /// discount
        /// 折扣
        /// </summary>
        public int? discount { get; set; }
        /// <summary>
        /// userId
        /// 会员编码
        /// </summary>
        public string userId { get; set; }
        /// <summary>
        /// name
        /// 会员姓名
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// entityCards
        /// 拥有的实体卡片
        /// </summary>
        public List<Response_ErpMemberVo_EntityCardSimpleVo> entityCards { get; set; }
    }
    /// <summary>
    /// Response_ErpMemberVo_EntityCardSimpleVo
    /// 拥有的实体卡片
    /// </summary>
    public class Response_ErpMemberVo_EntityCardSimpleVo
    {
        /// <summary>
        /// entityCardNo
        /// 卡号
        /// </summary>
        public string entityCardNo { get; set; }
    }

    #endregion

    #region 订单预算减积分接口

    /// <summary>
    /// Response_OrderPreReturnIntegral
    /// 订单预算减积分接口 响应
    /// </summary>
    public class Response_OrderPreReturnIntegral
    {
        /// <summary>
        /// busId
        /// 业态序号
        /// </summary>
        public int? busId { get; set; }
        /// <summary>
        /// currentMoney
        /// 当前实际可用储值金额
        /// </summary>
        public int? currentMoney { get; set; }
        /// <summary>
        /// edMoney
        /// 会员实际可用储值金额
        /// </summary>
        public int? edMoney { get; set; }
        /// <summary>
        /// entityCardNo
        /// 卡号
        /// </summary>
        public string entityCardNo { get; set; }
        /// <summary>
        /// giveMoney
        /// 赠送金额
        /// </summary>
        public int? giveMoney { get; set; }
        /// <summary>
        /// integralMoney
        /// 积分可抵扣金额
        /// </summary>
        public int? integralMoney { get; set; }
        /// <summary>
        /// money
        /// 充值本金
        /// </summary>
        public int? money { get; set; }
        /// <summary>
        /// orderId
        /// 指定订单号,可以不传
        /// </summary>
        public string orderId { get; set; }
        /// <summary>
        /// payTime
        /// 支付时间
        /// </summary>
        public DateTime? payTime { get; set; }
        /// <summary>
        /// returnIntegral
        /// 返回本次订单可返回积分
        /// </summary>
        public double? returnIntegral { get; set; }
        /// <summary>
        /// returnMoney
        /// 返回返回本金可抵扣金额
        /// </summary>
        public int? returnMoney { get; set; }
    }

    #endregion

    #region 获取第三方门店信息

    /// <summary>
    /// Response_QueryThirdStoreByStoreId
    /// 获取第三方门店信息 响应
    /// 接口：/allinone/web/api/queryThirdStoreByStoreId
    /// 请求方法：GET
    /// 接口描述：查询门店关联的三方门店信息
    /// 逻辑：使用接口前，先在ERP中完成门店关联
    ///   第三方门店名称和三方门店编码都是在ERP后台门店关联时可以设置获取到
    ///   源码为 EShop-->storeApiCouponService\queryThirdStoreByStoreId
    ///   ((StoreApiCouponService)this.napiCouponService).queryThirdStoreByStoreId
    /// </summary>
    public class Response_QueryThirdStoreByStoreId
    {
        /// <summary>
        /// contacts
        /// 联系人
        /// </summary>
        public string contacts { get; set; }
        /// <summary>
        /// createTime
        /// 创建时间
        /// </summary>
        public DateTime? createTime { get; set; }
        /// <summary>
        /// creatorId
        /// 创建人
        /// </summary>
        public long? creatorId { get; set; }
        /// <summary>
        /// detailAddress
        /// 详细地址
        /// </summary>
        public string detailAddress { get; set; }
        /// <summary>
        /// districtCode
        /// 地区
        /// </summary>
        public string districtCode { get; set; }
        /// <summary>
        /// id
        /// 编号
        /// </summary>
        public long? id { get; set; }
        /// <summary>
        /// merchantId
        /// 商户ID
        /// </summary>
        public long? merchantId { get; set; }
        /// <summary>
        /// mid
        /// 门店品牌号
        /// </summary>
        public string mid { get; set; }
        /// <summary>
        /// modifierId
        /// 修改者
        /// </summary>
        public long? modifierId { get; set; }
        /// <summary>
        /// modifyTime
        /// 最后修改时间
        /// </summary>
        public DateTime? modifyTime { get; set; }
        /// <summary>
        /// name
        /// 门店名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// position
        /// 坐标
        /// </summary>
        public string position { get; set; }
        /// <summary>
        /// remark
        /// 备注
        /// </summary>
        public string remark { get; set; }
        /// <summary>
        /// sid
        /// 门店编号
        /// 销售单中的门店编号
        /// </summary>
        public string sid { get; set; }
        /// <summary>
        /// status
        /// 状态
        /// </summary>
        public int? status { get; set; }
        /// <summary>
        /// storeRelateId
        /// 门店关联配置表主键ID Id
        /// 可用这个编号来更新，这个编号唯一确定了一个绑定关系
        /// </summary>
        public long? storeRelateId { get; set; }
        /// <summary>
        /// telephone
        /// 联系电话
        /// </summary>
        public string telephone { get; set; }
        /// <summary>
        /// thirdStoreId
        /// 三方门店主键ID：用来更新Id
        /// 这个属性有点特殊，
        /// 它其实映射的是实体StoreRelateEntity中ForeignId
        /// </summary>
        public long? thirdStoreId { get; set; }
        /// <summary>
        /// thirdStoreName
        /// 三方门店名称：或称其它门店名称作用：查询当前线下门店，与线上线下三方门店绑定关系
        /// 这个属性有点特殊，
        /// 它其实映射的是实体StoreRelateEntity中ForeignName
        /// </summary>
        public string thirdStoreName { get; set; }
        /// <summary>
        /// thirdStoreSid
        /// 三方门店编码
        /// 这个属性有点特殊，
        /// 它其实映射的是实体StoreRelateEntity中ForeignSId 
        /// </summary>
        public string thirdStoreSid { get; set; }

        /// <summary>
        /// Response_QueryThirdStoreByStoreId
        /// 获取第三方门店信息 响应 初使化
        /// </summary>
        public Response_QueryThirdStoreByStoreId()
        {
            // When a response omits these three fields, they keep these defaults after
            // deserialization. An empty name or sid, or an id of 0, can therefore mean the field
            // was missing.
            this.thirdStoreSid = string.Empty;
            this.thirdStoreName = string.Empty;
            this.thirdStoreId = 0;
        }
    }

    #endregion

    #region 提交线上商城售后单

    /// <summary>
    /// Response_UploadRefundOrder
    /// 提交线上商城售后单 响应
    /// 4.3.0调用删除该接口
    /// </summary>
    public class Response_UploadRefundOrder
    {
        /// <summary>
        /// curIntegral
        /// ,
        /// </summary>
        public double? curIntegral { get; set; }
        /// <summary>
        /// returnIntegral
        /// ,
        /// </summary>
        public double? returnIntegral { get; set; }
    }

    #endregion

    #region 提交线上商城订单

    /// <summary>
    /// Response_UploadOrder
    /// 提交线上商城订单 响应
    /// {"code":1,"data":{"integral":46.8,"totalIntegral":0},"msg":"添加消费订单成功:227889","success":true}
    /// </summary>
    public class Response_UploadOrder
    {
        /// <summary>
        /// integral
        /// 会员储值支付后，积分支付分摊后的应返回的积分，
        /// 如果存在积分支付积分值，会在支付后返对应积分值
        /// </summary>
        public double? integral { get; set; }
        /// <summary>
        /// totalIntegral
        /// 会员储值支付后，积分分摊之前应返回的积分
        /// </summary>
        public double? totalIntegral { get; set; }
        /// <summary>
        /// deservedIntegral
        /// 本次订单折扣后实收金额/每xx元积分基数（keyParam参数配置页的"现金消费折换百分比(%)"的值）
        /// </summary>
        public double? deservedIntegral { get; set; }
        /// <summary>
        /// overIntegralLimit
        /// 实际应返积分达到每订单返积分限制时，溢出丢弃的积分
        /// </summary>
        public double? overIntegralLimit { get; set; }
    }

    #endregion

    #region 获取会员可用优惠券

    /// <summary>
    /// Response_ListCanUseCoupon
    /// 获取会员可用优惠券 响应
    /// </summary>
    public class Response_ListCanUseCoupon
    {
        /// <summary>
        /// couponDeductionMoney
        /// </summary>
        public int? couponDeductionMoney { get; set; }
        /// <summary>
        /// couponId
        /// </summary>
        public int? couponId { get; set; }
        /// <summary>
        /// couponName
        /// </summary>
        public string couponName { get; set; }
        /// <summary>
        /// couponType
        /// </summary>
        public int? couponType { get; set; }
        /// <summary>
        /// couponUserId
        /// </summary>
        public int? couponUserId { get; set; }
        /// <summary>
        /// discount
        /// </summary>
        public int? discount { get; set; }
        /// <summary>
        /// endTime
        /// </summary>
        public DateTime endTime { get; set; }
        /// <summary>
        /// lessCustomer
        /// </summary>
        public int? lessCustomer { get; set; }
        /// <summary>
        /// preSharing
        /// </summary>
        public int? preSharing { get; set; }
        /// <summary>
        /// shopAdminId
        /// </summary>
        public long? shopAdminId { get; set; }
        /// <summary>
        /// startTime
        /// </summary>
        public string startTime { get; set; }
        /// <summary>
        /// usableEndTime
        /// </summary>
        public DateTime usableEndTime { get; set; }
        /// <summary>
        /// usableStartTime
        /// </summary>
        public DateTime usableStartTime { get; set; }
        /// <summary>
        /// useScope
        /// </summary>
        public int? useScope { get; set; }
    }

    #endregion

    #region 获取会员优惠券列

    /// <summary>
    /// Response_QueryCoupon
    /// 获取会员优惠券列 响应
    /// </summary>
    public class Response_QueryCoupon
    {
        /// <summary>
        /// buyingDate
        /// </summary>
        public DateTime? buyingDate { get; set; }
        /// <summary>
        /// cardNumber
        /// </summary>
        public string cardNumber { get; set; }
        /// <summary>
        /// couponAllCode
        /// </summary>
        public string couponAllCode { get; set; }
        /// <summary>
        /// couponCode
        /// </summary>
        public string couponCode { get; set; }
        /// <summary>
        /// couponDesc
        /// </summary>
        public string couponDesc { get; set; }
        /// <summary>
        /// couponDiscountPrice
        /// </summary>
        public double? couponDiscountPrice { get; set; }
        /// <summary>
        /// couponName
        /// </summary>
        public string couponName { get; set; }
        /// <summary>
        /// couponNum
        /// </summary>
        public int? couponNum { get; set; }
        /// <summary>
        /// couponPrice
        /// </summary>
        public double? couponPrice { get; set; }
        /// <summary>
        /// couponState
        /// </summary>
        public int? couponState { get; set; }
        /// <summary>
        /// couponType
        /// </summary>
        public int? couponType { get; set; }
        /// <summary>
        /// createDate
        /// </summary>
        public DateTime? createDate { get; set; }
        /// <summary>
        /// exchangeSource
        /// </summary>
        public int? exchangeSource { get; set; }
        /// <summary>
        /// usableStartTime
        /// </summary>
        public DateTime? usableStartTime { get; set; }
        /// <summary>
        /// expireDate
        /// </summary>
        public DateTime? expireDate { get; set; }
        /// <summary>
        /// goodsCode
        /// </summary>
        public string goodsCode { get; set; }
        /// <summary>
        /// goodsName
        /// </summary>
        public string goodsName { get; set; }
        /// <summary>
        /// goodsUpc
        /// </summary>
        public string goodsUpc { get; set; }
        /// <summary>
        /// payType
        /// </summary>
        public string payType { get; set; }
        /// <summary>
        /// stockQty
        /// </summary>
        public double? stockQty { get; set; }
        /// <summary>
        /// storeId
        /// </summary>
        public long? storeId { get; set; }
        /// <summary>
        /// userId
        /// </summary>
        public long? userId { get; set; }
        /// <summary>
        /// usingDate
        /// </summary>
        public DateTime? usingDate { get; set; }
        /// <summary>
        /// worker
        /// </summary>
        public long? worker { get; set; }

        /// <summary>
        /// Response_QueryCoupon
        /// 获取会员优惠券列 响应 初使化
        /// </summary>
        public Response_QueryCoupon()
        {
            // Only these members get defaults. buyingDate, createDate, usableStartTime, expireDate
            // and usingDate stay null when the service omits them.
            this.cardNumber = string.Empty;
            this.couponAllCode = string.Empty;
            this.couponCode = string.Empty;
            this.couponDesc = string.Empty;
            // Numeric defaults are 0, so a response without a price or count still reads as 0
            // rather than null. The two cases cannot be told apart afterwards.
            this.couponDiscountPrice = 0;
            this.couponName = string.Empty;
            this.couponNum = 0;
            this.couponPrice = 0;
            this.couponState = 0;
            this.couponType = 0;
            this.exchangeSource = 0;
            this.goodsCode = string.Empty;
            this.goodsName = string.Empty;
            this.goodsUpc = string.Empty;
            this.payType = string.Empty;
            this.stockQty = 0;
            this.storeId = 0;
            this.userId = 0;
            this.worker = 0;
        }
    }

    #endregion

    #region 优惠券使用

    /// <summary>
    /// Response_Consume
    /// 优惠券使用 响应
    /// 调用优惠券统一内部处理逻辑 WebApi->consume方法
    /// </summary>
    public class Response_Consume
    {
        /// <summary>
        /// buyingDate
        /// </summary>
        public DateTime? buyingDate { get; set; }
        /// <summary>
        /// cardNumber
        /// </summary>
        public string cardNumber { get; set; }
        /// <summary>
        /// couponAllCode
        /// </summary>
        public string couponAllCode { get; set; }
        /// <summary>
        /// couponCode
        /// </summary>
        public string couponCode { get; set; }
        /// <summary>
        /// couponDesc
        /// </summary>
        public string couponDesc { get; set; }
        /// <summary>
        /// couponDiscountPrice
        /// </summary>
        public double? couponDiscountPrice { get; set; }
        /// <summary>
        /// couponName
        /// </summary>
        public string couponName { get; set; }
        /// <summary>
        /// couponNum
        /// </summary>
        public int? couponNum { get; set; }
        /// <summary>
        /// couponPrice
        /// </summary>
        public double? couponPrice { get; set; }
        /// <summary>
        /// couponState
        /// </summary>
        public int? couponState { get; set; }
        /// <summary>
        /// couponType
        /// </summary>
        public int? couponType { get; set; }
        /// <summary>
        /// createDate
        /// </summary>
        public DateTime? createDate { get; set; }
        /// <summary>
        /// exchangeSource
        /// </summary>
        public int? exchangeSource { get; set; }
        /// <summary>
        /// expireDate
        /// </summary>
        public DateTime? expireDate { get; set; }
        /// <summary>
        /// goodsCode
        /// </summary>
        public string goodsCode { get; set; }
        /// <summary>
        /// goodsName
        /// </summary>
        public string goodsName { get; set; }
        /// <summary>
        /// goodsUpc
        /// </summary>
        public string goodsUpc { get; set; }
        /// <summary>
        /// payType
        /// </summary>
        public string payType { get; set; }
        /// <summary>
        /// stockQty
        /// </summary>
        public double? stockQty { get; set; }
        /// <summary>
        /// storeId
        /// </summary>
        public long? storeId { get; set; }
        /// <summary>
        /// userId
        /// </summary>
        public long? userId { get; set; }
        /// <summary>
        /// usingDate
        /// </summary>
        public DateTime? usingDate { get; set; }
        /// <summary>
        /// worker
        /// </summary>
        public long? worker { get; set; }

        /// <summary>
        /// Response_Consume
        /// 优惠券使用 响应 初使化
        /// </summary>
        public Response_Consume()
        {
            // Same defaults as Response_QueryCoupon: absent strings read as "" and absent numbers
            // as 0, while the date members stay null.
            this.cardNumber = string.Empty;
            this.couponAllCode = string.Empty;
            this.couponCode = string.Empty;
            this.couponDesc = string.Empty;
            this.couponDiscountPrice = 0;
            this.couponName = string.Empty;
            this.couponNum = 0;
            this.couponPrice = 0;
            this.couponState = 0;
            this.couponType = 0;
            this.exchangeSource = 0;
            this.goodsCode = string.Empty;
            this.goodsName = string.Empty;
            this.goodsUpc = string.Empty;
            this.payType = string.Empty;
            this.stockQty = 0;
            this.storeId = 0;
            this.userId = 0;
            this.worker = 0;
        }
    }

    #endregion

    #region 订单预算减储值余额接口

    /// <summary>
    /// Response_OrderReturnMoney
    /// 订单预算减储值余额接口
    /// </summary>
    public class Response_OrderReturnMoney
    {
        /// <summary>
        /// busId
        /// 业态序号
        /// </summary>
        public int busId { get; set; }
        /// <summary>
        /// currentMoney
        /// 当前实际可用储值金额
        /// </summary>
        public int currentMoney { get; set; }
        /// <summary>
        /// edMoney
        /// 会员实际可用储值金额
        /// </summary>
        public int edMoney { get; set; }
        /// <summary>
        /// entityCardNo
        /// 卡号
        /// </summary>
        public string entityCardNo { get; set; }
        /// <summary>
        /// giveMoney
        /// 赠送金额
        /// </summary>
        public int giveMoney { get; set; }
        /// <summary>
        /// integralMoney
        /// 积分可抵扣金额
        /// </summary>
        public int integralMoney { get; set; }
        /// <summary>
        /// money
        /// 充值本金
        /// </summary>
        public int money { get; set; }
        /// <summary>
        /// orderId
        /// 指定订单号,可以不传
        /// </summary>
        public string orderId { get; set; }
        /// <summary>
        /// payTime
        /// 支付时间
        /// </summary>
        public DateTime payTime { get; set; }
        /// <summary>
        /// returnIntegral
        /// 返回本次订单可返回积分
        /// </summary>
        public double returnIntegral { get; set; }
        /// <summary>
        /// returnMoney
        /// 返回返回本金可抵扣金额
        /// </summary>
        public int? returnMoney { get; set; }
    }

    #endregion

    #region 订单预返积分接口

    /// <summary>
    /// Response_OrderPreReturnMoney
    /// 订单预返积分接口
    /// </summary>
    public class Response_OrderPreReturnMoney
    {
        /// <summary>
        /// busId
        /// 业态序号
        /// </summary>
        public int? busId { get; set; }
        /// <summary>
        /// currentMoney
        /// 当前实际可用储值金额
        /// </summary>
        public int? currentMoney { get; set; }
        /// <summary>
        /// edMoney
        /// 会员实际可用储值金额
        /// </summary>
        public int? edMoney { get; set; }
        /// <summary>
        /// entityCardNo
        /// 卡号
        /// </summary>
        public string entityCardNo { get; set; }
        /// <summary>
        /// giveMoney
        /// 赠送金额
        /// </summary>
        public int? giveMoney { get; set; }
        /// <summary>
        /// integralMoney
        /// 积分可抵扣金额
        /// </summary>
        public int? integralMoney { get; set; }
        /// <summary>
        /// money
        /// 充值本金
        /// </summary>
        public int? money { get; set; }
        /// <summary>
        /// orderId
        /// 指定订单号,可以不传
        /// </summary>
        public string orderId { get; set; }
        /// <summary>
        /// payTime
        /// 支付时间
        /// </summary>
        public DateTime? payTime { get; set; }
        /// <summary>
        /// returnIntegral
        /// 返回本次订单可返回积分
        /// </summary>
        public double? returnIntegral { get; set; }
        /// <summary>
        /// returnMoney
        /// 返回返回本金可抵扣金额
        /// </summary>
        public int? returnMoney { get; set; }
    }

    #endregion

    #region 消费规则计算

    /// <summary>
    /// Response_ConsumeCoupon
    /// 消费规则计算 响应
    /// </summary>
    public class Response_ConsumeCoupon
    {
        /// <summary>
        /// enableAutoAddStore
        /// 状态为3时是,是否是纸质单,否则非纸质单，非纸质单螣螣珈珈无法赠送
        /// </summary>
        public int? enableAutoAddStore { get; set; }
        /// <summary>
        /// shopAdminId
        /// 租户ID
        /// </summary>
        public string shopAdminId { get; set; }
        /// <summary>
        /// shopId
        /// 门店ID
        /// </summary>
        public string shopId { get; set; }
        /// <summary>
        /// status
        /// 状态
        /// 0：会员卡号不存在，
        /// 1：会员积分不足鱼会员储值卡储值余额，充值后重新订单计算
        /// 2：订单减积分或储值成功进行下一个订单计算
        /// 3：计算成功，用积分兑礼,积分要先发券再计算才是结果
        /// -1：密码不正确令牌过期
        /// -2：没有记录用于计算
        /// </summary>
        public int? status { get; set; }
        /// <summary>
        /// coupon
        /// </summary>
        public List<Response_ConsumeCoupon_Coupon> coupon { get; set; }
        /// <summary>
        /// goodsDetails
        /// </summary>
        public List<Response_ConsumeCoupon_GoodsDetails> goodsDetails { get; set; }
    }
    /// <summary>
    /// Response_ConsumeCoupon_Coupon
    /// coupon
    /// </summary>
    public class Response_ConsumeCoupon_Coupon
    {
        /// <summary>
        /// couponDeductionMoney
        /// </summary>
        public int? couponDeductionMoney { get; set; }
        /// <summary>
        ///  couponId
        /// 优惠券ID，如果有records返回就传
        /// </summary>
        public int? couponId { get; set; }
        /// <summary>
        /// couponName
        /// </summary>
        public string couponName { get; set; }
        /// <summary>
        ///  couponType
        ///  优惠券类型 1:打折 2指定商品满减 3老会员充值2000赠送优惠券 4满赠 5序列码使用优惠券 6微信公众号点击领取优惠券 7现金券 8便利贴优惠券
        /// </summary>
        public int? couponType { get; set; }
        /// <summary>
        ///couponUserId
        /// 使用礼品券扣除用户ID，如果有records返回就传
        /// </summary>
        public int? couponUserId { get; set; }
        /// <summary>
        /// discount
        /// </summary>
        public string discount { get; set; }
        /// <summary>
        /// lessCustomer
        /// 会员总优惠借订单总优惠券金额<goodsDetails的couponDeductionMoney总优惠金额
        /// 则过滤不可用借扣券，如果订单优惠券不填写这默认根据会员总优惠券金额计总优惠金额
        /// </summary>
        public long? lessCustomer { get; set; }
        /// <summary>
        /// usableEndTime
        /// </summary>
        public DateTime? usableEndTime { get; set; }
        /// <summary>
        /// usableStartTime
        /// </summary>
        public DateTime? usableStartTime { get; set; }
        /// <summary>
        /// useScope
        /// 0.不限 1.商品 2.栏目 3.会员等级 4.先下单后选择优惠券 5.微商城后台选择优惠券
        /// </summary>
        public int? useScope { get; set; }
    }
    /// <summary>
    /// Response_ConsumeCoupon_GoodsDetails
    /// goodsDetails
    /// </summary>
    public class Response_ConsumeCoupon_GoodsDetails
    {
        /// <summary>
        /// lineNumber
        /// </summary>
        public int? lineNumber { get; set; }
        /// <summary>
        /// quantity
        /// </summary>
        public float? quantity { get; set; }
        /// <summary>
        /// upc
        /// </summary>
        public string upc { get; set; }
        /// <summary>
        /// salePrice
        /// </summary>
        public int? salePrice { get; set; }
        /// <summary>
        /// couponDeductionMoney
        /// 循环单品用券后的订单结算的后的对应商品金额
        /// </summary>
        public int? couponDeductionMoney { get; set; }
        /// <summary>
        /// couponId
        /// 优惠券ID，如果有coupon返回就传
        /// </summary>
        public int? couponId { get; set; }
        /// <summary>
        /// couponUserId
        /// 使用礼品券扣除用户ID，如果有coupon返回就传
        /// </summary>
        public int? couponUserId { get; set; }
    }

    #endregion

    #region 会员卡类型

    /// <summary>
    /// Response_QueryCardGradeIdName
    /// 会员卡类型
    /// 会员等级
    /// 会员等级关系到会员的折扣、积分和储值余额以及消费优惠等重要属性
    /// 会员等级新建的时候关系到你整个会员卡最低开卡门槛，
    /// 比如你选择开通会员时充值1000才是开通会员，你就需要把会员等级建成1000
    /// 以上才能让会员充值开卡礼系统自动创建进去
    /// 目前展商会员卡等级为一个等级，原则上1个微商城租户对应一个等级，如果是
    /// 异商系统，可能存在多个会员等级
    /// </summary>
    public class Response_QueryCardGradeIdName
    {
        /// <summary>
        /// cardNum
        /// 总发卡量
        /// </summary>
        public int? cardNum { get; set; }
        /// <summary>
        /// createTime
        /// 创建时间
        /// </summary>
        public DateTime? createTime { get; set; }
        /// <summary>
        /// creatorId
        /// 创建人ID
        /// </summary>
        public string creatorId { get; set; }
        /// <summary>
        /// creatorName
        /// 创建人
        /// </summary>
        public string creatorName { get; set; }
        /// <summary>
        /// gradeName
        /// 会员等级名称
        /// </summary>
        public string gradeName { get; set; }
        /// <summary>
        /// id
        /// 会员等级ID
        /// </summary>
        public int? id { get; set; }
        /// <summary>
        /// shopAdminId
        /// 租户ID
        /// </summary>
        public string shopAdminId { get; set; }
        /// <summary>
        /// status
        /// 状态1:启用 0:终止
        /// </summary>
        public int? status { get; set; }
        /// <summary>
        /// storeIds
        /// 门店Ids
        /// </summary>
        public string storeIds { get; set; }
        /// <summary>
        /// storeNames
        /// 门店Ids
        /// </summary>
        public string storeNames { get; set; }
        /// <summary>
        /// storeNum
        /// 关联门店数量
        /// </summary>
        public int? storeNum { get; set; }
        /// <summary>
        /// updateId
        /// 修改人ID
        /// </summary>
        public string updateId { get; set; }
        /// <summary>
        /// updateName
        /// 修改人
        /// </summary>
        public string updateName { get; set; }
        /// <summary>
        /// updateTime
        /// 修改时间
        /// </summary>
        public DateTime? updateTime { get; set; }
    }

    #endregion

    #region 积分兑礼消耗列表

    /// <summary>
    /// Response_QueryExchangeList
    /// 积分兑礼消耗列表 响应
    /// </summary>
    public class Response_QueryExchangeList
    {
        /// <summary>
        /// message
        /// 消息提示
        /// </summary>
        public string message { get; set; }
        /// <summary>
        /// orders
        /// </summary>
        public Response_QueryExchangeList_Orders orders { get; set; }
        /// <summary>
        /// page
        /// </summary>
        public int page { get; set; }
        /// <summary>
        /// params
        /// </summary>
        public Response_QueryExchangeList_Params @params { get; set; }
        /// <summary>
        /// results
        /// 结果集
        /// </summary>
        public List<Response_QueryExchangeList_ResultsItem> results { get; set; }
        /// <summary>
        /// rows
        /// 每页记录数
        /// </summary>
        public int rows { get; set; }
        /// <summary>
        /// success
        /// 标识
        /// </summary>
        public bool success { get; set; }
        /// <summary>
        /// totalPage
        /// 总页数
        /// </summary>
        public int totalPage { get; set; }
        /// <summary>
        /// totalRecord
        /// 总记录数
        /// </summary>
        public int totalRecord { get; set; }
        /// <summary>
        /// url
        /// </summary>
        public string url { get; set; }

        /// <summary>
        /// Response_QueryExchangeList
        /// 积分兑礼消耗列表 响应 初使化
        /// </summary>
        public Response_QueryExchangeList()
        {
            // Every member starts non-null, so code reading a response can use results, orders and
            // params without null checks, even if the service omits them.
            this.message = string.Empty;
            // Response_QueryExchangeList_Orders and Response_QueryExchangeList_Params declare no
            // members, so whatever the service sends under orders or params is dropped during
            // deserialization.
            this.orders = new Response_QueryExchangeList_Orders();
            this.page = 0;
            this.@params = new Response_QueryExchangeList_Params();
            this.results = new List<Response_QueryExchangeList_ResultsItem>();
            this.rows = 0;
            // success starts false, so a response without a success field reads as a failure.
            this.success = false;
            this.totalPage = 0;
            this.totalRecord = 0;
            this.url = string.Empty;
        }
    }
    /// <summary>
    /// Response_QueryExchangeList_Orders
    /// orders
    /// </summary>
    public class Response_QueryExchangeList_Orders
    {
        /// <summary>
        /// Response_QueryExchangeList_Orders
        /// orders 初使化
        /// </summary>
        public Response_QueryExchangeList_Orders()
        {

        }
    }
    /// <summary>
    /// Response_QueryExchangeList_Params
    /// params
    /// </summary>
    public class Response_QueryExchangeList_Params
    {
        /// <summary>
        /// Response_QueryExchangeList_Params
        /// params 初使化
        /// </summary>
        public Response_QueryExchangeList_Params()
        {

        }
    }
    /// <summary>
    /// Response_QueryExchangeList_ResultsItem
    /// results
    /// </summary>
    public class Response_QueryExchangeList_ResultsItem
    {
        /// <summary>
        /// activeStatus
        /// 实物商品状态（1上架，0下架）
        /// </summary>
        public int activeStatus { get; set; }
        /// <summary>
        /// expire
        /// 过期时间
        /// </summary>
        public DateTime expire { get; set; }
        /// <summary>
        /// getMaxNumber
        /// </summary>
        public int getMaxNumber { get; set; }

        /// <summary>
        /// goodsUpc
        /// UPC
        /// </summary>
        public string goodsUpc { get; set; }

        /// <summary>
        /// id
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// integrationNumber
        /// 兑换积分
        /// </summary>
        public int integrationNumber { get; set; }
        /// <summary>
        /// lessNumber
        /// 兑换库存量
        /// </summary>
        public int lessNumber { get; set; }
        /// <summary>
        /// name
        /// 兑换物品名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// productCode
        /// 实物商品编码
        /// </summary>
        public string productCode { get; set; }
        /// <summary>
        /// type
        /// 兑换物品类型（0：实物兑换，1：优惠劵兑换）
        /// </summary>
        public int type { get; set; }
        /// <summary>
        /// userExchangeCount
        /// 本次兑换个数
        /// </summary>
        public int userExchangeCount { get; set; }

        /// <summary>
        /// Response_QueryExchangeList_ResultsItem
        /// results 初使化
        /// </summary>
        public Response_QueryExchangeList_ResultsItem()
        {
            // expire is a non-nullable DateTime with no default, so it stays DateTime.MinValue
            // when the service leaves it out.
            this.activeStatus = 0;
            this.getMaxNumber = 0;
            this.goodsUpc = string.Empty;
            this.id = 0;
            this.integrationNumber = 0;
            this.lessNumber = 0;
            this.name = string.Empty;
            this.productCode = string.Empty;
            this.type = 0;
            this.userExchangeCount = 0;
        }
    }

    #endregion

    #region 获取门店导购列表

    /// <summary>
    /// Response_QueryStoreClerkList
    /// 获取门店导购列表 响应
    /// </summary>
    public class Response_QueryStoreClerkList
    {
        /// <summary>
        /// id gets no default and stays null when the service omits it; only name is given "".
        /// </summary>
        public string id { get; set; }
        public string name { get; set; }

        /// <summary>
        /// Response_QueryStoreClerkList
        /// 获取门店导购列表 响应 初使化
        /// </summary>
        public Response_QueryStoreClerkList()
        {
            this.name = string.Empty;
        }
    }

    #endregion

    #region 获取会员等级列表

    /// <summary>
    /// Response_SyncMemberGrade
    /// 获取会员等级列表 响应
    /// </summary>
    public class Response_SyncMemberGrade
    {
        /// <summary>
        /// discount
        /// 会员折扣
        /// </summary>
        public int? discount { get; set; }
        /// <summary>
        /// id
        /// 等级
        /// </summary>
        public int? id { get; set; }
        /// <summary>
        /// isGiveScore
        /// 是否获得积分
        /// </summary>
        public int? isGiveScore { get; set; }
        /// <summary>
        /// name
        /// 等级名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// preferentialType
        /// 优惠方式0：折扣 1：安全价
        /// </summary>
        public int? preferentialType { get; set; }

        /// <summary>
        /// Response_SyncMemberGrade
        /// 获取会员等级列表 响应 初使化
        /// </summary>
        public Response_SyncMemberGrade()
        {
            // All fields start at 0 or "". A grade with discount 0 may therefore mean the field
            // was absent rather than a real zero discount.
            this.discount = 0;
            this.id = 0;
            this.name = string.Empty;
            this.isGiveScore = 0;
            this.preferentialType = 0;
        }
    }

    #endregion

    #region 会员新增

    // 重要提示：会员新增，建议优先调用会员新增扩展接口 /AddMemberByApiExt
    /// <summary>
    /// Response_AddMember
    /// 会员新增 响应
    /// 重要提示：会员新增，建议优先调用会员新增扩展接口 /AddMemberByApiExt
    /// </summary>
    public class Response_AddMember
    {
        /// <summary>
        /// gradeId
        /// 会员等级ID
        /// </summary>
        public int? gradeId { get; set; }
        /// <summary>
        /// openCardPayMoney
        /// 赠送的充值金额（开卡赠送金额，单位为分）
        /// </summary>
        public int? openCardPayMoney { get; set; }
        /// <summary>
        /// orderId
        /// 赠送会员订单ID
        /// </summary>
        public string orderId { get; set; }
        /// <summary>
        /// userId
        /// 会员编号
        /// </summary>
        public string userId { get; set; }

        /// <summary>
        /// Response_AddMember
        /// 会员新增 响应 初使化
        /// </summary>
        public Response_AddMember()
        {
            // userId is not defaulted and stays null unless the service returns it.
            // openCardPayMoney is in fen, so 5000 means 50.00 yuan.
            this.gradeId = 0;
            this.openCardPayMoney = 0;
            this.orderId = string.Empty;
        }
    }

    #endregion
    #endregion
}
#endregion
