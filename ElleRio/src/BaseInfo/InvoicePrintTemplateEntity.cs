/*
 * Describes an invoice print template. Its body, default value and branch grant flag are strings,
 * and its only numeric member is the detail row height.
 */
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
    [DataContract]
    public class InvoicePrintTemplateEntity
    {
        #region Model
        [DataMember]
        public string TemplateId { set; get; }

        [DataMember]
        public string Name { set; get; }

        [DataMember]
        public string Context { set; get; }

        /// <summary>
        /// A decimal, so it reads as 0 rather than null when the element is absent from the
        /// payload.
        /// </summary>
        [DataMember]
        public decimal DetailItemRowHeight { set; get; }

        [DataMember]
        public string BranchGrantFlag { set; get; }

        [DataMember]
        public string DefaultValue { set; get; }
        #endregion Model
    }
}
