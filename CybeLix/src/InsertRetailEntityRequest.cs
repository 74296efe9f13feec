using System.Collections.Generic;

namespace CybeLix
{
    /// <summary>
    /// 插入零售单请求实体类
    /// </summary>
    public class InsertRetailEntityRequest
    {
        /// <summary>
        /// 零售实体
        /// <para>数据库Retail</para>
        /// </summary>
        public List<RetailEntity> list { get; set; }
        /// <summary>
        /// 是否云收银
        /// </summary>
        public bool IsYS { get; set; }
    }
}
