/*
 * Bundles a SalesTicket header, its SheetDetail list and an IsApprove flag into one request.
 */
using System.Collections.Generic;

namespace CybeLix
{
    public class SaveAndApproveSalesTicketRequest
    {
        public SalesTicket SalesTicket { get; set; }
        public List<SheetDetail> SheetDetailList { get; set; }
        public bool IsApprove { get; set; }
    }
}
