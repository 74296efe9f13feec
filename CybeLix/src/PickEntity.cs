/*
 * Groups a list of PickEntryEntity rows with a selection key, a branch, a pick type and an integer
 * IsPicking value.
 */
using System.Collections.Generic;

namespace CybeLix
{
    public class PickEntity
    {
        public string SelectKey { get; set; }

        public int IsPicking { get; set; }
        public string BranchId { get; set; }

        public string DeliveryPickType { get; set; }

        public List<PickEntryEntity> ListPickEntity { get; set; }
    }
}
