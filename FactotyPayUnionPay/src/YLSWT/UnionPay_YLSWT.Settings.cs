/*
 * Loads the gateway settings from system settings in a fixed order and reports the first one that
 * is empty.
 */
namespace Factoty_PayUnionPay.YLSWT
{
   public partial class UnionPay_YLSWT
    {
        /// <summary>
        /// 系统设置参数
        /// </summary>
        /// <returns></returns>
        private string GetSetting()
        {
            // An empty return means all six values loaded; otherwise the method stops at the first
            // empty one, and the fields after it keep whatever an earlier call left in them.
            string result = "";
            DorraVik.SysSettingBLL SysSettingBll = new DorraVik.SysSettingBLL();
            AppId = SysSettingBll.Load("YLSWT_AppId").Value;
            if (string.IsNullOrEmpty(AppId))
            {
                result = "银联商务通产品id为空，请联系管理员";
                return result;
            }
            AppKey = SysSettingBll.Load("YLSWT_AppKey").Value;
            if (string.IsNullOrEmpty(AppKey))
            {
                result = "银联商务通产品秘钥为空，请联系管理员";
                return result;
            }
            Host = SysSettingBll.Load("YLSWT_Host").Value;
            if (string.IsNullOrEmpty(Host))
            {
                result = "银联商务通请求域名为空，请联系管理员";
                return result;
            }

            // The merchant and terminal codes are instance fields, so they are set only on the
            // object that made the call.
            BaseMerchantCode = SysSettingBll.Load("Base_Merchant_Code").Value;
            if (string.IsNullOrEmpty(BaseMerchantCode))
            {
                result = "主商户号为空，请配置银联商务通";
                return result;
            }
            MerchantCode = SysSettingBll.Load("Merchant_Code").Value;
            if (string.IsNullOrEmpty(MerchantCode))
            {
                result = "子商户号为空，请配置银联商务通";
                return result;
            }

            TerminalCode = SysSettingBll.Load("Terminal_Code").Value;
            if (string.IsNullOrEmpty(TerminalCode))
            {
                result = "终端号为空，请配置银联商务通";
                return result;
            }

            return result;
        }
    }
}
