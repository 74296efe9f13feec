using System;

namespace JalnoVo
{
    /// <summary>
    /// The Ys variant of the shop model, with camelCase names in place of the snake_case used by
    /// EvtatixShopModel.
    /// </summary>
    [Serializable]
    public class YsEvtatixShopModel
    {
        /// <summary>
        /// 商户号
        /// </summary>
        public string mid { get; set; }
        /// <summary>
        /// 门店编号  (通知时请回传这个ID)
        /// </summary>
        public string storeCode { get; set; }
        /// <summary>
        /// 门店名称
        /// </summary>
        public string storeName { get; set; }
        /// <summary>
        /// 操作员编号 (通知时请回传这个ID)
        /// </summary>
        public string clerkCode { get; set; }
        /// <summary>
        /// 操作员名称
        /// </summary>
        public string clerkName { get; set; }
        /// <summary>
        /// 核对码 对应的keyNo
        /// </summary>
        public string shopKey { get; set; }
        /// <summary>
        /// 产品类型
        /// </summary>
        public string productType { get; set; }

        /// <summary>
        /// 门店电话
        /// </summary>
        public string storeTelephone { get; set; }
        /// <summary>
        /// 门店法定代表人
        /// </summary>
        public string storeUser { get; set; }
        /// <summary>
        /// 门店地址
        /// </summary>
        public string storeAddress { get; set; }
        /// <summary>
        /// 操作员手机
        /// </summary>
        public string clerkMobile { get; set; }
        /// <summary>
        /// 加密锁序列号
        /// </summary>
        public string dogId { get; set; }
        /// <summary>
        /// 工作站号
        /// </summary>
        public string posId { get; set; }
        /// <summary>
        /// 版本号
        /// </summary>
        public string erpVersion { get; set; }
    }
}
