/*
 * Bundles a PriceAdjust header, its ItemBranchEntity list and an IsApprove flag into one request.
 */
using System.Collections.Generic;

namespace CybeLix
{
    public class SaveAndApprovePriceAdjustRequest
    {
        public PriceAdjust PriceAdjust { get; set; }
        public List<ItemBranchEntity> ItemBranchEntityList { get; set; }
        public bool IsApprove { get; set; }
    }
}
