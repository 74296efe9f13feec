namespace FenveLix
{
    /// <summary>
    /// Card issue order; numeric fields default to 0 and most strings to empty.
    /// </summary>
    public class Request_CreateV2_ReqData
    {
        /// <summary>
        ///好老板卡Id
        /// </summary>
        public int? cardId { get; set; }
        /// <summary>
        ///发行平台
        /// </summary>
        public int? cardTypeId { get; set; }
        /// <summary>
        /// 营业员账号
        /// </summary>
        public string cleckId { get; set; }
        /// <summary>
        /// 押金
        /// </summary>
        public int? deposit { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public int? number { get; set; }
        /// <summary>
        /// 卡订单卡前缀
        /// </summary>
        public string prefix { get; set; }
        /// <summary>
        ///是否随机数量
        /// </summary>
        public int? random { get; set; }
        /// <summary>
        /// 店铺管理员Id
        /// </summary>
        public string shopAdminId { get; set; }
        /// <summary>
        /// 门店Id
        /// </summary>
        public string shopId { get; set; }
        /// <summary>
        /// 订单开始的卡号
        /// </summary>
        public string startEntityCardNo { get; set; }
        /// <summary>
        /// 门店Id
        /// </summary>
        public string storeId { get; set; }
        /// <summary>
        /// 门店名
        /// </summary>
        public string storeName { get; set; }
        /// <summary>
        /// 卡后缀
        /// </summary>
        public string suffix { get; set; }
        /// <summary>
        /// 卡标签
        /// </summary>
        public int? tagId { get; set; }
        /// <summary>
        /// 订单Id
        /// </summary>
        public string takeNumher { get; set; }

        /// <summary>
        /// cleckId, shopAdminId, shopId and storeId are not initialised and stay null unless set.
        /// </summary>
        public Request_CreateV2_ReqData()
        {
            cardId = 0;
            cardTypeId = 0;
            deposit = 0;
            number = 0;
            prefix = string.Empty;
            random = 0;
            startEntityCardNo = string.Empty;
            storeName = string.Empty;
            suffix = string.Empty;
            tagId = 0;
            takeNumher = string.Empty;

        }

    }
}
