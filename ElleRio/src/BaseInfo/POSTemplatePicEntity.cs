/*
 * Carries a picture placed on a POS template: ids, operator, position, raw image bytes and size.
 */
using System;
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
    [DataContract]
    public partial class POSTemplatePicEntity
    {
        #region Model
        [DataMember]
        public string Id { set; get; }

        [DataMember]
        public string TemplateId { set; get; }

        [DataMember]
        public string OperId { set; get; }

        [DataMember]
        public string Position { set; get; }

        /// <summary>
        /// The whole image is sent inline with the record; the array is null when the element is
        /// absent.
        /// </summary>
        [DataMember]
        public byte[] FileData { set; get; }

        [DataMember]
        public string Func { set; get; }

        /// <summary>
        /// Width and height are strings, so no numeric range is enforced on them.
        /// </summary>
        [DataMember]
        public string PicWidth { set; get; }

        [DataMember]
        public string PicHeight { set; get; }

        #endregion Model

    }
}
