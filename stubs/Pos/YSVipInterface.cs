// Stand-in for the interface declarations of the "YouShu" member platform's client (YSVipInterface):
// only the numbers of the window messages the platform posts to the function menu, which
// FuctionMore.DefWndProc hands to YSCommon.YsMessage (5000-5004).
namespace BravoVo
{
    public static class YSVipInterface
    {
        public enum YSVipMsgEnum
        {
            VipManagerReadVipInfo = 5000,
            VipMake = 5001,
            VipPrintData = 5002,
            VipScoreExchng = 5003,
            EvtatixTicket = 5004
        }
    }
}
