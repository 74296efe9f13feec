/*
 * Carries an item id, its stock number and an item DataTable.
 */
namespace CybeLix
{
    public class BranchStockResponse
    {
        public string itemid { get; set; }

        public double stockNum { get; set; }

        public System.Data.DataTable dtItem { get; set; }
    }
}
