/*
 * Plain request object whose seven fields are all strings; even OperDate is held as text, not as a
 * DateTime.
 */
namespace CybeLix
{
    public class GetPickRequest
    {
        public string BranchId { get; set; }

        public string OpertId { get; set; }

        public string No { get; set; }

        public string Sort { get; set; }

        public string Name { get; set; }

        public string OperDate { get; set; }

        public string Barcode { get; set; }
    }
}
