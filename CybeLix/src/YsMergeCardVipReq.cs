using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace CybeLix
{
    /// <summary>
    /// 合并实体卡请求参数
    /// </summary>
    public class YsMergeCardVipReq
    {
        /// <summary>
        /// 子卡号
        /// </summary>
        public string bindCardNo { get; set; }
        /// <summary>
        /// 父卡号
        /// </summary>
        public string cardNo { get; set; }
        /// <summary>
        /// 操作方编号
        /// </summary>
        public string shopAdminId { get; set; }
        /// <summary>
        /// system,cardsystem(20-02-08新增)
        /// </summary>
        public string target { get; set; }
        /// <summary>
        /// Passed through with the merge request.
        /// </summary>
        public string loginKey { get; set; }
    }
}
