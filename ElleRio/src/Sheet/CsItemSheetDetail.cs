using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    /// <summary>
    /// Color and size line of an item sheet. CallBackQty is filled by the back end and is a string,
    /// while ActualQty is a double. A reader must parse CallBackQty before comparing the two, and
    /// it may be empty before confirmation.
    /// </summary>
    [DataContract]
    public class CsItemSheetDetail
    {
        /// <summary>
        /// 品号(VARCHAR)
        /// </summary>
        [DataMember]
        public string ItemId { get; set; }
        /// <summary>
        /// 颜色代号(VARCHAR)
        /// </summary>
        [DataMember]
        public string CsColorId { get; set; }
        /// <summary>
        /// 尺码代号(VARCHAR)
        /// </summary>
        [DataMember]
        public string CsSizeId { get; set; }

        /// <summary>
        /// 实际数量
        /// </summary>
        [DataMember]
        public double ActualQty { get; set; }

        /// <summary>
        /// 确认数（由后台产生）
        /// </summary>
        [DataMember]
        public string CallBackQty{ get; set; }
    }
}
