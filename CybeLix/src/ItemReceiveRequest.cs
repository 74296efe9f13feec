/*
 * Request naming a branch, a storage and an operator, with Dic mapping string keys to double
 * values.
 */
using System.Collections.Generic;

namespace CybeLix
{
    public class ItemReceiveRequest
    {
        public string BranchId { get; set; }

        public string POSStorageId { get; set; }

        public string OperId { get; set; }


        public Dictionary<string, double> Dic { get; set; }
    }
}
