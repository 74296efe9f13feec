/*
 * Serializable unit record with an id, name, memo and Func string, all text, with no defaults or
 * validation set here.
 */
using System;
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
    [DataContract]
    public partial class UnitEntity
    {
        #region Model
        [DataMember]
        public string UnitId { set; get; }

        [DataMember]
        public string Name { set; get; }

        [DataMember]
        public string Memo { set; get; }

        [DataMember]
        public string Func { set; get; }

        #endregion Model

    }
}
