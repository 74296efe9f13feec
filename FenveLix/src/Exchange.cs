/*
 * Request payload for an exchange against one card: the card number plus a list of item id and
 * quantity pairs.
 */
namespace FenveLix
{
    using System.Collections.Generic;

    /// <summary>
    /// 卡兑换卡
    /// </summary>
    public class Request_Exchange_ReqData
    {

        /// <summary>
        ///微生活卡号
        /// </summary>
        public string cardNumber
        {
            get;
            set;
        }

        public List<Request_Exchange_Item> list
        {
            get;
            set;
        }

        public Request_Exchange_ReqData()
        {
            cardNumber = string.Empty;
            // The list starts as null rather than empty, so callers must create it before adding
            // items.
            list = null;
        }
    }

    /// <summary>
    /// One exchange line: the item id and how many of it to take.
    /// </summary>
    public class Request_Exchange_Item
    {
        /// <summary>
        ///兑换道具ID
        /// </summary>
        public int id
        {
            get;
            set;
        }

        /// <summary>
        ///数量
        /// </summary>
        public int num
        {
            get;
            set;
        }
    }
}
