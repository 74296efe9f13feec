/*
 * Holds one record of item data as a plain data contract with no logic of its own. Because no
 * DataMember sets a Name, each serialized member name is the property name exactly as spelled, so
 * renaming a property changes the contract on the wire.
 */
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
    /// <summary>
    /// Only members marked DataMember are serialized; every property here carries the attribute.
    /// </summary>
    [DataContract]
    public class SendScaleEntity
    {
        /// <summary>
        /// An int that stays 0 when never set.
        /// </summary>
        [DataMember]
        public int flow_id { get; set; }

        [DataMember]
        public string partno { get; set; }

        [DataMember]
        public string id { get; set; }

        [DataMember]
        public string item_no { get; set; }

        [DataMember]
        public string item_name { get; set; }

        [DataMember]
        public string item_subno { get; set; }

        [DataMember]
        public string item_subname { get; set; }

        /// <summary>
        /// The three price properties are decimal, unlike the double prices on the other entities,
        /// so copying from those needs an explicit cast (for example (decimal)12.5).
        /// </summary>
        [DataMember]
        public decimal sale_price { get; set; }

        [DataMember]
        public decimal base_price { get; set; }

        [DataMember]
        public decimal spec_price { get; set; }

        /// <summary>
        /// This and the remaining properties are strings, so the class places no format or range on
        /// their values.
        /// </summary>
        [DataMember]
        public string weighing { get; set; }

        [DataMember]
        public string bartype { get; set; }

        [DataMember]
        public string unit { get; set; }

        [DataMember]
        public string tare { get; set; }

        [DataMember]
        public string packtype { get; set; }

        [DataMember]
        public string packweight { get; set; }

        [DataMember]
        public string packerror { get; set; }

        [DataMember]
        public string sup_no { get; set; }

        [DataMember]
        public string sup_name { get; set; }

        [DataMember]
        public string item_clsno { get; set; }

        [DataMember]
        public string item_clsname { get; set; }

        [DataMember]
        public string other1 { get; set; }

        [DataMember]
        public string other2 { get; set; }

        [DataMember]
        public string other3 { get; set; }

        [DataMember]
        public string flag2 { get; set; }

        [DataMember]
        public string valid_days { get; set; }

        [DataMember]
        public string unit_no { get; set; }

        [DataMember]
        public string auto_flag { get; set; }

    }
}
