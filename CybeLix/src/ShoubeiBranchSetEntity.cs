/*
 * Settings for one branch: branchId, inst_no, mch_no, shop_no, a url and an appsecreateKey string.
 */
namespace CybeLix
{
    public class ShoubeiBranchSetEntity
    {
        public string branchId { get; set; }
        public string inst_no { get; set; }
        public string mch_no { get; set; }
        public string appsecreateKey { get; set; }
        public string url { get; set; }
        public string shop_no { get; set; }
    }
}
