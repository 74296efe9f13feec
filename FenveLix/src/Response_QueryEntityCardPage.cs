/*
 * Models one page of entity-card query results: paging counters, a message and success flag, and a
 * list of card items. The params and orders wrappers are empty classes, so they hold no data. The
 * constructor gives every top-level property a value, including an empty results list, so a new
 * object can be iterated without a null check.
 */
using System.Collections.Generic;

namespace FenveLix
{
    public class Response_QueryEntityCardPage
    {
        public string message { get; set; }
        public Response_QueryEntityCardPage_Orders orders { get; set; }
        public int? page { get; set; }
        /// <summary>
        /// params is a C# keyword, so the @ prefix is needed to use it as a property name; the name
        /// itself is still params.
        /// </summary>
        public Response_QueryEntityCardPage_Params @params { get; set; }
        public List<Response_QueryEntityCardPage_ResultsItem> results { get; set; }
        public int? rows { get; set; }
        /// <summary>
        /// success is a string here, defaulting to "true", whereas the member pager's success is a
        /// bool defaulting to false; compare it as text.
        /// </summary>
        public string success { get; set; }
        public int? totalPage { get; set; }
        public int? totalRecord { get; set; }
        public string url { get; set; }
		
		public Response_QueryEntityCardPage()
        {
			message = string.Empty;
			orders = new Response_QueryEntityCardPage_Orders();
			page = 0;
			@params = new Response_QueryEntityCardPage_Params();
			results = new List<Response_QueryEntityCardPage_ResultsItem>();
			rows = 0;
			success = "true";
			totalPage = 0;
			totalRecord = 0;
			url = string.Empty;
        }
    }

    /// <summary>
    /// Has no properties; it only gives the params property a type.
    /// </summary>
    public class Response_QueryEntityCardPage_Params
    {
        public Response_QueryEntityCardPage_Params()
        {

        }
    }

    public class Response_QueryEntityCardPage_Orders
    {
        public Response_QueryEntityCardPage_Orders()
        {

        }
    }

    /// <summary>
    /// One card row. Money and count fields are nullable ints, while nearConsumTime and updateTime
    /// are non-nullable DateTime and hold DateTime.MinValue until set.
    /// </summary>
    public class Response_QueryEntityCardPage_ResultsItem
    {
        public int? cardCategoryId { get; set; }
        public string cardCategoryName { get; set; }
        public int? cardChangeDefaultMoney { get; set; }
        public int? cardChangeTag { get; set; }
        public int? cardGradeId { get; set; }
        public string cardGradeName { get; set; }
        public int? cardTypeId { get; set; }
        public string cardTypeName { get; set; }
        public int? consumBalance { get; set; }
        public int? defaultMoney { get; set; }
        public int? depositMoney { get; set; }
        public string entityCardCode { get; set; }
        public string entityCardNo { get; set; }
        public string entityCardSecCode { get; set; }
        public int? giveMoney { get; set; }
        public int? id { get; set; }
        public int? isPwd { get; set; }
        public string name { get; set; }
        public System.DateTime nearConsumTime { get; set; }
        public string password { get; set; }
        public int? status { get; set; }
        public string storeId { get; set; }
        public string storeName { get; set; }
        public string tel { get; set; }
        public int? totalBalance { get; set; }
        public int? totalConsumTimes { get; set; }
        public string updateId { get; set; }
        public System.DateTime updateTime { get; set; }
        public string userId { get; set; }

        /// <summary>
        /// cardGradeId, cardGradeName, consumBalance, giveMoney, totalBalance, totalConsumTimes,
        /// updateId and userId are not set here and stay null on a new item.
        /// </summary>
        public Response_QueryEntityCardPage_ResultsItem()
        {
            cardCategoryId = 0;
            cardCategoryName = string.Empty;
            cardChangeDefaultMoney = 0;
            cardChangeTag = 0;
            cardTypeId = 0;
            cardTypeName = string.Empty;
            defaultMoney = 0;
            depositMoney = 0;
            entityCardCode = string.Empty;
            entityCardNo = string.Empty;
            entityCardSecCode = string.Empty;
            id = 0;
            isPwd = 0;
            name = string.Empty;
            password = string.Empty;
            status = 0;
            storeId = string.Empty;
            storeName = string.Empty;
            tel = string.Empty;
        }
    }
}
