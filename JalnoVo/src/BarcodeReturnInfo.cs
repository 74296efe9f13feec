/*
 * Plain string properties carrying product details for one barcode, with no logic of their own.
 */
using System.Xml.Serialization;
using VelleVel;


namespace JalnoVo
{
    /// <summary>
    /// XmlSerializer uses Item, not the class name, as the root element name.
    /// </summary>
    [XmlRoot(ElementName = "Item")]
    public class BarcodeReturnInfo
    {
        public string Barcode { get; set; }
        public string Name { get; set; }
        public string Unit { get; set; }
        public string UnitId { get; set; }
        public string Spec { get; set; }
        public string ProductPlace { get; set; }
        public string Manufacturer { get; set; }
    }
}
