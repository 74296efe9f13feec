/*
 * Links an item id to a barcode with a Func string; nothing in the class stops two records from
 * sharing an ItemId or a Barcode.
 */
using System;
using System.Runtime.Serialization;
namespace ElleRio.BaseInfo
{
    [DataContract]
    public partial class ItemBarcodeEntity
    {
        #region Model
        [DataMember]
        public string FlowId { set; get; }

        [DataMember]
        public string ItemId { set; get; }

        [DataMember]
        public string Barcode { set; get; }

        [DataMember]
        public string Func { set; get; }
        #endregion Model
    }
}
