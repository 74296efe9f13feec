/*
 * Request payload listing plus membership types for a clerk, a user and a store.
 */
namespace FenveLix
{
    public class Request_QueryPlusTypeList_ReqData
    {
        public string clerkId { get; set; }
        public string userId { get; set; }
        public string storeCode { get; set; }
    }
}
