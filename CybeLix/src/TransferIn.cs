/*
 * Header of a transfer-in sheet, sent together with SheetDetail lines through
 * SaveAndApproveTransferInRequest.
 */
using System;

namespace CybeLix
{
    public class TransferIn
    {
        public string Id { get; set; }
        public string Type { get; set; }
        /// <summary>
        /// IOFlag is a string whose values this class does not check. BranchId and DestBranchId
        /// hold the two branches involved.
        /// </summary>
        public string IOFlag { get; set; }
        public string BranchId { get; set; }
        public string DestBranchId { get; set; }
        public string VoucherId { get; set; }
        public double Amount { get; set; }
        public string OperId { get; set; }
        public string OperDate { get; set; }
        public string OperBranchId { get; set; }
        public string ApproveOper { get; set; }
        public string ApproveDate { get; set; }
        public string ApproveFlag { get; set; }       
        public string StageId { get; set; }
        public string Memo { get; set; }
    }
}
