// Stand-in for the client of the "YouShu" member platform (VipBll_Ys): its member-management window
// (VipBll_Ys.VipManager), its member-query window and member query, and the replies the POS sends back
// to the platform's windows (card read result, points-exchange result). The function menu uses it
// instead of the POS's own member screens when the platform is on. The platform's client can't be had
// here, so every call answers that the platform is not connected and nothing is found or sent.
using System;
using JalnoVo;

namespace BravoVo
{
    public static class VipBll_Ys
    {
        public static bool VipManager(IntPtr owner, ref string message)
        {
            message = "未接入有数会员平台";
            return false;
        }

        public static bool ShowVipInput(IntPtr owner, ref YsVipInfo vipInfo, ref string message)
        {
            vipInfo = null;
            message = "未接入有数会员平台";
            return false;
        }

        public static bool GetVipInfo(string vipId, ref YsVipInfo vipInfo, ref string message)
        {
            vipInfo = null;
            message = "未接入有数会员平台";
            return false;
        }

        public static bool VipManagerReadVipInfo(IntPtr wParam, IntPtr lParam, int readStatus, string readErrMsg, string vipId)
        {
            return false;
        }

        public static bool YsIntegralExChangeStockInfo(int hwnd, int isSucc, string failedReason)
        {
            return false;
        }
    }
}
