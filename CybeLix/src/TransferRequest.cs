/*
 * Header of a transfer request sheet, sent together with SheetDetail lines through
 * SaveAndApproveTransferRequestRequest.
 */
using System;

namespace CybeLix
{
    public class TransferRequest
    {
        public string Id { get; set; }
        public string Type { get; set; }
        public string BranchId { get; set; }
        public string DestBranchId { get; set; }
        public double Amount { get; set; }
        public string OperId { get; set; }
        public string OperDate { get; set; }
        public string OperBranchId { get; set; }
        public string ApproveOper { get; set; }
        public string ApproveDate { get; set; }
        public string ApproveFlag { get; set; }
        public string StageId { get; set; }
        public string SalesMan { get; set; }
        /// <summary>
        /// EffectFlag and ValidityDate are not on the StockAdjust or TransferIn headers. Both are
        /// strings, so the caller sets their format.
        /// </summary>
        public string EffectFlag { get; set; }
        public string ValidityDate { get; set; }
        public string Memo { get; set; }
    }
}
