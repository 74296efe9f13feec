/*
 * Bundles a DataTable of rows with a VipId string.
 */
using System.Data;

namespace CybeLix
{
    public class GetVipRetailIndentByStrResponse
    {
        public DataTable Data { get; set; }
        public string VipId { get; set; }
    }
}
