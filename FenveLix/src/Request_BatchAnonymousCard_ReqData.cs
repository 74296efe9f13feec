/*
 * Request payload that applies one member grade to a batch of card numbers.
 */
using System.Collections.Generic;

namespace FenveLix
{
    public class Request_BatchAnonymousCard_ReqData
    {
        /// <summary>
        /// 卡号List
        /// </summary>
        public List<string> cardNos { get; set; }
        /// <summary>
        /// 会员卡等级
        /// </summary>
        public int memberGradeId { get; set; }

        public Request_BatchAnonymousCard_ReqData()
        {
            // Starts with an empty list and grade 0, so items can be added without a null check.
            cardNos = new List<string>();
            memberGradeId = 0;
        }
    }
}
