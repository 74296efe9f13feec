using System.Collections.Generic;

namespace FenveLix
{
    /// <summary>
    /// 操作物理卡
    /// </summary>
    public class Request_OpeateEntityCard_ReqData
    {
        /// <summary>
        /// 卡类型Id
        /// </summary>
        public int? cardCategoryId { get; set; }
        /// <summary>
        /// 卡号List
        /// </summary>
        public List<string> cardNos { get; set; }
        /// <summary>
        /// 会员卡类型Id
        /// </summary>
        public int? cardTypeId { get; set; }
        /// <summary>
        /// 卡状态
        /// </summary>
        public int? status { get; set; }
        /// <summary>
        /// 门店Id
        /// </summary>
        public string storeId { get; set; }
        /// <summary>
        /// 员工id
        /// </summary>
        public string userId { get; set; }
    }
}
