/*
 * Writes a power-failure protection row for a front-desk Evtatix payment through RetailBLL, but
 * only when the sheet has no such row yet. It reads the bank and branch ids from system settings
 * and logs whether the insert succeeded.
 */
using DorraVik;

namespace BravoVo.RetailPos
{
    /// <summary>
    /// 享钱掉电保护类 -和支付方式有关，关注点为享钱是否已经支付成功，因为了甩别的支付方式，这里将掉电保护逻辑单独抽出来
    /// </summary>
    public class EvtatixOutTageHandle
    {
        /// <summary>
        /// A call for a sheet that already has an entry does nothing and logs nothing. The last
        /// argument passed on is "2" when AddStr is exactly 人工确认 and "1" otherwise, including the
        /// empty default.
        /// </summary>
        public static void InsertAndPay(string sheetId, string Money, string offLineTradeNo, string OnLineTradeNo, string RealPayName, string AddStr = "", string pay_scence = "")
        {
            RetailBLL bll = new RetailBLL();
            if (!bll.ExistZFBRetailEntry(sheetId))//如果不存在序列支付的情况下去写掉电日志
            {
                string bankId = BravoVo.App_Code.BufferList.GetSysSettingById("EvtatixCustID").Value;
                string branchId = BravoVo.App_Code.BufferList.GetSysSettingById("EvtatixBranchId").Value;

                Share.Log("断电保护：插入前台享钱支付", true);
                bool success = bll.insertZFBRetailEntry(sheetId,
                                                        offLineTradeNo,
                                                        Money,
                                                        "1",
                                                        "3",
                                                        OnLineTradeNo,
                                                        RealPayName,//享钱增加完成后的支付名称换成进来的支付名称，可能会有不同的东西会报错
                                                        bankId,
                                                        branchId,
                                                        pay_scence, (AddStr == "人工确认" ? "2" : "1"));
                if (success)
                {
                    Share.Log("断电保护：插入前台享钱支付成功", true);
                }
                else
                {
                    Share.Log("断电保护：插入前台享钱支付失败", true);
                }
            }
        }
    }
}
