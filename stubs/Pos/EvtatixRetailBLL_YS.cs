// Stand-in for the order-status queries that EvtatixRetailBLL_YS sends to the "YouShu" delivery
// platform through its client DLL (EVTATIXCenterCtrl). The DLL can't be had here, so the platform
// never confirms an order or refund: the local status stays at "written"/"uploaded" and the sync of
// confirmed orders is not started. The local order tables are kept by the product's own part in
// BravoVo/src/BravoVo/Common/EvtatixRetailBLL_YS.cs.
namespace BravoVo.Common
{
    public static partial class EvtatixRetailBLL_YS
    {
        public static bool WMOrderStatus(string orderId, ref string deliveryType, ref string sucessTime)
        {
            return false;
        }

        public static bool WMReturnOrderStatus(string refundNo, ref string deliveryType, ref string sucessTime)
        {
            return false;
        }
    }
}
