/*
 * Four setting keys numbered 0 to 3, from receivable rounding to the VIP pay password.
 */
namespace BravoVo.App_Code
{
    public enum SysSettingEnum
    {
        Retail_ReceivableAmt_ValueRound = 0,
        Retail_RetailItem_AssistantCheck = 1,
        Pos_CustomerDisplay_ShowInfo = 2,
        VipPayPassWord = 3

    }
}
