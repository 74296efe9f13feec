/*
 * Request payload for querying a member's grade rules by user and shop administrator.
 */
namespace FenveLix
{
    public class Request_QueryMemberGradeRule_ReqData
    {
        public string userId { get; set; }
        public string shopAdminId { get; set; }
        /// <summary>
        /// Both ids start as empty strings rather than null.
        /// </summary>
        public Request_QueryMemberGradeRule_ReqData()
        {
            userId = "";
            shopAdminId = "";
        }
    }
}
