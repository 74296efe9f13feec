/*
 * One item of a sheet, holding a list of CsItemSheetDetail rows and, beside it, a CsItemJSON
 * string. The two are separate members and nothing here fills one from the other, so they can
 * disagree.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace ElleRio.Sheet
{
    /// <summary>
    /// 销售单组合商品明细单. 
    /// </summary>
    [DataContract]
    public class SheetDetail
    {
        [DataMember]
        public string ItemId { get; set; }

        [DataMember]
        public string ItemName { get; set; }

        [DataMember]
        public double ItemQty { get; set; }

        [DataMember]
        public double UnitFactor { get; set; }

        [DataMember]
        public double RetailPrice { get; set; }

        [DataMember]
        public double RetailSubAmt { get; set; }

        [DataMember]
        public string Memo { get; set; }

        [DataMember]
        public string Barcode { get; set; }

        [DataMember]
        public string Sequence { get; set; }

        [DataMember]
        public List<CsItemSheetDetail> ListCsItemDetail { get; set; }

        [DataMember]
        public string CsItemJSON { get; set; } 

     }
}
