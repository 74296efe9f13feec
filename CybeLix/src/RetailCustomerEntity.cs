/*
 * Customer details for one retail sheet, linked to it by SheetId; a RetailEntity holds one of
 * these in its RetailCustomer property.
 */
namespace CybeLix
{
    /// <summary>
    /// 零售单客户信息表
    /// </summary>
    public class RetailCustomerEntity
    {
        /// <summary>
        /// Integer key, separate from the string SheetId link.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// S_Id
        /// </summary>
        public string SheetId { get; set; }

        /// <summary>
        /// The Consignee fields pair with the Taker fields further down; all of them are unchecked
        /// strings.
        /// </summary>
        public string Consignee { get; set; }

        public string ConMobile { get; set; }

        public string ConAddr { get; set; }

        public string Taker { get; set; }

        public string TakerMobile { get; set; }
        /// <summary>
        /// 送货日期
        /// </summary>
        public string SendDate { get; set; }
        /// <summary>
        /// 提货日期
        /// </summary>
        public string TakeDate { get; set; }

        public string ConMemo { get; set; }

        public string TakeMemo { get; set; }
    }
}
