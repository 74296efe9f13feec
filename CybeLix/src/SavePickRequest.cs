/*
 * Wraps a PickEntity for saving, together with the operator's id, name and branch.
 */
namespace CybeLix
{
    public class SavePickRequest
    {
        public PickEntity SavePickEntity { get; set; }
        public string OperId { get; set; }
        public string OperName { get; set; }
        public string BranchId { get; set; }
    }
}
