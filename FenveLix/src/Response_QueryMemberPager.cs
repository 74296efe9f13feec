/*
 * Models one page of in-store member search results. The top-level class carries paging counters
 * and a list of member items. Each member item can hold its own list of entity cards and an
 * optional plus-membership block, which lists benefit settings in turn. Constructors give most
 * strings and numbers empty or zero defaults, but the plus-membership classes have no
 * constructors, so their strings and lists start null.
 */
using System.Collections.Generic;

namespace FenveLix
{
    public class Response_QueryMemberPager
    {
        public string message { get; set; }
        public Response_QueryMemberPager_Orders orders { get; set; }
        public int? page { get; set; }
        public Response_QueryMemberPager_Params @params { get; set; }
        public List<Response_QueryMemberPager_ResultsItem> results { get; set; }
        public int? rows { get; set; }
        /// <summary>
        /// success is a bool defaulting to false, so a new object reports failure until it is set.
        /// </summary>
        public bool success { get; set; }
        public int? totalPage { get; set; }
        public int? totalRecord { get; set; }
        public string url { get; set; }

        public Response_QueryMemberPager()
        {
            message = string.Empty;
            orders = new Response_QueryMemberPager_Orders();
            page = 0;
            @params = new Response_QueryMemberPager_Params();
            results = new List<Response_QueryMemberPager_ResultsItem>();
            rows = 0;
            success = false;
            totalPage = 0;
            totalRecord = 0;
            url = string.Empty;
        }
    }

    /// <summary>
    /// 门店内会员搜索请求参数
    /// </summary>
    public class Response_QueryMemberPager_Params
    {
        /// <summary>
        /// Every filter value is a string, including ids and amounts.
        /// </summary>
        public string gradeId { get; set; }
        public string times { get; set; }
        public string userSerNumberExt { get; set; }
        public string userSerNumber { get; set; }
        public string cardId { get; set; }
        public string cardChangeTag { get; set; }
        public string shopAdminId { get; set; }
        public string clerkId { get; set; }
        public string source { get; set; }
        public string storeId { get; set; }
        public string cardChangeDefaultMoney { get; set; }

        /// <summary>
        /// cardId, shopAdminId, clerkId and storeId are not set here and stay null.
        /// </summary>
        public Response_QueryMemberPager_Params()
        {
            gradeId = string.Empty;
            times = string.Empty;
            userSerNumberExt = string.Empty;
            userSerNumber = string.Empty;
            cardChangeTag = string.Empty;
            source = string.Empty;
            cardChangeDefaultMoney = string.Empty;
        }
    }

    /// <summary>
    /// Unlike most other items, its numbers are non-nullable ints, so an absent value cannot be
    /// told apart from 0.
    /// </summary>
    public class Response_QueryMemberPager_EntityCardsItem
    {
        public int cardChangeDefaultMoney { get; set; }
        public int cardChangeTag { get; set; }
        public string entityCardNo { get; set; }
        public string erpSecEntityCardNo { get; set; }
        public int status { get; set; }

        public Response_QueryMemberPager_EntityCardsItem()
        {
            cardChangeDefaultMoney = 0;
            cardChangeTag = 0;
            entityCardNo = string.Empty;
            erpSecEntityCardNo = string.Empty;
            status = 0;
        }
    }

    /// <summary>
    /// Has no properties.
    /// </summary>
    public class Response_QueryMemberPager_Orders
    {
        public Response_QueryMemberPager_Orders()
        {

        }
    }

    public class Response_QueryMemberPager_ResultsItem
    {
        public int? actualBalance { get; set; }
        /// <summary>
        /// These dates are nullable DateTime and stay null on a new item, while regTime holds its
        /// time as a string.
        /// </summary>
        public System.DateTime? birth { get; set; }
        public string cardNo { get; set; }
        public int? consumBalance { get; set; }
        public double currentIntegralB { get; set; }
        public int? discount { get; set; }
        public List<Response_QueryMemberPager_EntityCardsItem> entityCards { get; set; }
        public string erpCode { get; set; }
        public System.DateTime? expireTime { get; set; }
        public System.DateTime? firstConsumTime { get; set; }
        public int? giveElectronRechargeBalance { get; set; }
        public int? giveRechargeBalance { get; set; }
        public int? gradeId { get; set; }
        public string gradeName { get; set; }
        public int? isPwd { get; set; }
        public int? isRenew { get; set; }
        public string name { get; set; }
        public System.DateTime? nearConsumTime { get; set; }
        public string photo { get; set; }
        public int? preferentialType { get; set; }
        public int? rechargeBalance { get; set; }
        public string recognizedNumber { get; set; }
        public int? recognizedType { get; set; }
        public string source { get; set; }
        public int? status { get; set; }
        public string storeId { get; set; }
        public string storeName { get; set; }
        public string tel { get; set; }
        public System.DateTime? time { get; set; }
        public int? totalActualBalance { get; set; }
        public int? totalBalance { get; set; }
        public int? totalConsumTimes { get; set; }
        public string userId { get; set; }
        public string regTime { get; set; }
        public int? isMiniProgram { get; set; }
        public int? plusMemberFlag { get; set; }
        /// <summary>
        /// plusMemberRespVo, storeId, isMiniProgram and plusMemberFlag get no default, so check for
        /// null before reading them.
        /// </summary>
        public PlusMemberRespVo plusMemberRespVo { get; set; }
        public Response_QueryMemberPager_ResultsItem()
        {
            actualBalance = 0;
            cardNo = string.Empty;
            consumBalance = 0;
            currentIntegralB = 0.0;
            discount = 0;
            // Starts as an empty list, so a member with no cards can be iterated directly.
            entityCards = new List<Response_QueryMemberPager_EntityCardsItem>();
            erpCode = string.Empty;
            giveElectronRechargeBalance = 0;
            giveRechargeBalance = 0;
            gradeId = 0;
            gradeName = string.Empty;
            isPwd = 0;
            isRenew = 0;
            name = string.Empty;
            photo = string.Empty;
            preferentialType = 0;
            rechargeBalance = 0;
            recognizedNumber = string.Empty;
            recognizedType = 0;
            source = string.Empty;
            status = 0;
            storeName = string.Empty;
            tel = string.Empty;
            totalActualBalance = 0;
            totalBalance = 0;
            totalConsumTimes = 0;
            // Setting "" is the same as the string.Empty used for the other strings.
            userId = "";
            regTime = string.Empty;
        }
    }
    /// <summary>
    /// Has no constructor: ints start at 0, DateTimes at DateTime.MinValue, and the strings and
    /// benefit list at null.
    /// </summary>
    public class PlusMemberRespVo
    {
        public string shopId { get; set; }
        public string shopAdminId { get; set; }
        public int enableAutoAddStore { get; set; }
        /// <summary>
        /// userId is an int here but a string on the member item that holds this object.
        /// </summary>
        public int  userId { get; set; }
        public int  plusMemberFlag { get; set; }
        public int freeDeliveryCount { get; set; }
        public int freeDeliveryCountCfg { get; set; }
        public int openFreeDelivery { get; set; }

        public int isShowEntrance { get; set; }


        /// <summary>
        /// Null until assigned, so check it before iterating.
        /// </summary>
        public List<PlusBenefitsSettingVoList> plusBenefitsSettingVoList { get; set; }

        public string  plusTypeNumber { get; set; }

        public string  plusTypeName { get; set; }

        public System.DateTime applyTime { get; set; }
        public System.DateTime expiredTime { get; set; }
        public string plusGradeName { get; set; }
        public int plusBuyTag { get; set; }
        public int freeDeliveryRate { get; set; }
        public int status { get; set; }
        public int  isDiscountChecked { get; set; }
        public int  isFreightDiscountChecked { get; set; }
        public int isMultipleIntegralChecked { get; set; }
        public int  discountType { get; set; }
        public int  snapshotId { get; set; }
        public int   groupValueStatus { get; set; }
    }

    /// <summary>
    /// Despite the List in its name, each instance is one benefit setting; the
    /// plusBenefitsSettingVoList property holds the list of them.
    /// </summary>
    public  class PlusBenefitsSettingVoList
    {
        public int id  { get; set; }
        public int shopAdminId { get; set; }
        public string name { get; set; }
        public string logo { get; set; }
        public int discountType { get; set; }
        public string levelType { get; set; }
        public string description { get; set; }

        public int discount { get; set; }

        public int  benefitsTypes { get; set; }

        public string benefitsTypesName { get; set; }
        public string sn { get; set; }
        /// <summary>
        /// status is a string here, unlike the int status used elsewhere.
        /// </summary>
        public string status { get; set; }
        public int hasUnion { get; set; }
        /// <summary>
        /// createTime and updateTime are strings here, not DateTime, so no date parsing happens on
        /// this type.
        /// </summary>
        public string createTime { get; set; }

        public string createId { get; set; }
        public string updateTime { get; set; }
        public string updateId { get; set; }
    }
 
}
