/*
 * Twelve request kinds numbered 0 to 11, running from check-in and device binding through pay,
 * refund and inform.
 */
namespace BravoVo.Common
{
    /// <summary>
    /// 请求类型
    /// </summary>
    public enum Requesttype
    {
        CheckIn = 0,
        DeviceBinding = 1,
        DeviceUnBinding = 2,
        Account = 3,
        ReplayTickt = 4,
        Cancel = 5,
        QueryBalance = 6,
        Test = 7,
        Pay = 8,
        Refund = 9,
        TicktQuery = 10,
        Inform = 11
    }
}
