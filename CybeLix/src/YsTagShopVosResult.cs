using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace CybeLix
{
    /// <summary>
    /// 会员新增时获取门店标签请求结果
    /// </summary>
    public class YsTagShopVosResult
    {
        /// <summary>
        /// 是否自动增加门店属性
        /// </summary>
        public Nullable<int> enableAutoAddStore { get; set; }
        /// <summary>
        /// 门店标签的主键ID
        /// </summary>
        public Nullable<int> id { get; set; }
        /// <summary>
        /// 操作方编号
        /// </summary>
        public Nullable<int> shopAdminId { get; set; }
        /// <summary>
        /// 商家编号
        /// </summary>
        public string shopId { get; set; }
        /// <summary>
        ///  门店标签名称
        /// </summary>
        public string tagName { get; set; }
    }
}
