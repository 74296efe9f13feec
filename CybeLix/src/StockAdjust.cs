/*
 * Header of a stock adjustment sheet, sent together with SheetDetail lines through
 * SaveAndApproveStockAdjustRequest.
 */
using System;

namespace CybeLix
{
    public class StockAdjust
    {
        public string Id { get; set; }
        public string Type { get; set; }
        public string BranchId { get; set; }
        /// <summary>
        /// IOFlag, Reason and IOReason are free strings, and this class does not enforce any
        /// allowed values for them.
        /// </summary>
        public string IOFlag { get; set; }
        public string Reason { get; set; }
        public double Amount { get; set; }
        public string OperId { get; set; }
        public string OperDate { get; set; }
        public string OperBranchId { get; set; }
        public string ApproveOper { get; set; }
        public string ApproveDate { get; set; }
        public string ApproveFlag { get; set; }
        public string StageId { get; set; }
        public string Memo { get; set; }
        public string IOReason { get; set; }
    }
}
