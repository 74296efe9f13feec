namespace BravoVo.App_Code
{
    /// <summary>
    /// Body of the set-shop-info request; names match the server's JSON keys.
    /// </summary>
    public class ShopInfo
    {
        /// <summary>
        /// 门店名称
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 联系人
        /// </summary>
        public string contact { get; set; }

        /// <summary>
        /// 联系人电话
        /// </summary>
        public string contact_phone { get; set; }
      
    }
}
