using System;


namespace CybeLix
{
    /// <summary>
    /// 参见 TICKET_TY_REMEMO（卡券类型设置）。

    ///对应卡客模块的卡类设置中的卡券类型标签页。模块功能。
    ///</summary>
    public class GiftTicketClsEntity
    {
        #region 变量

        /// <summary>
        /// 卡券类型编码
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 卡券类型名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 卡券类型：A赠品、B代用券、C储值券
        /// </summary>
        public string GiftTicketType { get; set; }

        /// <summary>
        /// 面值：仅代用券适用
        /// </summary>
        public string ParValue { get; set; }

        /// <summary>
        /// 赠送商品：赠送赠品券合的赠品，定义了从哪个商品取赠品
        /// </summary>
        public string PresentItem { get; set; }

        /// <summary>
        /// 赠送商品条码
        /// </summary>
        public string PresentBarcode { get; set; }

        /// <summary>
        /// 最大使用张数
        /// </summary>
        public int MostUseSheets { get; set; }

        /// <summary>
        /// 满足金额：满多少金额才可使用代用券
        /// </summary>
        public double ShresholdAmt { get; set; }

        /// <summary>
        /// 有效期：卡券券有有效期限制，失效后自动删除
        /// </summary>
        public string GiftEndDate { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// 卡券类型操作
        /// </summary>
        public string Func { get; set; }

        #endregion
    }
}
