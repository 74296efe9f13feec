/*
 * Pairs a list of item rows and their quantities with an Ids string, a branch, a supplier and a
 * login key.
 */
using System.Collections.Generic;

namespace CybeLix
{
    public class CheckFreshQtyRequest
    {
        public List<SheetItemDetailEntity> DetailList { get; set; }
        public string Ids { get; set; }
        public string BranchId { get; set; }
        public string SupplierId { get; set; }
        public string loginKey { get; set; }
    }
}
