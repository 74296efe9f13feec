/*
 * Request payload for looking up a third-party store by its store id.
 */
namespace FenveLix
{
    public class Request_QueryThirdStoreByStoreId_ReqData
    {
        /// <summary>
        /// 门店编码
        /// </summary>
        public string storeId { get; set; }

        /// <summary>
        /// Starts storeId empty rather than null.
        /// </summary>
        public Request_QueryThirdStoreByStoreId_ReqData()
        {
            storeId = string.Empty;
        }
    }
}
