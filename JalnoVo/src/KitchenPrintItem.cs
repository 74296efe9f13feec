using System;


namespace JalnoVo
{
    /// <summary>
    /// Item line sent to the kitchen printer.
    /// </summary>
    public class KitchenPrintItem
    {
        /// <summary>
        /// Row key.
        /// </summary>
        public int FlowId { get; set; }

        /// <summary>
        /// Operation flag for the row.
        /// </summary>
        public String Func { get; set; }

        /// <summary>
        /// Item barcode.
        /// </summary>
        public String ItemBarcode { get; set; }

        /// <summary>
        /// Item Id.
        /// </summary>
        public String ItemId { get; set; }

        /// <summary>
        /// Item name.
        /// </summary>
        public String ItemName { get; set; }

        /// <summary>
        /// Unit name.
        /// </summary>
        public String ItemUnitName { get; set; }

        /// <summary>
        /// Free-text note.
        /// </summary>
        public String Memo { get; set; }

    }
}
