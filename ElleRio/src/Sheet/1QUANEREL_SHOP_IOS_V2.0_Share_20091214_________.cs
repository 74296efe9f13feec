/*
 * Defines a stock-adjustment sheet as a data contract: a header with branch, operator, date and
 * flag fields plus a Details list of StockAdjustEntryEntity lines, each member serialized under
 * its property name.
 */
namespace ElleRio.Sheet
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class StockAdjustEntity
    {
        [DataMember]
        public List<StockAdjustEntryEntity> Details { get; set; }

        [DataMember]
        public string BranchId { get; set; }

        [DataMember]
        public string Type { get; set; }

        /// <summary>
        /// SheetID (capital D) and the lines' SheetId serialize under different element names, so
        /// renaming either changes the wire format.
        /// </summary>
        [DataMember]
        public string SheetID { get; set; }

        [DataMember]
        public DateTime OperDate { get; set; }

        [DataMember]
        public string OperName { get; set; }

        [DataMember]
        public string Comments { get; set; }

        /// <summary>
        /// InOutFlag is free text, and nothing here restricts its values.
        /// </summary>
        [DataMember]
        public string InOutFlag { get; set; }
    }
}
