/*
 * Holds the login-and-sync reply: login details and signatures at the top, with shop, store and
 * clerk details nested in a ShopMessageVO. Both constructors fill most properties, so a newly
 * built object holds empty strings and zeros rather than nulls.
 */
namespace FenveLix
{
    public class Response_MLoginAndSyn
    {
        public string loginCode { get; set; }
        public string loginType { get; set; }
        public Response_MLoginAndSyn_ShopMessageVO shopMessageVO { get; set; }
        public string sign { get; set; }
        public string timeStamp { get; set; }
        /// <summary>
        /// newSign is not set by the constructor and stays null until assigned.
        /// </summary>
        public string newSign { get; set; }
        public string terminalType { get; set; }

        public Response_MLoginAndSyn()
        {
            loginCode = string.Empty;
            loginType = string.Empty;
            // Creating the nested object here means shopMessageVO is never null on a new instance.
            shopMessageVO = new Response_MLoginAndSyn_ShopMessageVO();
            sign = string.Empty;
            // timeStamp defaults to the string "0" and terminalType to "ERP_ZHJ", so neither is
            // empty on a new object unless overwritten.
            timeStamp = "0";
            terminalType = "ERP_ZHJ";
        }
    }

    public class Response_MLoginAndSyn_ShopMessageVO
    {
        /// <summary>
        /// The numeric ids are nullable, so a missing value can be told apart from the 0 the
        /// constructor sets.
        /// </summary>
        public int? agentId { get; set; }
        public string clerkCode { get; set; }
        public int? clerkId { get; set; }
        public string clerkMobile { get; set; }
        public string clerkName { get; set; }
        public int? merchantAdminId { get; set; }
        public string merchantCode { get; set; }
        public int? merchantId { get; set; }
        public string storeAddress { get; set; }
        public string storeCode { get; set; }
        public string storeId { get; set; }
        public string storeName { get; set; }
        public string storeSignKey { get; set; }
        public string storeTel { get; set; }
        public string thirdStoreCode { get; set; }
        public string userId { get; set; }
		public int? workStatus { get; set; }

        public Response_MLoginAndSyn_ShopMessageVO()
        {
            agentId = 0;
            clerkCode = string.Empty;
            clerkId = 0;
            clerkMobile = string.Empty;
            clerkName = string.Empty;
            merchantAdminId = 0;
            merchantCode = string.Empty;
            merchantId = 0;
            storeAddress = string.Empty;
            storeCode = string.Empty;
            // storeId and userId are skipped here and stay null, unlike the other strings.
            storeName = string.Empty;
            storeSignKey = string.Empty;
            storeTel = string.Empty;
            thirdStoreCode = string.Empty;
            workStatus = 0;
        }
    }
}
