/*
 * Returns a member's day and month limit numbers as two doubles.
 */
namespace CybeLix
{
    public class GetVipDayMonthRetailNumResponse
    {
        public double VipDayLimitNum { get; set; }
        public double VipMonthLimitNum { get; set; }
    }
}
