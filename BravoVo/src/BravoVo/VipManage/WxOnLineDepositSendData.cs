using MiraRen;
using VelleVel;
using JalnoVo;
namespace BravoVo.VipManage
{
    /// <summary>
    /// 微信线上充值
    /// </summary>
    public class WxOnLineDepositSendData
    {
        /// <summary>
        /// 充值金额
        /// </summary>
        public double DepositAmt { get; set; }
        /// <summary>
        /// 微信支付返回值
        /// </summary>
        public string OpenId { get; set; }
        /// <summary>
        /// 会员类型ID
        /// </summary>
        public string VipClsId { get; set; }
        /// <summary>
        /// 在线充值方案ID
        /// </summary>
        public string OnLineRechargeSchemeId { get; set; }
        /// <summary>
        /// 单据ID
        /// </summary>
        public string SheetId { get; set; }
        /// <summary>
        /// 门店ID
        /// </summary>
        public string BranchId { get; set; }

    }
}
