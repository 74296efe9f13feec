using System;

namespace JalnoVo
{
    /// <summary>
    /// Shop registration sent to the 小豆豆 payment service. store_id and user_id must be echoed back
    /// unchanged in notifications.
    /// </summary>
    [Serializable]
    public class EvtatixShopModel
    {
        public string mid { get; set; } //商户号
        public string store_id { get; set; } //门店编号  (通知时请回传这个ID)
        public string store_name { get; set; } //门店名称
        public string user_id { get; set; }  //操作员编号 (通知时请回传这个ID)
        public string user_name { get; set; } //操作员名称
        public string shop_key { get; set; } //核对码 对应的keyNo
        public string store_address { get; set; } //门店地址
        public string store_user { get; set; } //门店法定代表人
        public string store_telephone { get; set; } //门店电话
        public string user_mobile { get; set; } //操作员手机
        public string pos_id { get; set; } //工作站号
        public string dog_id { get; set; } //加密锁序列号
        public string productType { get; set; } //产品类型
        public string erpVersion { get; set; } //版本号
    }
}
