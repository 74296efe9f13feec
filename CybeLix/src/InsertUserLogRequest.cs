/*
 * Sends a branch id with a Data dictionary of string keys and string values.
 */
using System.Collections.Generic;

namespace CybeLix
{
    public class InsertUserLogRequest
    {
        public string BranchId { get; set; }
        public Dictionary<string, string> Data { get; set; }
    }
}
