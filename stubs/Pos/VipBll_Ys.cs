// Stand-in for the member-management window of the "YouShu" member platform (VipBll_Ys.VipManager),
// which the function menu opens instead of the POS's own member screen when the platform is on:
// the platform's client can't be had here, so the call answers that the window could not be opened.
using System;

namespace BravoVo
{
    public static class VipBll_Ys
    {
        public static bool VipManager(IntPtr owner, ref string message)
        {
            message = "未接入有数会员平台";
            return false;
        }
    }
}
