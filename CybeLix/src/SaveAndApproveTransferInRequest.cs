/*
 * Bundles a TransferIn header, its SheetDetail list and an IsApprove flag.
 */
using System.Collections.Generic;

namespace CybeLix
{
    public class SaveAndApproveTransferInRequest
    {
        public TransferIn TransferIn { get; set; }
        public List<SheetDetail> SheetDetailList { get; set; }
        public bool IsApprove { get; set; }
    }
}
