/*
 * Request carrying a flag plus member, openid, branch and POS identifiers, all as strings.
 */
namespace CybeLix
{
    public class WSRegionVipInfoRequest
    {
        public string Flag { get; set; }
        public string VipId { get; set; }
        public string Openid { get; set; }
        public string BranchId { get; set; }
        public string PosId { get; set; }



    }
}
