/*
 * Header of a price adjustment sheet; SaveAndApprovePriceAdjustRequest sends it together with a
 * list of ItemBranchEntity lines.
 */
using System;

namespace CybeLix
{
    public class PriceAdjust
    {
        /// <summary>
        /// Id, Type and StageId follow the same layout as the other sheet headers, such as
        /// SalesTicket and StockAdjust.
        /// </summary>
        public string Id { get; set; }
        public string Type { get; set; }
        public string PriceType { get; set; }
        public string PriceFlag { get; set; }
        public string BranchId { get; set; }
        public string SupplierId { get; set; }
        public string EffectiveWay { get; set; }
        /// <summary>
        /// Every date and flag here is a string, so the caller decides the date format and the flag
        /// values.
        /// </summary>
        public string EffectiveDate { get; set; }
        public string OperId { get; set; }
        public string OperDate { get; set; }
        public string OperBranchId { get; set; }
        public string ApproveOper { get; set; }
        public string ApproveDate { get; set; }
        public string ApproveFlag { get; set; }
        public string EffectFlag { get; set; }
        public string StageId { get; set; }
        public string Memo { get; set; }
        public string BranchAjustFlag { get; set; }
    }
}
