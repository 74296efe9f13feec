/*
 * Header of a sales ticket sheet, sent together with SheetDetail lines through
 * SaveAndApproveSalesTicketRequest.
 */
using System;

namespace CybeLix
{
    public class SalesTicket
    {
        public string Id { get; set; }
        public string Type { get; set; }
        public string BranchId { get; set; }
        public string VoucherId { get; set; }
        public string CustomerId { get; set; }
        /// <summary>
        /// Amount is the only numeric field. PayDate, OperDate and ApproveDate are strings, so the
        /// caller chooses the date format.
        /// </summary>
        public double Amount { get; set; }
        public string PayWay { get; set; }
        public string PayDate { get; set; }
        public string SalesMan { get; set; }
        public string OperId { get; set; }
        public string OperDate { get; set; }
        public string OperBranchId { get; set; }
        public string ApproveOper { get; set; }
        public string ApproveDate { get; set; }
        public string ApproveFlag { get; set; }
        /// <summary>
        /// CancelState is a string flag, like ApproveFlag, and this class does not check its
        /// values.
        /// </summary>
        public string CancelState { get; set; }
        public string Memo { get; set; }
        public string StageId { get; set; }
    }
}
