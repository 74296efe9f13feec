using System;

namespace JalnoVo
{
    /// <summary>
    /// Pay request to the 小豆豆 service. money is in yuan as a double, and the service generates the
    /// order number only when third_order_no is empty.
    /// </summary>
    [Serializable]
    public class EvtatixPayModel
    {
        public string mid { get; set; } //商户号
        public string store_id { get; set; } //门店编号  (通知时请回传这个ID)
        public string store_name { get; set; } //门店名称
        public string user_id { get; set; }  //操作员编号 (通知时请回传这个ID)
        public string user_name { get; set; } //操作员名称
        /// <summary>
        /// Passing the same third_order_no again gives a duplicate order number, so it has to be
        /// unique for each payment.
        /// </summary>
        public double money { get; set; } //需付款金额
        public string shop_key { get; set; } //核对码 对应的keyNo
        public string store_address { get; set; } //门店地址
        public string store_user { get; set; } //门店法定代表人
        public string store_telephone { get; set; } //门店电话
        public string user_mobile { get; set; } //操作员手机
        public string pos_id { get; set; } //工作站号
        public string dog_id { get; set; } //加密锁序列号
        public string pay_type { get; set; } //支付类型
        public int view_type { get; set; } //弹出小豆豆支付界面
        public string scan_code { get; set; } //扫描到的条码
        public string third_order_no { get; set; } //第三方的订单号，确保唯一性，如果该字段不为空，则用该字段作为订单号，如果为空，则服务端自动生成
        public string productType { get; set; } //产品类型
        public string erpVersion { get; set; } //版本号
        public string screen_index { get; set; } //扫码应用屏幕位置 1-主场 2-副场
    }
}
