/*
 * Bundles a TransferRequest header, its SheetDetail list and an IsApprove flag into one request.
 */
using System.Collections.Generic;

namespace CybeLix
{
    public class SaveAndApproveTransferRequestRequest
    {
        public TransferRequest TransferRequest { get; set; }
        public List<SheetDetail> SheetDetailList { get; set; }
        public bool IsApprove { get; set; }
    }
}
