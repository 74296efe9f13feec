namespace FenveLix
{
    /// <summary>
    /// 根据微信id获取微生活会员实体卡
    /// </summary>
    public class Request_GetMemberEntityByUserId_ReqData
    {
        /// <summary>
        /// 门店管理员id
        /// </summary>
        public string shopAdminId { get; set; }
        /// <summary>
        /// 会员微信id
        /// </summary>
        public string userId { get; set; }

        /// <summary>
        /// Only userId is defaulted; shopAdminId stays null unless set.
        /// </summary>
        public Request_GetMemberEntityByUserId_ReqData()
        {
            userId = string.Empty;
        }
    }
}
