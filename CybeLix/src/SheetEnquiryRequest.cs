/*
 * Carries a sheet type, source and destination branch ids, and a list of SheetDetail lines.
 */
using System.Collections.Generic;

namespace CybeLix
{
    public class SheetEnquiryRequest
    {
        public string BranchId { get; set; }
        public string DestBranchId { get; set; }
        public List<SheetDetail> SheetDetailList { get; set; }
        public string SheetType { get; set; }
    }
}
