/*
 * Describes one operator's session on a terminal: operator and branch ids and names, a DateTime
 * login time and an online flag.
 */
using System;
using VelleVel;

namespace CybeLix
{
    public class PosOnLineUserInfo
    {
        public string OperId { get; set; }
        public string OperName { get; set; }
        public string BranchId { get; set; }
        public string BranchName { get; set; }
        public string PosId { get; set; }
        public DateTime LoginTime { get; set; }
        public bool IsOnline { get; set; }
    }
}
