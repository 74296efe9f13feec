using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace CybeLix
{
    /// <summary>
    /// 实体卡信息集合
    /// </summary>
    public class YsCardExVoByCardId
    {
        /// <summary>
        /// The flag fields of this class are nullable ints, so absent JSON fields read as null.
        /// </summary>
        public Nullable<int> autoBindStatus { get; set; }
        /// <summary>
        /// Nullable flag.
        /// </summary>
        public Nullable<int> avoidPayPwd { get; set; }
        /// <summary>
        /// Nullable flag.
        /// </summary>
        public Nullable<int> beforeManualInput { get; set; }
        /// <summary>
        /// Each Id/Name pair describes one card cell.
        /// </summary>
        public string cardCells1Id { get; set; }
        /// <summary>
        /// Name of the first card cell.
        /// </summary>
        public string cardCells1Name { get; set; }
        /// <summary>
        /// 会员卡二格名称
        /// </summary>
        public string cardCells2Id { get; set; }
        /// <summary>
        /// Name of the second card cell.
        /// </summary>
        public string cardCells2Name { get; set; }
        /// <summary>
        /// 会员卡三格名称
        /// </summary>
        public string cardCells3Id { get; set; }
        /// <summary>
        /// Name of the third card cell.
        /// </summary>
        public string cardCells3Name { get; set; }
        /// <summary>
        /// 会员卡主格名称
        /// </summary>
        public string cardFields1Id { get; set; }
        /// <summary>
        /// Name of the main card field.
        /// </summary>
        public string cardFields1Name { get; set; }
        /// <summary>
        /// 会员卡副格名称
        /// </summary>
        public string cardFields2Id { get; set; }
        /// <summary>
        /// Name of the second card field.
        /// </summary>
        public string cardFields2Name { get; set; }
        /// <summary>
        /// 会员卡第三个文字名称
        /// </summary>
        public string cardFields3Id { get; set; }
        /// <summary>
        /// Name of the third card field.
        /// </summary>
        public string cardFields3Name { get; set; }
        /// <summary>
        /// 会员卡的ID
        /// </summary>
        public Nullable<int> cardId { get; set; }
        /// <summary>
        /// 是否开启vip自动绑定店铺
        /// </summary>
        public Nullable<int> enableAutoAddStore { get; set; }
        /// <summary>
        /// Nullable flag.
        /// </summary>
        public Nullable<int> integralManualInput { get; set; }
        /// <summary>
        /// Nullable flag.
        /// </summary>
        public Nullable<int> manualInput { get; set; }
        /// <summary>
        /// 单次充值上限
        /// </summary>
        public Nullable<int> maxMoney { get; set; }
        /// <summary>
        /// 付款提示信息
        /// </summary>
        public string payTips { get; set; }
        /// <summary>
        /// 允许哪种类型付款
        /// </summary>
        public Nullable<int> payType { get; set; }
        /// <summary>
        /// Nullable flag.
        /// </summary>
        public Nullable<int> payingManualInput { get; set; }
        /// <summary>
        /// Store id as a string.
        /// </summary>
        public string rechargeAccountStoreId { get; set; }
        /// <summary>
        /// 卡密码
        /// </summary>
        public string rechargePwd { get; set; }
        /// <summary>
        /// Nullable status flag for the recharge password.
        /// </summary>
        public Nullable<int> rechargePwdStatus { get; set; }
        /// <summary>
        /// Store where the card was registered.
        /// </summary>
        public string registerStoreId { get; set; }
        /// <summary>
        /// 优先权(0会员权益 1折扣)
        /// </summary>
        public Nullable<int> rightPriority { get; set; }
        /// <summary>
        /// Operator-side id as a string. YsTagShopVosResult holds it as an int.
        /// </summary>
        public string shopAdminId { get; set; }
        /// <summary>
        /// Merchant id.
        /// </summary>
        public string shopId { get; set; }
        /// <summary>
        /// 开启免密支付
        /// 1 店员不区分免密开关  会员不关免密开关都免密   2  店员区分 会员不区分  会员要免密  3  店员区分 会员区分 店员会员都免密
        /// </summary>
        public Nullable<int> storeCashierAvoidPayPwd { get; set; }
        /// <summary>
        /// 微信识别会员
        /// </summary>
        public Nullable<int> discernMemberByWxPay { get; set; }
        /// <summary>
        /// 提示词第一行
        /// </summary>
        public string tips1 { get; set; }
        /// <summary>
        /// 提示词第二行
        /// </summary>
        public string tips2 { get; set; }
        /// <summary>
        /// 提示词第三行
        /// </summary>
        public string tips3 { get; set; }
    }
}
