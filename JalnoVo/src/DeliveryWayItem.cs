using System.Collections.Generic;

namespace JalnoVo
{
    /// <summary>
    /// 物流配送实体
    /// </summary>
    public class DeliveryWayItem
    {
        /// <summary>
        /// 物流方式ID
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// 物流方式名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 物流配送选项列表
        /// </summary>
        public List<DeliveryWayItemEntry> DeliveryWayList { get; set; }
    }
}
