using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CybeLix
{
    /// <summary>
    /// 会员机构门店授权
    /// </summary>
    public class VipCreditBranchGrantEntity
    {
        /// <summary>
        /// 会员
        /// </summary>
        public string VipId { get; set; }

        /// <summary>
        /// 门店
        /// </summary>
        public string BranchId { get; set; }

        /// <summary>
        /// 功能
        /// </summary>
        public string Func { get; set; }
    }
}
