/*
 * Returns a supplier id, a branch id and an itemIds string.
 */
namespace CybeLix
{
    public class IsExistItemSupplierResponse
    {
        public string supplierId { get; set; }
        public string branchId { get; set; }
        public string itemIds { get; set; }
    }
}
