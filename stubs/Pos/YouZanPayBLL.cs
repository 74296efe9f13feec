// Stand-in for the client of the YouZan online-mall open platform (self-pickup code write-off,
// "selffetchcode"). The platform's server and the shop's credentials can't be had here, so the
// write-off is never confirmed: the call answers false.
namespace BravoVo.OnlineOrder
{
    public static class YouZanPayBLL
    {
        /// <summary>核销自提订单的提货码；成功返回 true。</summary>
        public static bool selffetchcode(string code)
        {
            return false;
        }
    }
}
